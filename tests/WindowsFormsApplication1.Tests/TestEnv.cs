/*
 * Shared setup for the UI tests. The static constructor points the AppData environment variable at
 * a fresh temp folder and the current directory at the test assembly's folder; Init touches Util
 * only after that, so data Util keeps under AppData lands in the temp folder.
 * RunBehindLicenseCheck builds the forms as the program does after login and tears them down in an
 * order that lets the receive thread end, Pump runs the WinForms message loop until a condition
 * holds, and FakeDeliveryServer plays the delivery server on loopback. Parallel runs are disabled
 * because tests share static Util state and fixed ports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// テスト共通: データフォルダ（AppData）と実行フォルダ、ログイン後の起動、メッセージの処理
    /// </summary>
    static class TestEnv
    {
        static TestEnv()
        {
            // The GUID makes the folder unique per run, so files from earlier runs are never read.
            string appData = Path.Combine(Path.GetTempPath(), "eew-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(appData);
            Environment.SetEnvironmentVariable("AppData", appData);
            // Relative paths then resolve against the test assembly's folder instead of wherever
            // the runner started.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        public static void Init()
        {
            // Reading Util.areas runs Util's static setup after the environment above is in place,
            // and the assert stops the test at once if the area table is null.
            Assert.NotNull(Util.areas);
        }

        public static string DataFile(string name)
        {
            return Util.SignalNowData + @"\" + name;
        }

        /// <summary>
        /// ライセンス確認を通った後と同じ順で画面を作り、127.0.0.1 の受け手につないでテストを動かす
        /// </summary>
        public static void RunBehindLicenseCheck(Action<Form1, FakeDeliveryServer> test)
        {
            // Port 50310 is where Form1 is expected to connect, and the reconnect test binds it
            // again.
            using (FakeDeliveryServer server = new FakeDeliveryServer(50310))
            {
                // Recreates the state after a successful login: trial mode, no advertisement shown
                // yet, and the version and notice forms existing before Form1 is constructed.
                Util.MODE = Mode.TRIAL;
                Util.AdvertisementShowCount = 0;
                Util.versionForm = new VersionForm();
                Util.noticeForm = new NoticeForm();
                Form1 form1 = new Form1();
                try
                {
                    test(form1, server);
                }
                finally
                {
                    // 受け手を止めてから接続し直させ、受信スレッドを終わらせる
                    server.Dispose();
                    form1.reconnectToServer();
                    form1.Dispose();
                    Util.noticeForm.Dispose();
                    Util.versionForm.Dispose();
                    Util.closeAdForm();
                }
            }
        }

        public static bool Pump(Func<bool> until, int timeoutMs = 5000)
        {
            // The deadline is wall-clock time; a condition already true returns at once without
            // pumping, and on timeout the result is false rather than an exception.
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!until())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                // DoEvents processes queued UI messages, such as work posted from background
                // threads, which is how the form can change while the test holds the UI thread.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static T Get<T>(object target, string name)
        {
            // A misspelt name makes GetField return null and this line throw
            // NullReferenceException; a wrong T throws InvalidCastException.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// 地震電文（parseData の固定長形式）
        /// </summary>
        public static string Report(string nn, string id, DateTime origin, string codes)
        {
            // The stamp is 12 characters in yyMMddHHmmss order and is written twice in a row.
            string t = origin.ToString("yyMMddHHmmss");
            // Only nn, id, the stamps and codes vary; since the format is fixed-length, the fields
            // after them stay in place only with a 2-character nn and a 16-character id, as the
            // tests use.
            return "01  " + nn + t + t + id + " 01 350 140004068332  " + codes + "9999=";
        }
    }

    /// <summary>
    /// 127.0.0.1 で Form1 の接続を受け、99 に応答し、テストから行を送る
    /// </summary>
    class FakeDeliveryServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<StreamWriter> writers = new List<StreamWriter>();
        public readonly List<string> Received = new List<string>();

        public FakeDeliveryServer(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            // Lets a new server bind the port again right after an earlier one on it stopped.
            this.listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            this.listener.Start();
            new Thread(this.acceptLoop) { IsBackground = true }.Start();
        }

        private void acceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = this.listener.AcceptTcpClient();
                    // One thread per connection, so a reconnecting form is served while older
                    // connections are still open.
                    new Thread(() => this.serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void serve(TcpClient client)
        {
            // Encoding.UTF8 on the reader drops a leading byte-order mark; the writer sends none.
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            lock (this.writers)
            {
                this.writers.Add(writer);
            }
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    lock (this.writers)
                    {
                        // Every trimmed line is recorded, keep-alives included, under the same
                        // lock that Send takes.
                        this.Received.Add(line);
                        if (line == "99")
                        {
                            writer.WriteLine("99");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            client.Close();
        }

        public void Send(string line)
        {
            lock (this.writers)
            {
                foreach (StreamWriter writer in this.writers)
                {
                    // AutoFlush on each writer sends the line at once to every connection accepted
                    // so far.
                    writer.WriteLine(line);
                }
            }
        }

        public void Dispose()
        {
            // Stopping the listener refuses new connections, and closing each stream drops the
            // form's open connections.
            this.listener.Stop();
            lock (this.writers)
            {
                foreach (StreamWriter writer in this.writers)
                {
                    try
                    {
                        writer.BaseStream.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
