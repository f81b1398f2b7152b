/*
 * Exercises the static Util helpers against the test environment that TestEnv.Init prepares in
 * each test's constructor. It covers parsing report text into a Quake, converting between
 * intensity values and scale labels, the popup threshold checks, and round-tripping settings,
 * quake history, the auto-login flag and the log through files. Util.setting and Util.log are
 * static and shared, so every constructor replaces the setting with known values before a test
 * runs. The persistence tests also break the saved files to check that loading reports failure and
 * deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WindowsFormsApplication1;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// 電文の解析、震度の段階、設定・履歴・自動ログインの保存と読み込み
    /// </summary>
    public class UtilTests
    {
        public UtilTests()
        {
            TestEnv.Init();
            // parseData copies amp and lat from this setting into each Quake. It sets alert when
            // the report's area codes include areaCode, and the assertions below rely on that.
            Util.setting = new Setting { areaCode = "350", lat = 35.694, lon = 139.754, amp = 1.4 };
        }

        [Fact]
        public void ParseDataReadsFieldsAndMatchesAreaCode()
        {
            DateTime origin = new DateTime(2026, 12, 14, 10, 15, 25);
            // The area code string ends with 350, the configured areaCode, so alert is expected to
            // be true.
            Quake q = Util.parseData(TestEnv.Report("00", "ND20261214101525", origin, "351350"));
            Assert.Equal("00", q.nn);
            Assert.Equal(origin, q.eDate);
            Assert.Equal(origin, q.dataReleaseDate);
            Assert.Equal("ND20261214101525", q.ID);
            Assert.Equal(1, q.No);
            Assert.Equal(35.0, q.eLat);
            Assert.Equal(140.0, q.eLon);
            Assert.Equal(40, q.depth);
            Assert.Equal(6.8, q.magnitude);
            Assert.Equal(new[] { 3, 3, 2 }, new[] { q.eRKn1, q.eRKn2, q.eRKn3 });
            Assert.True(q.alert);
            Assert.Equal(1.4, q.amp);
            Assert.Equal(35.694, q.cLat);

            // Neither code in this string is 350, so no alert is raised.
            Assert.False(Util.parseData(TestEnv.Report("00", "ND20261214101525", origin, "360361")).alert);
            // 電文の終わりにある最後の予報区コードも照合する
            Assert.True(Util.parseData(TestEnv.Report("00", "ND20261214101525", origin, "351350").Replace("9999=", "")).alert);
            // 短すぎる電文は空の地震データ
            Assert.Equal("", Util.parseData("01  00").ID);
        }

        [Fact]
        public void IntensityStepsAgree()
        {
            // The boundaries show that each label covers a range starting at its lower bound: 4.49
            // is still 4, while 4.5 already starts the next step.
            Assert.Equal("4", Util.getScale(4.49));
            Assert.Equal("5弱", Util.getScale(4.5));
            Assert.Equal("5強", Util.getScale(5.0));
            Assert.Equal("7", Util.getScale(6.5));
            // For the round trip to hold, ScaleToIntensity must return, for every label in
            // INTENSITY, a value that getScale maps back to the same label.
            foreach (string s in Util.INTENSITY)
            {
                Assert.Equal(s, Util.getScale(Util.ScaleToIntensity(s)));
            }
            // A label not in the list gives 0.
            Assert.Equal(0, Util.ScaleToIntensity("不明"));

            // 設定値はその段階の下限に丸めて比べる
            Assert.True(Util.popupcheckIntensity(4.5, 4.7));
            // 4.7 falls in the step starting at 4.5, so a value of 4.5 passes and 4.49 does not.
            Assert.False(Util.popupcheckIntensity(4.49, 4.7));
            // 0.2 rounds down to 0, so 0 passes and anything below it fails.
            Assert.True(Util.popupcheckIntensity(0, 0.2));
            Assert.False(Util.popupcheckIntensity(-0.1, 0.2));
            // Magnitude is compared directly, and an equal value counts as reaching the threshold.
            Assert.True(Util.popupcheckMagnitude(6.8, 6.8));
            Assert.False(Util.popupcheckMagnitude(6.7, 6.8));
        }

        [Fact]
        public void SettingSavedLoadedAndBrokenFileRemoved()
        {
            Util.setting.city = "千代田区";
            Util.setting.magnitude = 5.5;
            Util.setting.usedDataAccuracyLevel = 1;
            Util.setting.volumeLevel = 40;
            Util.setting.trainingCk = true;
            Util.saveSetting();

            // Replacing the static setting makes sure every value asserted below comes from the
            // file.
            Util.setting = new Setting();
            Assert.True(Util.loadSetting());
            Assert.Equal("350", Util.setting.areaCode);
            Assert.Equal("千代田区", Util.setting.city);
            Assert.Equal(35.694, Util.setting.lat);
            Assert.Equal(5.5, Util.setting.magnitude);
            Assert.Equal(1, Util.setting.usedDataAccuracyLevel);
            Assert.Equal(40, Util.setting.volumeLevel);
            Assert.True(Util.setting.trainingCk);

            // 古い形式（精度などの項目なし）は既定値
            File.WriteAllText(TestEnv.DataFile("setting.xml"), File.ReadAllText(TestEnv.DataFile("setting.xml")).Replace("usedDataAccuracy>", "x>").Replace("volumeLevel>", "y>"));
            Assert.True(Util.loadSetting());
            Assert.Equal(2, Util.setting.usedDataAccuracyLevel);
            Assert.Equal(100, Util.setting.volumeLevel);

            // 壊れたファイルは消し、次からは設定なし（既定値）として扱う
            File.WriteAllText(TestEnv.DataFile("setting.xml"), "<setting><pref>");
            // A broken file makes load return false and removes the file, so a second load also
            // returns false.
            Assert.False(Util.loadSetting());
            Assert.False(File.Exists(TestEnv.DataFile("setting.xml")));
            Assert.False(Util.loadSetting());
        }

        [Fact]
        public void QuakesSavedAndLoaded()
        {
            // An area code of 350 alone matches the setting, so the stored quake carries alert
            // true.
            Quake q = Util.parseData(TestEnv.Report("00", "ND20261214101525", new DateTime(2026, 12, 14, 10, 15, 25), "350"));
            q.seis = 4.2;
            q.stime = 22.5;
            // The second quake is built with the copy constructor and given a different ID, which
            // lets the test check that load keeps the saved order.
            Util.saveQuakes(new List<Quake> { q, new Quake(q) { ID = "ND20261214101526" } });

            List<Quake> loaded = Util.loadQuakes();
            Assert.Equal(2, loaded.Count);
            Assert.Equal("ND20261214101525", loaded[0].ID);
            Assert.Equal("ND20261214101526", loaded[1].ID);
            Assert.Equal(q.eDate, loaded[0].eDate);
            Assert.Equal(4.2, loaded[0].seis);
            Assert.Equal(22.5, loaded[0].stime);
            Assert.Equal(6.8, loaded[0].magnitude);
            Assert.True(loaded[0].alert);

            // Truncated XML loads as an empty list and deletes the file.
            File.WriteAllText(TestEnv.DataFile("quakes.xml"), "<quakes>");
            Assert.Empty(Util.loadQuakes());
            Assert.False(File.Exists(TestEnv.DataFile("quakes.xml")));
        }

        [Fact]
        public void AutoLoginFlagKept()
        {
            // Both values are saved and read back, so the test cannot pass on a default alone.
            Util.AUTO = true;
            Util.saveAuto();
            Assert.True(Util.loadAuto());
            Util.AUTO = false;
            Util.saveAuto();
            Assert.False(Util.loadAuto());
        }

        [Fact]
        public void LogRotateStartsNewFile()
        {
            // Rotating removes the file at LogFilePath. The next WriteLog then uses the same path,
            // so after Dispose only the later line is found.
            Util.log.WriteLog("古い行");
            Util.log.rotate();
            Assert.False(File.Exists(Util.log.LogFilePath));
            Util.log.WriteLog("新しい行");
            Util.log.Dispose();
            string text = File.ReadAllText(Util.log.LogFilePath);
            Assert.Contains("新しい行", text);
            Assert.DoesNotContain("古い行", text);
        }
    }
}
