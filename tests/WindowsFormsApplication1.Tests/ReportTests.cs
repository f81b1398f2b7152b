using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// 配信サーバーからの電文を Form1 が受ける（127.0.0.1 の受け手をテストが動かす）
    /// </summary>
    public class ReportTests
    {
        public ReportTests()
        {
            TestEnv.Init();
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
                Assert.Contains(server.Received, l => l.StartsWith("93:") && l.EndsWith(":350"));
                // 最初の接続の後はスプラッシュ
                Form splash = Util.adForm;
                Assert.True(splash is AdvertisementForm && splash.Visible);

                server.Send(TestEnv.Report("00", "ND20261214000001", DateTime.Now, "350351"));

                List<Quake> history = TestEnv.Get<List<Quake>>(form1, "history");
                Assert.True(TestEnv.Pump(() => history.Count == 1));
                Assert.Equal("ND20261214000001", form1.strPopupingQuakeID);
                Assert.True(history[0].alert);
                Assert.True(form1.Visible);
                Assert.Contains("ND20261214000001", File.ReadAllText(TestEnv.DataFile("quakes.xml")));
                Assert.Equal(history[0].eDate + "", TestEnv.Get<ToolStripMenuItem>(form1, "toolStripMenuItem1").Text);

                // スプラッシュは SPLASH_TIME 秒で閉じる
                Assert.True(TestEnv.Pump(() => splash.IsDisposed, (Util.SPLASH_TIME + 1) * 1000));
            });
        }

        [Fact]
        public void CancelOnlyForCountingIdAndControlLines()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                server.Send(TestEnv.Report("00", "ND20261214000002", DateTime.Now, "350"));
                Assert.True(TestEnv.Pump(() => form1.strPopupingQuakeID == "ND20261214000002"));

                // 別の地震のキャンセル報では止めない
                server.Send(TestEnv.Report("10", "ND20261214000003", DateTime.Now, "350"));
                TestEnv.Pump(() => false, 500);
                Assert.Equal("", form1.strCancelQuakeID);

                server.Send(TestEnv.Report("10", "ND20261214000002", DateTime.Now, "350"));
                Assert.True(TestEnv.Pump(() => form1.strCancelQuakeID == "ND20261214000002"));

                // 82: http(s):// 以外の URL は採らない
                string adUrl = Util.SNEAdDataUrl;
                server.Send("82:ftp://127.0.0.1/ad/");
                TestEnv.Pump(() => false, 500);
                Assert.Equal(adUrl, Util.SNEAdDataUrl);

                // 81: 同じお知らせは一度だけ
                NotifyIcon notifyIcon1 = TestEnv.Get<NotifyIcon>(form1, "notifyIcon1");
                server.Send("81:テストのお知らせ");
                Assert.True(TestEnv.Pump(() => notifyIcon1.BalloonTipText == "【お知らせ】\nテストのお知らせ"));
                notifyIcon1.BalloonTipText = "";
                server.Send("81:テストのお知らせ");
                TestEnv.Pump(() => false, 500);
                Assert.Equal("", notifyIcon1.BalloonTipText);
            });
        }
    }
}
