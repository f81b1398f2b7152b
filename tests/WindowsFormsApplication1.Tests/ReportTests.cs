/*
 * Drives the main form end to end over loopback: each test runs inside
 * TestEnv.RunBehindLicenseCheck with a FakeDeliveryServer, feeds telegrams built by TestEnv.Report
 * and pumps the message loop until the form reacts. It covers the area registration and splash,
 * popup, history and saved file for an alert, cancel matching by quake ID, filtering of 81 and 82
 * lines, keep-alive disconnect and reconnect, the version check against a listener on 50311,
 * replay from the history menu, and hiding versus exiting. Private members are reached by
 * reflection, so renaming them in Form1 breaks these tests at run time.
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

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// 配信サーバーとの接続と電文、履歴、バージョン確認、閉じると終了（127.0.0.1 の受け手をテストが動かす）
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from this setting.
        /// </summary>
        public ReportTests()
        {
            TestEnv.Init();
            // Area code 350 is what the registration line is expected to end with and what the
            // telegrams' code fields contain.
            Util.setting = new Setting { pref = "東京都", city = "千代田区", areaCode = "350", lat = 35.694, lon = 139.754, amp = 1.4, magnitude = 9.0, intensity = 6.5 };
            // 広告データはこのマシンの使われていないポートに向ける
            Util.SNEAdDataUrl = "http://127.0.0.1:50311/";
        }

        [Fact]
        public void ReportForMyAreaPopsUpAndEndsInHistory()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                Assert.Equal(1, form1.intConnectStatus);
                // The form's first line to the server must be a 93: registration ending in the
                // configured area code.
                Assert.Contains(server.Received, l => l.StartsWith("93:") && l.EndsWith(":350"));
                // 最初の接続の後はスプラッシュ
                Form splash = Util.adForm;
                Assert.True(splash is AdvertisementForm && splash.Visible);

                // The codes field contains the configured 350, which is what the test expects to
                // make the report an alert.
                server.Send(TestEnv.Report("00", "ND20261214000001", DateTime.Now, "350351"));

                List<Quake> history = TestEnv.Get<List<Quake>>(form1, "history");
                // history is the form's live list obtained by reflection, so Pump can watch Count
                // grow once the received report reaches the UI.
                Assert.True(TestEnv.Pump(() => history.Count == 1));
                Assert.Equal("ND20261214000001", form1.strPopupingQuakeID);
                Assert.True(history[0].alert);
                Assert.True(form1.Visible);
                Assert.Contains("ND20261214000001", File.ReadAllText(TestEnv.DataFile("quakes.xml")));
                // The newest history entry labels the first history menu item with its origin time
                // in default DateTime formatting.
                Assert.Equal(history[0].eDate + "", TestEnv.Get<ToolStripMenuItem>(form1, "historyToolStripMenuItem1").Text);

                // スプラッシュは SPLASH_TIME 秒で閉じる
                Assert.True(TestEnv.Pump(() => splash.IsDisposed, (Util.SPLASH_TIME + 1) * 1000));
            });
        }

        [Fact]
        public void CancelOnlyForCountingIdAndControlLines()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                // 空の行の後も受信を続ける
                server.Send("");
                server.Send(TestEnv.Report("00", "ND20261214000002", DateTime.Now, "350"));
                Assert.True(TestEnv.Pump(() => form1.strPopupingQuakeID == "ND20261214000002"));

                // 別の地震のキャンセル報では止めない
                server.Send(TestEnv.Report("10", "ND20261214000003", DateTime.Now, "350"));
                // A condition that is never true just processes messages for 500 ms, giving a
                // wrong reaction time to happen before the negative assertion.
                TestEnv.Pump(() => false, 500);
                Assert.Equal("", form1.strCancelQuakeID);

                server.Send(TestEnv.Report("10", "ND20261214000002", DateTime.Now, "350"));
                // Only a cancel whose ID equals the popped-up quake is recorded.
                Assert.True(TestEnv.Pump(() => form1.strCancelQuakeID == "ND20261214000002"));

                // 82: http(s):// 以外の URL は採らない
                string adUrl = Util.SNEAdDataUrl;
                server.Send("82:ftp://127.0.0.1/ad/");
                TestEnv.Pump(() => false, 500);
                // Refusal shows as SNEAdDataUrl keeping its previous value.
                Assert.Equal(adUrl, Util.SNEAdDataUrl);

                // 81: 同じお知らせは一度だけ
                NotifyIcon notifyIcon1 = TestEnv.Get<NotifyIcon>(form1, "notifyIcon1");
                server.Send("81:テストのお知らせ");
                Assert.True(TestEnv.Pump(() => notifyIcon1.BalloonTipText == "【お知らせ】\nテストのお知らせ"));
                // Clearing the balloon text makes a second showing of the same notice detectable.
                notifyIcon1.BalloonTipText = "";
                server.Send("81:テストのお知らせ");
                TestEnv.Pump(() => false, 500);
                Assert.Equal("", notifyIcon1.BalloonTipText);
            });
        }

        [Fact]
        public void KeepAliveKeepsLinkAndReconnectsWhenServerReturns()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                // The keep-alive handler is called directly rather than waiting for its timer, so
                // each Invoke is exactly one keep-alive round.
                MethodInfo tick = typeof(Form1).GetMethod("timerForKeepalive_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                object[] args = { null, EventArgs.Empty };
                // With the server answering 99, the link stays up and the status remains 1.
                tick.Invoke(form1, args);
                Assert.Equal(1, form1.intConnectStatus);

                // 応答がなければ切断とし、同じ回で接続し直そうとする
                server.Dispose();
                Util.log.rotate();
                tick.Invoke(form1, args);
                // The server's listener is stopped, so both the keep-alive and the reconnect
                // attempt in this round fail, leaving status 0.
                Assert.Equal(0, form1.intConnectStatus);
                Util.log.Dispose();
                Assert.Contains("サーバーから切断しました", File.ReadAllText(Util.log.LogFilePath));

                // Binds the same port again right after the old listener stopped, which the
                // ReuseAddress option in FakeDeliveryServer allows.
                using (FakeDeliveryServer back = new FakeDeliveryServer(50310))
                {
                    // The next round finds a listener, reconnects and sends a fresh 93:
                    // registration.
                    tick.Invoke(form1, args);
                    Assert.Equal(1, form1.intConnectStatus);
                    Assert.Contains(back.Received, l => l.StartsWith("93:"));
                }
            });
        }

        [Fact]
        public void NewerVersionOnVersionServerShowsBalloon()
        {
            Version current = typeof(Form1).Assembly.GetName().Version;
            string newer = new Version(current.Major + 1, 0, 0, 0).ToString();
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                NotifyIcon notifyIcon1 = TestEnv.Get<NotifyIcon>(form1, "notifyIcon1");
                MethodInfo check = typeof(Form1).GetMethod("getNewVersionInfo", BindingFlags.Instance | BindingFlags.NonPublic);
                // App.config の versionServer, versionPort
                TcpListener versionServer = new TcpListener(IPAddress.Loopback, 50311);
                versionServer.Start();
                try
                {
                    // Two rounds on the same listener: the newer version must raise the balloon
                    // and the current one must not.
                    foreach (string version in new[] { newer, current.ToString() })
                    {
                        // Answers one connection: reads up to 1000 bytes of the request, ignores
                        // them, and replies with a bare HTTP/1.0 response whose body is
                        // sneVersion= followed by the version.
                        Thread answer = new Thread(() =>
                        {
                            using (TcpClient client = versionServer.AcceptTcpClient())
                            {
                                NetworkStream stream = client.GetStream();
                                stream.Read(new byte[1000], 0, 1000);
                                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\nsneVersion=" + version + "\n");
                                stream.Write(reply, 0, reply.Length);
                            }
                        });
                        answer.Start();
                        notifyIcon1.BalloonTipText = "";
                        check.Invoke(form1, null);
                        // Waits for the answer thread so its connection is done before the next
                        // round accepts again.
                        answer.Join();
                        Assert.Equal(version == newer, notifyIcon1.BalloonTipText.StartsWith("新しいバージョン " + version + " "));
                    }
                }
                finally
                {
                    versionServer.Stop();
                }
            });
        }

        [Fact]
        public void HistoryItemReplaysNewestQuake()
        {
            // Writes one quake from five minutes earlier to the saved file before Form1 is built,
            // so the form starts with exactly one history entry.
            Util.saveQuakes(new List<Quake> { Util.parseData(TestEnv.Report("00", "ND20261214000004", DateTime.Now.AddMinutes(-5), "350")) });
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                ToolStripMenuItem item2 = TestEnv.Get<ToolStripMenuItem>(form1, "historyToolStripMenuItem2");
                // With one saved quake the second history slot shows the placeholder text.
                Assert.Equal("--", item2.Text);
                // Clicking an empty slot must not show the form.
                item2.PerformClick();
                Assert.False(form1.Visible);

                Util.log.rotate();
                TestEnv.Get<ToolStripMenuItem>(form1, "historyToolStripMenuItem1").PerformClick();
                Assert.True(form1.Visible);
                // Replaying from history brings the form up without marking a live popup.
                Assert.Equal("", form1.strPopupingQuakeID);
                Util.log.Dispose();
                Assert.Contains("過去の地震を表示しました (1)", File.ReadAllText(Util.log.LogFilePath));
            });
        }

        [Fact]
        public void CloseBoxHidesAndExitEndsProgram()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                server.Send(TestEnv.Report("00", "ND20261214000005", DateTime.Now, "350"));
                Assert.True(TestEnv.Pump(() => form1.Visible));
                // Form.Close reports UserClosing, like the close box, so this checks that the form
                // is only hidden, not disposed, and stays connected.
                form1.Close();
                Assert.False(form1.Visible || form1.IsDisposed);
                Assert.Equal(1, form1.intConnectStatus);

                NotifyIcon notifyIcon1 = TestEnv.Get<NotifyIcon>(form1, "notifyIcon1");
                Util.log.rotate();
                TestEnv.Get<ToolStripMenuItem>(form1, "exitToolStripMenuItem").PerformClick();
                // Exit must remove the tray icon and log a normal termination.
                Assert.False(notifyIcon1.Visible);
                Assert.Contains("終了（通常終了）", File.ReadAllText(Util.log.LogFilePath));
            });
        }
    }
}
