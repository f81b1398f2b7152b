// スタブ: 緊急地震速報の配信サーバーの代わり（Form1 が話すプロトコルだけを扱う）。
// 使い方: DeliveryServer <port> <お知らせ文> <広告URL>
// "93:<serial>:<予報区>" を画面に出し、99 には 99、81 には "81:<お知らせ文>"、82 には "82:<広告URL>" を返す。
// 標準入力に打った1行（01/02 の電文など）を接続中のすべてのプログラムに送る。電文は自分では持たない。
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeliveryServer
{
    class Program
    {
        private static readonly List<StreamWriter> clients = new List<StreamWriter>();

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string notice = args.Length > 1 ? args[1] : "";
            string adUrl = args.Length > 2 ? args[2] : "";

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);

            new Thread(() => acceptLoop(listener, notice, adUrl)) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lock (clients)
                {
                    foreach (StreamWriter writer in clients.ToArray())
                    {
                        try
                        {
                            writer.WriteLine(line);
                        }
                        catch (Exception)
                        {
                            clients.Remove(writer);
                        }
                    }
                    Console.WriteLine("sent to " + clients.Count + " client(s)");
                }
            }
        }

        private static void acceptLoop(TcpListener listener, string notice, string adUrl)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => serve(client, notice, adUrl)) { IsBackground = true }.Start();
            }
        }

        private static void serve(TcpClient client, string notice, string adUrl)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\r\n" };
            lock (clients)
            {
                clients.Add(writer);
            }
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim().TrimStart('\uFEFF');
                    lock (clients)
                    {
                        if (line.StartsWith("93:"))
                        {
                            Console.WriteLine(line);
                        }
                        else if (line == "99")
                        {
                            writer.WriteLine("99");
                        }
                        else if (line == "81")
                        {
                            writer.WriteLine("81:" + notice);
                        }
                        else if (line == "82")
                        {
                            writer.WriteLine("82:" + adUrl);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (clients)
            {
                clients.Remove(writer);
            }
            client.Close();
        }
    }
}
