/*
 * Drives the forms through their controls. It covers OK and Cancel in the settings window, a drill
 * firing from its timer, the version window opened from the tray menu, the advertisement image
 * download and the alarm stop button. Most tests run inside TestEnv.RunBehindLicenseCheck, which
 * hands the main form and a server that records what it receives to the test body. TestEnv.Get
 * reads private controls and fields by name. TestEnv.Pump is used to wait for conditions that only
 * become true later, such as a timer-driven popup or a reconnect.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// 設定画面、訓練と警報停止、広告データ取得
    /// </summary>
    public class WindowTests
    {
        public WindowTests()
        {
            TestEnv.Init();
            Util.setting = new Setting();
            // The failure case in the ad test relies on this address getting no answer.
            Util.SNEAdDataUrl = "http://127.0.0.1:50311/";
        }

        /// <summary>
        /// Setting SelectedItem on the combo box found by field name raises its selection handlers,
        /// as a user's choice would.
        /// </summary>
        private static void choose(NoticeForm form, string field, string item)
        {
            TestEnv.Get<ComboBox>(form, field).SelectedItem = item;
        }

        [Fact]
        public void SettingsOkSavesPlaceAndThresholdsAndCancelDoesNot()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                NoticeForm notice = Util.noticeForm;
                NotifyIcon notifyIcon1 = TestEnv.Get<NotifyIcon>(form1, "notifyIcon1");
                // While the settings window is open, the tray icon has no context menu. OK gives
                // the menu back.
                TestEnv.Get<ToolStripMenuItem>(form1, "noticeToolStripMenuItem").PerformClick();
                Assert.True(notice.Visible);
                Assert.Null(notifyIcon1.ContextMenuStrip);
                choose(notice, "cmbPref", "東京都");
                choose(notice, "cmbCity", "江東区");
                choose(notice, "cmbMagnitude", "5.5");
                choose(notice, "cmbIntensity", "5弱");
                TestEnv.Get<Button>(notice, "btnOK").PerformClick();

                Assert.False(notice.Visible);
                Assert.NotNull(notifyIcon1.ContextMenuStrip);
                string xml = File.ReadAllText(TestEnv.DataFile("setting.xml"));
                // The saved file holds the area code, position and amp looked up for the chosen
                // city. The label 5弱 is stored as its lower bound 4.5, matching getScale in the
                // Util tests.
                Assert.Contains("<areaCode>350</areaCode>", xml);
                Assert.Contains("<lat>35.673</lat>", xml);
                Assert.Contains("<amp>2</amp>", xml);
                Assert.Contains("<magnitude>5.5</magnitude>", xml);
                Assert.Contains("<intensity>4.5</intensity>", xml);
                // 観測地点が変わったので新しい予報区で接続し直す
                Assert.True(TestEnv.Pump(() => server.Received.Contains("93:" + TestEnv.Get<string>(form1, "strMySerialID") + ":350")));

                // Reopening the window shows the saved city. Changing the city and then pressing
                // Cancel must leave both the file and Util.setting.city as they were.
                notice.Visible = true;
                Assert.Equal("江東区", TestEnv.Get<ComboBox>(notice, "cmbCity").SelectedItem);
                choose(notice, "cmbCity", "八王子市");
                TestEnv.Get<Button>(notice, "btnCancel").PerformClick();
                Assert.Equal(xml, File.ReadAllText(TestEnv.DataFile("setting.xml")));
                Assert.Equal("江東区", Util.setting.city);
            });
        }

        [Fact]
        public void DrillDueNowFiresOnTimer()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                NoticeForm notice = Util.noticeForm;
                notice.Visible = true;
                // With the drill set to now, the timer raises a popup whose ID is traning. The
                // one-shot flag is then cleared in both the setting and the checkbox.
                notice.trainingCk.Checked = true;
                TestEnv.Get<RadioButton>(notice, "rdoTrainingNow").Checked = true;
                TestEnv.Get<NumericUpDown>(notice, "numTrainingSecond").Value = 20;
                TestEnv.Get<Button>(notice, "btnOK").PerformClick();

                Assert.True(TestEnv.Pump(() => form1.strPopupingQuakeID == "traning", 2000));
                Assert.False(Util.setting.trainingCk);
                Assert.False(notice.trainingCk.Checked);
                Assert.True(form1.Visible);
            });
        }

        [Fact]
        public void VersionWindowFromTrayMenuGivesMenuBack()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                NotifyIcon notifyIcon1 = TestEnv.Get<NotifyIcon>(form1, "notifyIcon1");
                // Opening the version window from the tray removes the tray menu. Closing the
                // window hides it without disposing it and gives the menu back.
                TestEnv.Get<ToolStripMenuItem>(form1, "versionToolStripMenuItem").PerformClick();
                Assert.True(Util.versionForm.Visible);
                Assert.Null(notifyIcon1.ContextMenuStrip);

                Util.versionForm.Close();
                Assert.False(Util.versionForm.IsDisposed || Util.versionForm.Visible);
                Assert.NotNull(notifyIcon1.ContextMenuStrip);
            });
        }

        [Fact]
        public void AdDataFetchedFromAdUrlAndFailureLogged()
        {
            string adFile = TestEnv.DataFile(AdvertisementForm.AD_IMAGE_FILE);
            // Deleting the old file first means the later equality proves that the download wrote
            // it.
            File.Delete(adFile);
            // 後のテストで広告として表示できる画像
            MemoryStream png = new MemoryStream();
            // The bytes of a 1x1 PNG are what the local listener serves.
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                bitmap.Save(png, ImageFormat.Png);
            }
            byte[] image = png.ToArray();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:50312/ad/");
                listener.Start();
                // The background thread answers exactly one request and writes the image only when
                // the path matches the expected file name; any other path gets an empty response.
                new Thread(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    if (context.Request.Url.AbsolutePath == "/ad/" + AdvertisementForm.AD_IMAGE_FILE)
                    {
                        context.Response.OutputStream.Write(image, 0, image.Length);
                    }
                    context.Response.Close();
                }) { IsBackground = true }.Start();

                Util.SNEAdDataUrl = "http://127.0.0.1:50312/ad/";
                // The listener is disposed as soon as getAdData returns, so the image file must
                // already be complete when the assertion reads it.
                Util.getAdData();
            }
            Assert.Equal(image, File.ReadAllBytes(adFile));

            // 応答がなければログに書き、画像はそのまま
            Util.log.rotate();
            Util.SNEAdDataUrl = "http://127.0.0.1:50311/";
            Util.getAdData();
            // The log is disposed before its file is read, and the failure must leave the earlier
            // image unchanged.
            Util.log.Dispose();
            Assert.Contains("AdvertisementForm.getAdData", File.ReadAllText(Util.log.LogFilePath));
            Assert.Equal(image, File.ReadAllBytes(adFile));
        }

        [Fact]
        public void AlarmStopSilencesChimeAndCountdownStillEnds()
        {
            TestEnv.RunBehindLicenseCheck((form1, server) =>
            {
                // The schedule is set directly on Util.setting, with no settings window, and is
                // due now. trainingSecond is kept short so the countdown ends within the 5000 wait
                // below.
                Util.setting.trainingSecond = 2;
                Util.setting.chimeContinueSecond = 0;
                Util.setting.schejuleDate = DateTime.Now;
                Util.setting.trainingCk = true;
                Assert.True(TestEnv.Pump(() => form1.strPopupingQuakeID == "traning", 2000));
                Assert.True(Util.isChimePlaying());

                PictureBox btnAlarmStop = TestEnv.Get<PictureBox>(form1, "btnAlarmStop");
                Assert.True(btnAlarmStop.Visible);
                // PictureBox has no PerformClick, so the protected OnClick is invoked through
                // reflection to raise Click.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(btnAlarmStop, new object[] { EventArgs.Empty });
                Assert.False(Util.isChimePlaying());
                Assert.False(btnAlarmStop.Visible);
                // Stopping the chime does not cancel the countdown, and the popup ID still returns
                // to an empty string when it ends.
                Assert.True(TestEnv.Pump(() => form1.strPopupingQuakeID == "", 5000));
            });
        }
    }
}
