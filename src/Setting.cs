/*
 * Holds settings as public fields with no logic of its own; the string fields start empty rather
 * than null, and the alert defaults (accuracy level 2, volume 100, 10 seconds) apply until a
 * caller overwrites them.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 設定用データクラス（setting.xml）
    /// </summary>
    class Setting
    {
        // 配信情報を取得する観測地点の都道府県、市町村、予報区コード
        public string pref = "";
        public string city = "";
        public string areaCode = "";

        // 配信情報を取得する観測地点の緯度、経度
        public double lat;
        /// <summary>
        /// Unset coordinates stay at 0.0, which is itself a valid latitude and longitude.
        /// </summary>
        public double lon;

        // 観測地点の地盤増幅率
        public double amp;

        // 配信情報を取得するマグニチュード
        public double magnitude;

        // 配信情報を取得する予測震度
        public double intensity;

        // 使用するデータの精度（1: テリトリー法１点、2: テリトリー法２点）
        public int usedDataAccuracyLevel = 2;

        // 警報 音量
        public int volumeLevel = 100;

        // 警報 継続時間(秒）
        public int chimeContinueSecond = 10;

        // 警報 TAB Keyを押し続ける
        public bool sendTabKeycode = false;

        //トレーニングモード
        public bool trainingCk;
        public bool trainingNow;
        public bool trainingSchejule;
        /// <summary>
        /// Defaults to DateTime.MinValue until assigned.
        /// </summary>
        public DateTime schejuleDate;
        public int trainingSecond;
        public double trainingIntensity;
    }
}
