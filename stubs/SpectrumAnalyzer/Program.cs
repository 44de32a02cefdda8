// 频谱仪替身的入口：SpectrumAnalyzer [port]，缺省 5025，只监听 127.0.0.1
using System;
using System.Threading;

namespace SpectrumAnalyzer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5025;
            AnalyzerServer server = new AnalyzerServer();
            server.Start(port);
            Console.WriteLine("Spectrum analyser stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
