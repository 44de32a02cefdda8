/*
 * Talks to a spectrum analyser over one TCP connection in newline-terminated SCPI text. Every
 * public call builds a command and goes through Exchange, which holds one lock, writes the lines
 * and reads one reply line. Setters add *OPC? and succeed only when the reply is 1; queries parse
 * a number or return a sentinel. The constructor connects, and after any failure the connection is
 * closed and reopened on the next call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;

namespace freqset
{
    /// <summary>
    /// 频谱仪：SCPI 命令走 TCP（每条命令以 "\n" 结束）
    /// 设置类命令后跟 *OPC?，回答 1 为成功；失败返回 false，频率 -1，功率 -10000
    /// </summary>
    public class Spectrum
    {
        public bool ConnectState = false;
        string IP;
        string Port;
        TcpClient client;
        StreamReader reader;
        StreamWriter writer;
        object comlock = new object();

        public Spectrum(string ip, string port)
        {
            IP = ip;
            Port = port;
            Connect();
        }
        void Connect()
        {
            try
            {
                client = new TcpClient();
                // Wait(2000) caps the connect at 2 s; a timeout, a refused connection or a
                // non-numeric port all end in Close with ConnectState false.
                if (client.ConnectAsync(IP, int.Parse(Port)).Wait(2000))
                {
                    client.ReceiveTimeout = 3000;
                    client.SendTimeout = 3000;
                    NetworkStream stream = client.GetStream();
                    reader = new StreamReader(stream);
                    writer = new StreamWriter(stream);
                    writer.NewLine = "\n";
                    // AutoFlush puts each command on the socket at once; otherwise the following
                    // ReadLine would wait for a reply to a command still sitting in the buffer.
                    writer.AutoFlush = true;
                    ConnectState = true;
                    return;
                }
            }
            catch
            {
            }
            Close();
        }
        void Close()
        {
            ConnectState = false;
            if (client != null) client.Close();
        }
        /// <summary>
        /// 发送命令（可多条），读回一行；连接断开时先重连，出错则断开，下次再连
        /// </summary>
        string Exchange(params string[] cmds)
        {
            lock (comlock)
            {
                if (ConnectState == false) Connect();
                if (ConnectState == false) return null;
                try
                {
                    // Only one line is read per call, so a setter's own command must produce no
                    // reply, and the line read is the *OPC? answer.
                    foreach (string cmd in cmds) writer.WriteLine(cmd);
                    string answer = reader.ReadLine();
                    // A null line means the peer closed the stream; closing here makes the next
                    // Exchange reconnect.
                    if (answer == null) Close();
                    return answer;
                }
                catch
                {
                    Close();
                    return null;
                }
            }
        }
        bool SetCmd(string cmd)
        {
            string answer = Exchange(cmd, "*OPC?");
            return answer != null && answer.Trim() == "1";
        }
        double Query(string cmd, double errolval)
        {
            double val;
            string answer = Exchange(cmd);
            if (answer != null && double.TryParse(answer.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                return val;
            return errolval;
        }
        string Num(double val)
        {
            // "R" with the invariant culture round-trips the double with a dot decimal point, e.g.
            // 12345678901.5 is sent as 12345678901.5 under any system locale.
            return val.ToString("R", CultureInfo.InvariantCulture);
        }

        public bool SetSPAN(double Hz)
        {
            return SetCmd(":SENS:FREQ:SPAN " + Num(Hz));
        }
        public bool SetCenterFreq(double Hz)
        {
            return SetCmd(":SENS:FREQ:CENT " + Num(Hz));
        }
        public bool SetRefLevel(double dBm)
        {
            return SetCmd(":DISP:WIND:TRAC:Y:RLEV " + Num(dBm));
        }
        public double GetRefLevel()
        {
            return Query(":DISP:WIND:TRAC:Y:RLEV?", -10000);
        }
        public bool PeakerSet()
        {
            return SetCmd(":CALC:MARK1:MAX");
        }
        public double GetMarker1Freq()
        {
            return Query(":CALC:MARK1:X?", -1);
        }
        public double GetMarker1Power()
        {
            return Query(":CALC:MARK1:Y?", -10000);
        }
    }
}
