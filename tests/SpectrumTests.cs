using System.Net;
using System.Net.Sockets;
using freqset;
using SpectrumAnalyzer;
using Xunit;

namespace freqset.Tests
{
    public class SpectrumTests
    {
        static int FreePort()
        {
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
                Assert.True(spectrum.ConnetState);
                Assert.True(spectrum.SetSPAN(1000000));
                Assert.True(spectrum.SetCenterFreq(12345678901.5));
                Assert.True(spectrum.SetRefLevel(-10));
                Assert.Equal(-10, spectrum.GetRefLevel());
                Assert.True(spectrum.PeakerSet());
                Assert.Equal(12345678901.5, spectrum.GetMaker1Freq());
                Assert.Equal(AnalyzerServer.SignalPower, spectrum.GetMaker1Powetr());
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
            Assert.False(spectrum.ConnetState);
        }

        [Fact]
        public void AnalyzerGoneGivesFailureValues()
        {
            AnalyzerServer server = new AnalyzerServer();
            server.Start(0);
            Spectrum spectrum = new Spectrum("127.0.0.1", server.Port.ToString());
            Assert.True(spectrum.ConnetState);
            server.Stop();

            Assert.False(spectrum.SetSPAN(1000000));
            Assert.False(spectrum.SetCenterFreq(1e9));
            Assert.False(spectrum.SetRefLevel(10));
            Assert.False(spectrum.PeakerSet());
            Assert.True(spectrum.GetMaker1Freq() < 0);
            Assert.True(spectrum.GetMaker1Powetr() < -1000);
            Assert.False(spectrum.ConnetState);
        }
    }
}
