/*
 * Runs Spectrum against local TCP peers in four cases: an AnalyzerServer for a full calibration
 * sequence, a port with no listener, a server stopped after connecting, and a raw listener that
 * answers every line with a SCPI error. The failure cases expect false from setters, a negative
 * frequency and a power below -1000.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using freqset;
using SpectrumAnalyzer;
using Xunit;

namespace freqset.Tests
{
    public class SpectrumTests
    {
        static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped again, so nothing
            // accepts on it when Spectrum connects.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void CalibrationSequenceReadsMarkerAtCentre()
        {
            AnalyzerServer server = new AnalyzerServer();
            server.Start(0);
            try
            {
                Spectrum spectrum = new Spectrum("127.0.0.1", server.Port.ToString());
                Assert.True(spectrum.ConnectState);
                Assert.True(spectrum.SetSPAN(1000000));
                Assert.True(spectrum.SetCenterFreq(12345678901.5));
                Assert.True(spectrum.SetRefLevel(-10));
                Assert.Equal(-10, spectrum.GetRefLevel());
                Assert.True(spectrum.PeakerSet());
                // Exact equality holds because Num sends the value with "R" and Query parses it
                // invariantly, so 12345678901.5 survives the round trip.
                Assert.Equal(12345678901.5, spectrum.GetMarker1Freq());
                Assert.Equal(AnalyzerServer.SignalPower, spectrum.GetMarker1Power());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void NobodyListeningIsNotConnected()
        {
            Spectrum spectrum = new Spectrum("127.0.0.1", FreePort().ToString());
            Assert.False(spectrum.ConnectState);
        }

        [Fact]
        public void AnalyzerGoneGivesFailureValues()
        {
            AnalyzerServer server = new AnalyzerServer();
            server.Start(0);
            Spectrum spectrum = new Spectrum("127.0.0.1", server.Port.ToString());
            Assert.True(spectrum.ConnectState);
            // After the stop, every call is expected to fail: the next Exchange gets an error or
            // null and closes, and later calls fail to reconnect and return the sentinels.
            server.Stop();

            Assert.False(spectrum.SetSPAN(1000000));
            Assert.False(spectrum.SetCenterFreq(1e9));
            Assert.False(spectrum.SetRefLevel(10));
            Assert.False(spectrum.PeakerSet());
            Assert.True(spectrum.GetMarker1Freq() < 0);
            Assert.True(spectrum.GetMarker1Power() < -1000);
            Assert.False(spectrum.ConnectState);
        }
        [Fact]
        public void UnparsableAnswersGiveFailureValues()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A setter sends two lines and so gets two replies but reads only one; the next call
            // reads the extra reply, which changes nothing since every reply is the same error
            // text.
            Thread peer = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    StreamWriter writer = new StreamWriter(client.GetStream()) { NewLine = "\n", AutoFlush = true };
                    while (reader.ReadLine() != null) writer.WriteLine("-113,\"Undefined header\"");
                }
            }) { IsBackground = true };
            peer.Start();
            try
            {
                Spectrum spectrum = new Spectrum("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                Assert.True(spectrum.ConnectState);
                Assert.False(spectrum.SetCenterFreq(1e9));
                Assert.False(spectrum.PeakerSet());
                Assert.True(spectrum.GetMarker1Freq() < 0);
                Assert.True(spectrum.GetMarker1Power() < -1000);
            }
            finally
            {
                // listener.Stop does not close the accepted client; the peer is a background
                // thread, so its blocked ReadLine does not keep the process alive.
                listener.Stop();
            }
        }
    }
}
