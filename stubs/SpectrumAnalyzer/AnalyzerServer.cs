// 频谱仪替身（stand-in），不是真仪器：Window12 校准所用的 SCPI 命令的最简 TCP 服务。
// 保存中心频率、带宽、参考电平；:CALC:MARK1:MAX 把 marker 1 放到唯一的模拟信号上：
// 中心频率处，-20 dBm。*OPC? 总是回答 1。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SpectrumAnalyzer
{
    public class AnalyzerServer
    {
        public const double SignalPower = -20;
        double CenterFreq = 1e9;
        double Span = 1e6;
        double RefLevel = 0;
        double Marker1Freq = 1e9;
        double Marker1Power = SignalPower;
        readonly object statelock = new object();
        readonly List<TcpClient> clients = new List<TcpClient>();
        TcpListener listener;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>在 127.0.0.1:port 上监听（port 为 0 时由系统选择）</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>仪器关机：不再监听，断开所有连接</summary>
        public void Stop()
        {
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient client in clients) client.Close();
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream);
                StreamWriter writer = new StreamWriter(stream) { NewLine = "\n", AutoFlush = true };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string answer = Execute(line.Trim());
                    if (answer != null) writer.WriteLine(answer);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            client.Close();
        }

        /// <summary>执行一条命令，查询返回回答，设置返回 null</summary>
        public string Execute(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string cmd = parts[0].ToUpperInvariant();
            lock (statelock)
            {
                switch (cmd)
                {
                    case "*OPC?": return "1";
                    case ":DISP:WIND:TRAC:Y:RLEV?": return Num(RefLevel);
                    case ":CALC:MARK1:X?": return Num(Marker1Freq);
                    case ":CALC:MARK1:Y?": return Num(Marker1Power);
                    // A real analyzer's peak search puts marker 1 on the highest point of the
                    // measured trace. This stub ignores span and reference level and always puts
                    // it at the current CenterFreq with SignalPower.
                    case ":CALC:MARK1:MAX":
                        Marker1Freq = CenterFreq;
                        Marker1Power = SignalPower;
                        return null;
                }
                double val;
                if (parts.Length < 2 || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                    return null;
                switch (cmd)
                {
                    case ":SENS:FREQ:SPAN": Span = val; break;
                    case ":SENS:FREQ:CENT": CenterFreq = val; break;
                    case ":DISP:WIND:TRAC:Y:RLEV": RefLevel = val; break;
                }
                // Unknown commands and unparsable values are dropped silently here, where a SCPI
                // instrument would add an error to its error queue.
                return null;
            }
        }

        static string Num(double val)
        {
            return val.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
