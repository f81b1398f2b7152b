/*
 * Holds the application's shared static state and helpers: data file paths under the user's
 * AppData folder, XML load and save of area data, quake history, settings and license, conversion
 * between numeric intensity and its labels, parsing of fixed-width quake records, a 12-character
 * machine ID, alarm sound playback and the ad form. The static constructor sets the paths, creates
 * the log and loads area data before any member is used. parseData reads Util.setting, so
 * loadSetting should run first. snChimeStart and snChimeStop share player and a busy flag.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Management;
using System.Net.NetworkInformation;
using WMPLib;
using System.Xml.Linq;
using System.IO;
using WindowsFormsApplication1.Properties;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// ユーティリティ
    /// </summary>
    class Util
    {
        // タイトル
        public static string TITLE = Application.ProductName;

        // バージョン
        public static string VERSION = Application.ProductVersion;

        // 会社（運営者）HP
        public const string ST_LINK = "http://www.vendor-site.example/";

        // 会社（運営者）
        public static string CORP_NAME = Application.CompanyName;

        // 会社（運営者）欧文
        public const string CORP_NAME_EN = "EXAMPLE SOFT CO.";

        // ライセンス
        public const string LICENSE = "signalnowexpress";

        // スプラッシュ表示時間
        public const int SPLASH_TIME = 4;

        // 自動ログイン時間
        public const int AUTO_TIME = 2;

        // 情報１ログファイル
        public const string CALCFORCAST_LOG = "calcForecast.log";

        // 地球の半径(km)
        private const double R = 6371d;

        // 自動ログイン
        public static bool AUTO = false;

        // LICENSE
        public static string u_license;

        // MODE
        public static int MODE = Mode.ERROR;

        // バージョン情報Form
        public static Form versionForm = null;

        // NoticeForm
        public static NoticeForm noticeForm = null;

        // 広告Form
        public static Form adForm = null;

        // Form1
        public static Form1 form1 = null;

        // 警報
        public static WMPLib.WindowsMediaPlayerClass player = null;
        /// <summary>
        /// Busy flag shared by snChimeStart and snChimeStop. While one of them runs, the other
        /// returns at once. This includes a reentrant call made while Application.DoEvents pumps
        /// messages. It is volatile so every read sees the latest write.
        /// </summary>
        private static volatile bool blnPlayerCtrlWorkingFlg = false;

        // 広告表示回数
        public static int AdvertisementShowCount = 0;

        // 設定用データクラス
        public static Setting setting = new Setting();

        // ユーザーフォルダパス
        public static string AppData = "";

        // 設定用フォルダパス
        public static string SignalNowData = "";

        // エリアデータ（area.xml）ファイルパス
        public static string AreaData = "";

        // 地震履歴データ（quakes.xml）ファイルパス
        public static string QuakesData = "";

        // 各種設定データ（setting.xml）ファイルパス
        public static string SettingData = "";

        // エリアデータ
        public static XElement areas;

        // 警報一時処理用 ファイルパス
        public static string SNChimeFileName = "";

        // 最後に表示したお知らせ
        public static string SNEViewdInfoData = "";

        // 広告データ取得URL
        public static string SNEAdDataUrl = "http://www.ad-host.example/signalnow_ad/image/";

        //震度判定画像用に先に定義
        public static int ARROW_MAX = 7;
        /// <summary>
        /// Seven arrow images, filled in order 0 to 6 by the static constructor. The array length
        /// comes from ARROW_MAX, so the two must change together.
        /// </summary>
        public static Image[] ARROW = new Image[ARROW_MAX];

        //トレーニングモードフラグ
        public static bool trainingFlg = false;
        //トレーニング用データクラスを作る
        public static Quake training = new Quake();

        //　震度分類
        public static string[] INTENSITY = new string[] { "0", "1", "2", "3", "4", "5弱", "5強", "6弱", "6強", "7" };
        // マグニチュード分類
        public static string[] MAGNITUDE = new string[] { "1.0", "2.0", "3.0", "4.0", "5.0", "5.5", "6.0", "6.5", "7.0", "7.5", "8.0", "8.5", "9.0", "9.5", "10.0" };

        /// <summary>
        /// Created by the static constructor before XMLDataSet runs, because XMLDataSet writes to
        /// it when area data can't be loaded.
        /// </summary>
        public static Log log;

        /// <summary>
        /// 初期化
        /// </summary>
        static Util()
        {
            // Every data path below is built from this folder, so this order matters:
            // SignalNowData must be set before the chime path is built and before XMLDataSet and
            // loadAuto run.
            Util.AppData = System.Environment.GetEnvironmentVariable("AppData");
            SignalNowData = Util.AppData + @"\SignalNowExpress";

            Util.log = new Log();
            // Temporary WAV file. snChimeStart writes it from the embedded sound and snChimeStop
            // deletes it again.
            Util.SNChimeFileName = Util.SignalNowData + @"\snchimetemp.wav";

            //アロー画像読み込み
            ARROW[0] = Resources.Arrow0;
            ARROW[1] = Resources.Arrow1;
            ARROW[2] = Resources.Arrow2;
            ARROW[3] = Resources.Arrow3;
            ARROW[4] = Resources.Arrow4;
            ARROW[5] = Resources.Arrow5;
            ARROW[6] = Resources.Arrow6;

            // エリア記憶用xmlの設定
            if (!XMLDataSet() && !XMLDataSet())
            {
                // Reached only when both calls fail. A failed call deletes the copied area.xml in
                // its catch block, so the second call copies a fresh one before giving up.
                Util.log.WriteLog("情報: 地域データの読み込みに失敗しました。再インストールが必要です。");
            }

            // 自動ログイン
            AUTO = Util.loadAuto();
        }

        /// <summary>
        /// Maps a numeric intensity to its label using half-open bands. Below 0.5 gives "0". Each
        /// grade up to "4" covers one unit centred on its number: for example, 2.7 falls in [2.5,
        /// 3.5) and gives "3". From 4.5 the bands narrow to 0.5 each, for "5弱" through "6強". Values
        /// of 6.5 and above give "7".
        /// </summary>
        public static string getScale(double n)
        {

            if (n < 0.5)
            {
                return "0";
            }
            else if (n < 1.5)
            {
                return "1";
            }
            else if (n < 2.5)
            {
                return "2";
            }
            else if (n < 3.5)
            {
                return "3";
            }
            else if (n < 4.5)
            {
                return "4";
            }
            else if (n < 5.0)
            {
                return "5弱";
            }
            else if (n < 5.5)
            {
                return "5強";
            }
            else if (n < 6.0)
            {
                return "6弱";
            }
            else if (n < 6.5)
            {
                return "6強";
            }
            else
            {
                return "7";
            }
        }

        /// <summary>
        /// Inverse of getScale. It returns the lower bound of the label's band, so
        /// getScale(ScaleToIntensity(s)) gives back s for every label in INTENSITY. For example,
        /// "5弱" gives 4.5, and getScale(4.5) falls in [4.5, 5.0), returning "5弱". Unknown strings
        /// and null map to 0, the same value as "0".
        /// </summary>
        public static double ScaleToIntensity(string strTmp)
        {
            if (strTmp == "0")
            {
                return 0;
            }
            else if (strTmp == "1")
            {
                return 0.5;
            }
            else if (strTmp == "2")
            {
                return 1.5;
            }
            else if (strTmp == "3")
            {
                return 2.5;
            }
            else if (strTmp == "4")
            {
                return 3.5;
            }
            else if (strTmp == "5弱")
            {
                return 4.5;
            }
            else if (strTmp == "5強")
            {
                return 5.0;
            }
            else if (strTmp == "6弱")
            {
                return 5.5;
            }
            else if (strTmp == "6強")
            {
                return 6.0;
            }
            else if (strTmp == "7")
            {
                return 6.5;
            }
            else
            {
                return 0;
            }
        }




        /// <summary>
        /// Returns the blue glyph image for one character passed as a string: digits 0–9, the
        /// decimal point, and the 強 and 弱 suffixes. This lets a label like "6強" or a magnitude like
        /// "7.5" be drawn character by character. Anything else, including null or a longer string,
        /// gives null.
        /// </summary>
        public static Image getBlueNum(string s)
        {
            if (s == "0")
            {
                return Resources.b0;
            }
            else if (s == "1")
            {
                return Resources.b1;
            }
            else if (s == "2")
            {
                return Resources.b2;
            }
            else if (s == "3")
            {
                return Resources.b3;
            }
            else if (s == "4")
            {
                return Resources.b4;
            }
            else if (s == "5")
            {
                return Resources.b5;
            }
            else if (s == "6")
            {
                return Resources.b6;
            }
            else if (s == "7")
            {
                return Resources.b7;
            }
            else if (s == "8")
            {
                return Resources.b8;
            }
            else if (s == "9")
            {
                return Resources.b9;
            }
            else if (s == ".")
            {
                return Resources.b;
            }
            else if (s == "強")
            {
                return Resources.bk;
            }
            else if (s == "弱")
            {
                return Resources.bj;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Red counterpart of getBlueNum, but for digits only. ".", "強", "弱" and every other input
        /// return null, so callers must handle a null image for those.
        /// </summary>
        public static Image getRedNum(string s)
        {
            if (s == "0")
            {
                return Resources.r0;
            }
            else if (s == "1")
            {
                return Resources.r1;
            }
            else if (s == "2")
            {
                return Resources.r2;
            }
            else if (s == "3")
            {
                return Resources.r3;
            }
            else if (s == "4")
            {
                return Resources.r4;
            }
            else if (s == "5")
            {
                return Resources.r5;
            }
            else if (s == "6")
            {
                return Resources.r6;
            }
            else if (s == "7")
            {
                return Resources.r7;
            }
            else if (s == "8")
            {
                return Resources.r8;
            }
            else if (s == "9")
            {
                return Resources.r9;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// エリアデータxmlの設定
        /// </summary>
        /// <returns></returns>
        public static bool XMLDataSet()
        {
            // Copies area.xml into the user data folder when the copy there is missing or older,
            // then loads it into areas. The relative source path resolves against the process's
            // current directory. Returns true on success. On any failure it logs, deletes the user
            // copy so the next call starts over, and returns false.
            try
            {
                //xmlがなければ、ユーザーフォルダに生成する
                AreaData = Util.SignalNowData + @"\area.xml";
                if (System.IO.Directory.Exists(Util.SignalNowData))
                {
                    // The copy is refreshed by modification time only. A source area.xml newer
                    // than the user's copy overwrites it; a user copy with a later time is kept as
                    // is.
                    if (!System.IO.File.Exists(AreaData) || System.IO.File.GetLastWriteTime(AreaData) < System.IO.File.GetLastWriteTime("area.xml"))
                    {
                        //ないか古ければ、アプリケーションフォルダにある既定のデータをコピー
                        System.IO.File.Copy("area.xml", AreaData, true);
                    }
                }
                else
                {
                    // On first run the folder doesn't exist yet, so it is created before the copy;
                    // File.Copy into a missing folder would throw.
                    System.IO.Directory.CreateDirectory(Util.SignalNowData);
                    System.IO.File.Copy("area.xml", AreaData, true);
                }
                //その後、ファイルを読み込む
                areas = XElement.Load(AreaData);

                return true;
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.XMLDataSet: " + e.ToString());

                if (System.IO.File.Exists(Util.AreaData))
                {
                    System.IO.File.Delete(Util.AreaData);
                }
                return false;
            }
        }

        /// <summary>
        /// 地震データ読み込み
        /// </summary>
        /// <returns></returns>
        public static List<Quake> loadQuakes()
        {
            // The list is created before the try so the catch can return it. When the file doesn't
            // exist, it is returned empty.
            List<Quake> quakes = new List<Quake>();

            try
            {
                // The shared QuakesData path is set here as well as in saveQuakes, so the catch
                // below deletes the right file even on the first call.
                QuakesData = Util.SignalNowData + @"\quakes.xml";
                // ファイルがあれば、読み込む
                if (System.IO.File.Exists(QuakesData))
                {
                    XElement root = XElement.Load(QuakesData);
                    // XML解析して地震データリストに格納
                    var elements = from n in root.Elements("quake")
                                   select n;

                    // Each quake child becomes one Quake. An element with missing children is
                    // still added, keeping whatever fields were parsed before the failure.
                    foreach (XElement e in elements)
                    {
                        Quake q = new Quake();
                        try
                        {
                            // Read in its own try so that a missing No element, whose .Value then
                            // throws, doesn't stop the other fields from loading.
                            int.TryParse(e.Element("No").Value, out q.No);
                        }
                        catch (Exception)
                        {
                        }
                        // Fields are read in this order, and a missing element throws. Every field
                        // after the first missing one therefore keeps the value a new Quake holds.
                        // A TryParse that fails sets its field to the type's default (0, false,
                        // DateTime.MinValue, TimeSpan.Zero) rather than leaving it unchanged.
                        try
                        {
                            q.ID = e.Element("ID").Value;
                            q.nn = e.Element("nn").Value;
                            DateTime.TryParse(e.Element("eDate").Value, out q.eDate);
                            TimeSpan.TryParse(e.Element("diff").Value, out q.diff);
                            double.TryParse(e.Element("eLat").Value, out q.eLat);
                            double.TryParse(e.Element("eLon").Value, out q.eLon);
                            double.TryParse(e.Element("cLat").Value, out q.cLat);
                            double.TryParse(e.Element("cLon").Value, out q.cLon);
                            double.TryParse(e.Element("seis").Value, out q.seis);
                            double.TryParse(e.Element("ptime").Value, out q.ptime);
                            double.TryParse(e.Element("stime").Value, out q.stime);
                            double.TryParse(e.Element("magnitude").Value, out q.magnitude);
                            int.TryParse(e.Element("depth").Value, out q.depth);
                            double.TryParse(e.Element("amp").Value, out q.amp);
                            bool.TryParse(e.Element("alert").Value, out q.alert);
                        }
                        catch (Exception ex)
                        {
                            Util.log.WriteLog("Util.loadQuakes: " + ex.ToString());
                        }
                        quakes.Add(q);
                    }
                }
                return quakes;
            }
            catch (Exception ex)
            {
                // Reached when the file itself can't be loaded, for example because of malformed
                // XML. The file is deleted so the next load starts from an empty history instead
                // of failing again.
                Util.log.WriteLog("Util.loadQuakes: " + ex.ToString());

                //ファイル破損などで読み込みに失敗した場合
                if (System.IO.File.Exists(Util.QuakesData))
                {
                    System.IO.File.Delete(Util.QuakesData);
                }
                Util.log.WriteLog("情報: 過去の地震データの読み込みに失敗した為、クリアしました。");

                // Returns the list as far as it was filled, which is empty when XElement.Load
                // threw.
                return quakes;
            }
        }

        /// <summary>
        /// 地震データ保存
        /// </summary>
        /// <param name="quakes"></param>
        public static void saveQuakes(List<Quake> quakes)
        {
            try
            {
                // Rebuilds the whole file from the list on each call; nothing already on disk is
                // merged in. An empty list writes an empty quakes root.
                XElement root = new XElement("quakes");
                QuakesData = Util.SignalNowData + @"\quakes.xml";
                foreach (Quake q in quakes)
                {
                    // Element names match those loadQuakes looks up. Their order doesn't matter to
                    // the loader, since it reads by name. Numbers, booleans, dates and times are
                    // converted to text by LINQ to XML.
                    XElement element = new XElement("quake",
                        new XElement("ID", q.ID),
                        new XElement("No", q.No),
                        new XElement("nn", q.nn),
                        new XElement("eDate", q.eDate),
                        new XElement("diff", q.diff),
                        new XElement("eLat", q.eLat),
                        new XElement("eLon", q.eLon),
                        new XElement("cLat", q.cLat),
                        new XElement("cLon", q.cLon),
                        new XElement("seis", q.seis),
                        new XElement("ptime", q.ptime),
                        new XElement("stime", q.stime),
                        new XElement("magnitude", q.magnitude),
                        new XElement("depth", q.depth),
                        new XElement("amp", q.amp),
                        new XElement("alert", q.alert));
                    root.Add(element);
                }
                // Overwrites quakes.xml. Any failure is only logged and the caller is not told.
                root.Save(Util.QuakesData);

            }
            catch (Exception ex)
            {
                Util.log.WriteLog("Util.saveQuakes: " + ex.ToString());
            }
        }

        /// <summary>
        /// 各種設定 読み込み
        /// </summary>
        /// <returns></returns>
        public static bool loadSetting()
        {
            // Also reused below as the result of each optional TryParse. The method itself returns
            // true only after a full read, and false otherwise.
            bool returnValue = false;

            try
            {
                XElement root;
                // Set before the existence check so the catch deletes the same file that was read.
                Util.SettingData = Util.SignalNowData + @"\setting.xml";

                // ファイルがなければ初期状態で抜ける
                if (!File.Exists(SettingData))
                {
                    // Returning false here leaves every field of setting at whatever it already
                    // held.
                    return false;
                }

                // pref, city, areaCode, lat, lon, amp, magnitude, intensity and the training
                // entries are required. If any is missing, .Value throws, the catch deletes the
                // file and the method returns false. Fields assigned before the failing element
                // keep their new values.
                root = XElement.Load(SettingData);

                // 配信情報を取得する観測地点の都道府県、市町村
                setting.pref = root.Element("pref").Value;
                setting.city = root.Element("city").Value;
                setting.areaCode = root.Element("areaCode").Value;

                // 配信情報を取得する観測地点の緯度、経度
                double.TryParse(root.Element("lat").Value, out setting.lat);
                double.TryParse(root.Element("lon").Value, out setting.lon);

                // 配信情報を取得する観測地点の予測震度
                double.TryParse(root.Element("amp").Value, out setting.amp);

                // 配信情報を取得するマグニチュード
                double.TryParse(root.Element("magnitude").Value, out setting.magnitude);

                // 配信情報を取得する予測震度
                double.TryParse(root.Element("intensity").Value, out setting.intensity);

                // 使用するデータの精度 (X, A, B, B-)
                if (root.Element("usedDataAccuracy") == null)
                {
                    // Optional elements start here. A missing element or unparsable text falls
                    // back to a fixed default: accuracy level 2, volume 100, chime 10 seconds, no
                    // Tab key. This lets setting files without these entries still load.
                    setting.usedDataAccuracyLevel = 2;
                }
                else
                {
                    returnValue = int.TryParse(root.Element("usedDataAccuracy").Value, out setting.usedDataAccuracyLevel);

                    if (!returnValue)
                    {
                        setting.usedDataAccuracyLevel = 2;
                    }
                }

                // 警報 音量
                if (root.Element("volumeLevel") == null)
                {
                    setting.volumeLevel = 100;
                }
                else
                {
                    returnValue = int.TryParse(root.Element("volumeLevel").Value, out setting.volumeLevel);

                    if (!returnValue)
                    {
                        setting.volumeLevel = 100;
                    }
                }

                // 警報 継続時間(秒）
                if (root.Element("chimeContinueSecond") == null)
                {
                    setting.chimeContinueSecond = 10;
                }
                else
                {
                    returnValue = int.TryParse(root.Element("chimeContinueSecond").Value, out setting.chimeContinueSecond);

                    if (!returnValue)
                    {
                        setting.chimeContinueSecond = 10;
                    }
                }

                // 警報 TAB Keyを押し続ける
                if (root.Element("sendTabKeycode") == null)
                {
                    setting.sendTabKeycode = false;
                }
                else
                {
                    returnValue = bool.TryParse(root.Element("sendTabKeycode").Value, out setting.sendTabKeycode);

                    if (!returnValue)
                    {
                        setting.sendTabKeycode = false;
                    }
                }

                //トレーニングモード
                bool.TryParse(root.Element("trainingCk").Value, out setting.trainingCk);
                // Unlike the four optional entries above, these training entries and trainingCk
                // are required. A file without any one of them fails the whole load.
                bool.TryParse(root.Element("trainingNow").Value, out setting.trainingNow);
                bool.TryParse(root.Element("trainingSchejule").Value, out setting.trainingSchejule);
                DateTime.TryParse(root.Element("schejuleDate").Value, out setting.schejuleDate);
                int.TryParse(root.Element("trainingSecond").Value, out setting.trainingSecond);
                double.TryParse(root.Element("trainingIntensity").Value, out setting.trainingIntensity);

                return true;
            }
            catch (Exception ex)
            {
                Util.log.WriteLog("Util.loadSetting: " + ex.ToString());

                //ファイル破損などで読み込みに失敗した場合
                if (System.IO.File.Exists(Util.SettingData))
                {
                    // Once the damaged file is deleted, the next loadSetting finds no file and
                    // returns false at once, and the next saveSetting writes a complete one.
                    System.IO.File.Delete(Util.SettingData);
                }
                Util.log.WriteLog("情報: 設定ファイルの読み込みに失敗した為、設定を初期状態に戻します。");

                return false;
            }
        }

        /// <summary>
        /// 各種設定 保存
        /// </summary>
        public static void saveSetting()
        {
            try
            {
                // Writes an element for every name loadSetting reads, so a file saved here has all
                // the required entries. magnitude and intensity are written with one decimal
                // ("f1"; for example, 4 becomes "4.0"), the same form as the MAGNITUDE list. Other
                // values use LINQ to XML's own formatting.
                XElement root = new XElement("setting");
                Util.SettingData = Util.SignalNowData + @"\setting.xml";

                // 配信情報を取得する観測地点の都道府県、市町村
                root.Add(new XElement("pref", setting.pref));
                root.Add(new XElement("city", setting.city));
                root.Add(new XElement("areaCode", setting.areaCode));

                // 配信情報を取得する観測地点の緯度、経度
                root.Add(new XElement("lat", setting.lat));
                root.Add(new XElement("lon", setting.lon));

                // 配信情報を取得する観測地点の予測震度
                root.Add(new XElement("amp", setting.amp));

                // 配信情報を取得するマグニチュード
                root.Add(new XElement("magnitude", setting.magnitude.ToString("f1")));

                // 配信情報を取得する予測震度
                root.Add(new XElement("intensity", setting.intensity.ToString("f1")));

                // 使用するデータの精度 (X, A, B, B-)
                root.Add(new XElement("usedDataAccuracy", setting.usedDataAccuracyLevel));

                // 警報 音量
                root.Add(new XElement("volumeLevel", setting.volumeLevel));

                // 警報 継続時間(秒）
                root.Add(new XElement("chimeContinueSecond", setting.chimeContinueSecond));

                // 警報 TAB Keyを押し続ける
                root.Add(new XElement("sendTabKeycode", setting.sendTabKeycode));

                //トレーニングモード
                root.Add(new XElement("trainingCk", setting.trainingCk));
                root.Add(new XElement("trainingNow", setting.trainingNow));
                root.Add(new XElement("trainingSchejule", setting.trainingSchejule));
                root.Add(new XElement("schejuleDate", setting.schejuleDate));
                root.Add(new XElement("trainingSecond", setting.trainingSecond));
                root.Add(new XElement("trainingIntensity", setting.trainingIntensity));

                // Overwrites setting.xml in full. Errors are only logged.
                root.Save(Util.SettingData);

            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.saveSetting: " + e.ToString());
            }
        }

        /// <summary>
        /// ライセンス 読み込み
        /// </summary>
        public static void loadLicense()
        {
            try
            {
                XElement root;
                // The file is optional. When it is missing, u_license keeps its current value,
                // which is null until something assigns it.
                String license_path = Util.SignalNowData + @"\license.xml";
                if (System.IO.File.Exists(license_path))
                {
                    root = XElement.Load(license_path);
                    u_license = root.Element("license").Value;
                }
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.loadLicense: " + e.ToString());

                //ファイル破損などで読み込みに失敗した場合
                if (System.IO.File.Exists(Util.SignalNowData + @"\license.xml"))
                {
                    System.IO.File.Delete(Util.SignalNowData + @"\license.xml");
                }
                Util.log.WriteLog("情報: ライセンス情報の読み込みに失敗しました。");
                // After a failed read the license is cleared to an empty string and the file
                // removed, so the next call finds no file.
                u_license = "";
            }
        }

        /// <summary>
        /// ライセンス 保存
        /// </summary>
        public static void saveLicense()
        {
            try
            {
                // Writes u_license in the license element that loadLicense reads. A null license
                // becomes an empty element, which reads back as an empty string.
                XElement root = new XElement("LicenseKey");
                String license_path = Util.SignalNowData + @"\license.xml";
                root.Add(new XElement("license", u_license));
                root.Save(license_path);
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.saveLicense: " + e.ToString());
            }
        }

        /// <summary>
        /// 自動ログイン 保存
        /// </summary>
        public static void saveAuto()
        {
            // The flag is stored only as the presence of an empty file named autologin; there is
            // no content to parse.
            String auto_path = Util.SignalNowData + @"\autologin";
            try
            {
                if (AUTO)
                {
                    File.WriteAllText(auto_path, "");
                }
                else
                {
                    // File.Delete doesn't throw when the file is already absent, so turning the
                    // flag off twice has no extra effect.
                    File.Delete(auto_path);
                }
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.saveAuto: " + e.ToString());
            }
        }

        /// <summary>
        /// 自動ログイン 読み込み
        /// </summary>
        public static bool loadAuto()
        {
            String auto_path = Util.SignalNowData + @"\autologin";
            // Called from the static constructor to set AUTO. A missing file simply gives false.
            return File.Exists(auto_path);
        }

        /// <summary>
        /// MACアドレスの取得
        /// </summary>
        /// <returns>MACアドレス</returns>
        public static string getMac()
        {
            // Takes the first adapter that is up, is neither loopback nor tunnel, and has a
            // 12-character address string. PhysicalAddress.ToString gives hex digits with no
            // separators, so a 6-byte address gives 12. Adapters are checked in the order the
            // system lists them. Returns "" when none qualifies or on error.
            string mac_add = "";
            try
            {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface adapter in nics)
                {
                    // 動作してる かつ Loopbackでない かつ トンネルインターフェースでないもの
                    if (adapter.OperationalStatus == OperationalStatus.Up &&
                        adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        adapter.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    {

                        // MACアドレスを取得
                        mac_add = adapter.GetPhysicalAddress().ToString();

                        // MACアドレスが空でなく、12桁であることを確認する
                        if (mac_add != string.Empty && mac_add.Length == 12)
                        {
                            return mac_add;
                        }
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.getMac: " + e.ToString());
                return "";
            }
        }

        /// <summary>
        /// ボリューム情報の取得
        /// </summary>
        /// <returns>ボリューム情報</returns>
        public static string getVol()
        {
            try
            {
                string vol_size = "";
                string vol_num = "";
                // Builds a 12-character ID from the first usable drive: "V", then the volume
                // serial number, then enough trailing characters of the drive size to reach 12.
                // Drives A: and B: are skipped, as are entries shorter than 3 characters.
                String[] drivers = System.IO.Directory.GetLogicalDrives();

                foreach (String dr in drivers)
                {
                    if (dr.Length >= 3)
                    {
                        if (dr.Substring(0, 2) == "A:") continue;
                        if (dr.Substring(0, 2) == "B:") continue;
                        // Queries WMI for the logical disk by its two-character name, such as
                        // Win32_LogicalDisk="C:".
                        ManagementObject vol_info = new ManagementObject("Win32_LogicalDisk=\"" + dr.Substring(0, 2) + "\"");
                        foreach (PropertyData pd in vol_info.Properties)
                        {
                            if (pd.Name == "VolumeSerialNumber")
                            {
                                vol_num = "V" + pd.Value.ToString();
                            }
                            if (pd.Name == "Size")
                            {
                                vol_size = pd.Value.ToString();
                            }
                            // Stops scanning properties once both values have been found.
                            if (vol_num != "" && vol_size != "")
                            {
                                break;
                            }
                        }
                        if (vol_num.Length < 12)
                        {
                            // Pads from the end of the size string. Example: serial "1A2B3C4D"
                            // makes vol_num "V1A2B3C4D", 9 characters. The last 3 characters of a
                            // size "256060514304", which are "304", are appended, giving
                            // "V1A2B3C4D304".
                            vol_num = vol_num + vol_size.Substring(vol_size.Length - (12 - vol_num.Length), 12 - vol_num.Length);
                        }
                        // Only an exact length of 12 is returned; otherwise the next drive is
                        // tried.
                        if ((vol_num.Length == 12))
                        {
                            return vol_num;
                        }
                    }
                }
                // "" when no drive produced 12 characters.
                return "";
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.getVol: " + e.ToString());
                return "";
            }
        }

        /// <summary>
        /// ランダム情報の取得
        /// </summary>
        /// <returns>ランダム情報</returns>
        public static string getRandomID()
        {
            try
            {
                // Builds "R" plus 11 random hexadecimal digits, so the result has 12 characters
                // and getConnectSerialID accepts it. This Random is seeded from the clock, so two
                // calls made very close together can return the same ID.
                char[] str = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
                string return_str = "";
                //Randomオブジェクトの作成
                Random rnd = new Random();
                return_str = "R";
                for (int i = 0; i < 11; i++)
                {
                    return_str = return_str + str[rnd.Next(str.Length)];
                }
                return return_str;
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.getRandomID: " + e.ToString());
                return "";
            }
        }


        /// <summary>
        /// 接続用シリアルNoを取得
        /// </summary>
        /// <returns>接続用シリアルNo</returns>
        public static string getConnectSerialID()
        {
            try
            {
                string adapter_str = "";
                //MACアドレスの取得
                adapter_str = getMac();
                // Sources are tried in order: MAC address, then volume, then random. The first
                // with exactly 12 characters wins. Each source returns "" on failure, which fails
                // the length test and moves on to the next. The first character shows the source:
                // hex for MAC, "V" for volume, "R" for random, "Z" for the fixed fallbacks.
                if (adapter_str.Length == 12)
                {
                    return adapter_str;
                }

                //ボリューム情報の取得
                adapter_str = getVol();
                if (adapter_str.Length == 12)
                {
                    return adapter_str;
                }

                //ランダム情報の取得
                adapter_str = getRandomID();
                if (adapter_str.Length == 12)
                {
                    return adapter_str;
                }

                //取得できない場合は「Z00000000001」としておく

                return "Z00000000001";
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.getConnectSerialID: " + e.ToString());
                // The two fixed fallbacks differ in their last digit. This one marks an exception;
                // the one above marks sources that returned no usable ID.
                return "Z00000000002";
            }
        }

        /// <summary>
        /// connect3.dat フォーマットのデータ変換
        /// </summary>
        /// <param name="sData">connect3.dat フォーマットデータ</param>
        /// <returns>Quakeオブジェクト</returns>
        public static Quake parseData(string sData)
        {
            try
            {
                // Input is a fixed-width text record with each field at a fixed offset. A record
                // of 67 characters or fewer returns a fresh Quake with no fields set. Null input
                // makes Length throw, so the method returns null.
                Quake q = new Quake();
                //nullもしくは異常ファイルのの場合処理しない
                if (sData.Length <= 67)
                {
                    return q;
                }
                // Characters 4–5 hold nn; characters 0–3 are not read.
                q.nn = sData.Substring(4, 2);
                // Both dates are parsed with a Japanese culture whose calendar is set to
                // Gregorian, so the "yyyy" pattern means a Western year, not an era year.
                CultureInfo ci = new CultureInfo("ja-JP", true);
                GregorianCalendar gc = new GregorianCalendar();
                gc.CalendarType = GregorianCalendarTypes.Localized;
                ci.DateTimeFormat.Calendar = gc;
                // Characters 6–17 are read as yyMMddHHmmss, with "20" prepended to the two-digit
                // year. ParseExact throws on an invalid date, which ends the whole parse with
                // null.
                q.dataReleaseDate = DateTime.ParseExact("20" + sData.Substring(6, 2) + "/" +
                                                sData.Substring(8, 2) + "/" +
                                                sData.Substring(10, 2) + " " +
                                                sData.Substring(12, 2) + ":" +
                                                sData.Substring(14, 2) + ":" +
                                                sData.Substring(16, 2),
                                                "yyyy/MM/dd HH:mm:ss",
                                                ci);
                // Same layout at characters 18–29, giving the event time stored in eDate.
                q.eDate = DateTime.ParseExact("20" + sData.Substring(18, 2) + "/" +
                                             sData.Substring(20, 2) + "/" +
                                             sData.Substring(22, 2) + " " +
                                             sData.Substring(24, 2) + ":" +
                                             sData.Substring(26, 2) + ":" +
                                             sData.Substring(28, 2),
                                             "yyyy/MM/dd HH:mm:ss",
                                             ci);
                // A 16-character ID is read at positions 30–45. Positions 46, 49, 53, 66 and 67
                // fall between fields and are not read.
                q.ID = sData.Substring(30, 16);
                // Two-digit No at positions 47–48.
                int.TryParse(sData.Substring(47, 2), out q.No);
                // Latitude has no decimal point in the record: "35" at 50–51 and "6" at 52 give
                // 35.6. Longitude works the same way at 54–57, so "1397" gives 139.7.
                double.TryParse(sData.Substring(50, 2) + "." +
                                sData.Substring(52, 1), out q.eLat);
                double.TryParse(sData.Substring(54, 3) + "." +
                                sData.Substring(57, 1), out q.eLon);
                // Depth is three digits at 58–60. Magnitude is two digits at 61–62 with an implied
                // point, so "68" gives 6.8. A failed TryParse leaves 0.
                int.TryParse(sData.Substring(58, 3), out q.depth);
                double.TryParse(sData.Substring(61, 1) + "." +
                                sData.Substring(62, 1), out q.magnitude);
                // Three single-digit values at positions 63, 64 and 65.
                int.TryParse(sData.Substring(63, 1), out q.eRKn1);
                int.TryParse(sData.Substring(64, 1), out q.eRKn2);
                int.TryParse(sData.Substring(65, 1), out q.eRKn3);

                //予報区符号をすべて走査して、自分のエリアが含まれていたら処理対象とする
                q.alert = false;
                // From offset 68 the record is a list of 3-character codes. The bound i <= Length
                // - 3 keeps each Substring inside the string: with a length of 74, codes at 68 and
                // 71 are checked. alert turns true at the first code equal to setting.areaCode. If
                // areaCode was never loaded, no code matches.
                for (int i = 68; i <= (sData.Length - 3); i += 3)
                {
                    if (sData.Substring(i, 3) == setting.areaCode)
                    {
                        q.alert = true;
                        break;
                    }
                }
                // The observation point's amp and coordinates are copied from the current settings
                // into each parsed quake, so a later settings change doesn't alter quakes already
                // parsed.
                q.amp = Util.setting.amp;
                q.cLat = Util.setting.lat;
                q.cLon = Util.setting.lon;

                return q;
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.parseData: " + e.ToString());
                // Any exception, including a bad date or null input, gives null rather than a
                // partial Quake. Callers need to handle both null and an empty Quake.
                return null;
            }

        }


        /// <summary>
        /// 情報１（calcForecast.logファイル）のクリア
        /// </summary>
        public static void logClear()
        {
            try
            {
                // Relative path, so the file is looked up in the current directory. Failures are
                // silently ignored.
                if (File.Exists(Util.CALCFORCAST_LOG))
                {
                    //ファイルが存在している場合削除する
                    File.Delete(Util.CALCFORCAST_LOG);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 緊急地震速報の警報 スタート
        /// </summary>
        /// <param name="intVolumeLevel">WMPLib.WindowsMediaPlayerClassの変数volumeにセットする値</param>
        /// <param name="blnLoop">警報繰り返し再生されるならtrue、再生されないならfalse</param>
        /// <returns>なし</returns>
        public static void snChimeStart(int intVolumeLevel, bool blnLoop)
        {
            try
            {
                // Only one player exists at a time. A call while one exists does nothing, so a new
                // volume or loop setting needs snChimeStop first.
                if (Util.player != null)
                {
                    return;
                }

                if (Util.blnPlayerCtrlWorkingFlg == true)
                {
                    return;
                }

                // Set before the waits below. Those waits pump messages, which could otherwise let
                // a second call create another player.
                Util.blnPlayerCtrlWorkingFlg = true;

                // 音量が0～100以外ならセットしなおす
                if (intVolumeLevel < 0)
                {
                    intVolumeLevel = 0;
                }
                if (intVolumeLevel > 100)
                {
                    intVolumeLevel = 100;
                }

                // Waits up to 10 × 100 ms = 1 second for a previous temp file to disappear,
                // pumping messages meanwhile. If the file is still there, it is deleted, so the
                // write below starts from a new file.
                for (int i = 0; i < 10; ++i)
                {
                    // ファイルが存在しなければ for文抜ける
                    if (File.Exists(SNChimeFileName) == false)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }

                if (File.Exists(SNChimeFileName))
                {
                    //ファイルが存在している場合削除する
                    File.Delete(SNChimeFileName);
                }

                // リソースから警報音を取得する
                Stream stream = Properties.Resources.chimea03;

                // Copies the embedded sound into memory with a single Read sized by stream.Length,
                // then writes those bytes to SNChimeFileName. The player is given this file path,
                // not the stream.
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);        // ストリームを byte[] にコピー
                stream.Close();

                FileStream outFile = new FileStream(Util.SNChimeFileName, FileMode.Create);
                outFile.Write(bytes, 0, bytes.Length);      // byte[] のデータを新しいファイル に書き出す
                outFile.Close();

                // A new player is made for each alarm. Media, volume (0–100) and loop mode are all
                // set before play() is called.
                Util.player = new WindowsMediaPlayerClass();
                Util.player.currentMedia = Util.player.newMedia(Util.SNChimeFileName);
                Util.player.volume = intVolumeLevel;        // 0～100で音量をセットする
                // With loop true, the sound repeats until snChimeStop. With false, it plays once,
                // and isChimePlaying turns false when it ends.
                Util.player.settings.setMode("loop", blnLoop);
                Util.player.controls.play();

                Util.blnPlayerCtrlWorkingFlg = false;
            }
            catch (Exception e)
            {
                // The flag is cleared on the exception path as well as the normal one, so a
                // failure doesn't block every later start and stop.
                Util.blnPlayerCtrlWorkingFlg = false;
                Util.log.WriteLog("Util.snChimeStart: " + e.ToString());
            }
        }


        /// <summary>
        /// 緊急地震速報の警報 停止
        /// </summary>
        /// <returns></returns>
        public static void snChimeStop()
        {
            try
            {
                // Returns when there is nothing to stop. It also returns while another start or
                // stop is in progress, and in that case the stop request is not retried.
                if (Util.player == null)
                {
                    return;
                }

                if (Util.blnPlayerCtrlWorkingFlg == true)
                {
                    return;
                }

                Util.blnPlayerCtrlWorkingFlg = true;

                // The player is stopped, closed and released, then a garbage collection is forced.
                // After that, 5 × 100 ms of message pumping give the player time to release the
                // temp file before the delete below.
                Util.player.controls.stop();
                Util.player.close();
                Util.player = null;
                System.GC.Collect();

                for (int i = 0; i < 5; ++i)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }

                // close()によってFileStreamが解放されていない場合対策
                if (File.Exists(SNChimeFileName))
                {
                    //ファイルが存在している場合削除する
                    File.Delete(SNChimeFileName);
                }

                // Then waits up to another second for the file to be gone, returning either way.
                // Any file left over is handled by snChimeStart's own wait and delete.
                for (int i = 0; i < 10; ++i)
                {
                    if (File.Exists(SNChimeFileName) == false)
                    {
                        // ファイルが存在しなかったら for文脱出
                        break;
                    }

                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }

                Util.blnPlayerCtrlWorkingFlg = false;
            }
            catch (Exception e)
            {
                // Cleared here too, so a failed stop doesn't leave later starts and stops
                // returning early.
                Util.blnPlayerCtrlWorkingFlg = false;
                Util.log.WriteLog("Util.snChimeStop: " + e.ToString());
            }
        }

        /// <summary>
        /// 緊急地震速報の警報 再生確認
        /// </summary>
        /// <returns>警報再生中ならtrue、再生していないならfalse</returns>
        public static bool isChimePlaying()
        {
            try
            {
                // True only while the player reports wmppsPlaying. A missing, paused, buffering or
                // finished player counts as not playing, as does any exception.
                if (Util.player != null && Util.player.playState == WMPLib.WMPPlayState.wmppsPlaying)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.isChimePlaying: " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// マグニチュード ポップアップ判定
        /// </summary>
        /// <returns></returns>
        public static bool popupcheckMagnitude(double dblCalcVal, double dblSettingVal)
        {
            // Plain threshold check, where equality counts: a calculated 5.0 against a setting of
            // 5.0 is true.
            if (dblCalcVal >= dblSettingVal)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 震度 ポップアップ判定
        /// </summary>
        /// <returns></returns>
        public static bool popupcheckIntensity(double dblCalcVal, double dblSettingVal)
        {
            // The setting is first snapped to its intensity band, using the same bands as
            // getScale. The calculated value is then compared with that band's lower bound, not
            // with the setting itself. Example: a setting of 3.2 falls in [2.5, 3.5), band "3", so
            // a calculated 2.6 already passes. A setting below 0.5 lets any value of 0 or more
            // pass.
            if (dblSettingVal < 0.5)
            {
                if (dblCalcVal >= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 1.5)
            {
                if (dblCalcVal >= 0.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 2.5)
            {
                if (dblCalcVal >= 1.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 3.5)
            {
                if (dblCalcVal >= 2.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 4.5)
            {
                if (dblCalcVal >= 3.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 5.0)
            {
                if (dblCalcVal >= 4.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 5.5)
            {
                if (dblCalcVal >= 5.0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 6.0)
            {
                if (dblCalcVal >= 5.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (dblSettingVal < 6.5)
            {
                if (dblCalcVal >= 6.0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Settings of 6.5 and above all use 6.5 as the bound, band "7".
                if (dblCalcVal >= 6.5)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 広告Form 表示
        /// </summary>
        /// <param name="AutoCloseMode">表示時間経過後に広告Form自動で閉じていい場合true</param>
        public static void showAdForm(Boolean AutoCloseMode)
        {
            try
            {
                // Disposes any previous ad form before making the next, so adForm holds at most
                // one.
                if (Util.adForm != null)
                {
                    Util.adForm.Dispose();
                    System.GC.Collect();
                }

                // Pumps pending messages once, so the disposed form's messages are handled before
                // the new form is created.
                Util.adForm = null; System.Windows.Forms.Application.DoEvents();


                // The first call shows mode 0, described as a non-ad splash; every later call
                // shows mode 1, ad data. The counter only grows, so after the first call mode 0 is
                // never chosen again.
                if (AdvertisementShowCount < 1)
                {
                    Util.adForm = new AdvertisementForm(0, AutoCloseMode);               // 広告ではないスプラッシュshow()
                }
                else
                {
                    Util.adForm = new AdvertisementForm(1, AutoCloseMode);               // 広告データ表示show()
                }

                Util.adForm.Show();
                AdvertisementShowCount = AdvertisementShowCount + 1;

                //表示すると同時に広告フォームとメインフォームが重ならないようにする
                if (form1 != null)
                {
                    if (form1.Visible == true)
                    {
                        // If the main form's right edge passes the ad form's left edge, the main
                        // form moves to sit 10 pixels left of the ad, centred vertically on the
                        // primary screen. Example: ad at X 1500 and main form width 600 give x =
                        // 890; screen height 1080 and form height 400 give y = 340. Negative
                        // results are clamped to 0.
                        if ((form1.Location.X + form1.Size.Width) > Util.adForm.Location.X)
                        {
                            //ギリギリだったら、左にずらす
                            int x = Util.adForm.Location.X - 10 - form1.Size.Width;
                            //モニタ中央に表示する
                            int y = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - form1.Size.Height) / 2;
                            if (x <= 0)
                            {
                                x = 0;
                            }
                            if (y <= 0)
                            {
                                y = 0;
                            }
                            form1.Location = new Point(x, y);
                        }

                        // Focus returns to the main form whether or not it was moved.
                        form1.Focus();
                    }
                }
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.showAdForm: " + e.ToString());
            }
        }

        /// <summary>
        /// 広告Form 消去
        /// </summary>
        public static void closeAdForm()
        {
            try
            {
                // When no ad form exists, this only clears the field.
                if (Util.adForm != null)
                {
                    Util.adForm.Close();
                }
                Util.adForm = null;
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.closeAdForm: " + e.ToString());
            }

        }

        /// <summary>
        /// 広告データ取得
        /// </summary>
        /// <returns></returns>
        public static void getAdData()
        {
            Form adForm = null;

            try
            {
                // Builds an ad form in mode 2 without showing it, lets pending messages run once,
                // then closes it. It uses a local variable, so Util.adForm is not touched.
                adForm = new AdvertisementForm(2, false);
                System.Windows.Forms.Application.DoEvents();

                adForm.Close();
                adForm = null;
            }
            catch (Exception e)
            {
                Util.log.WriteLog("Util.getAdData: " + e.ToString());
                // The form is also closed on the failure path, if construction got far enough to
                // assign it.
                if (adForm != null)
                {
                    adForm.Close();
                }
                adForm = null;
            }
        }
    }

}
