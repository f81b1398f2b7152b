/*
 * Holds one earthquake early-warning record as plain public fields: identity and report number,
 * release and origin times, epicentre and magnitude, accuracy values, the observing point with its
 * ground amplification, predicted intensity with P and S arrival seconds, and the alert flag. set
 * copies every field from another instance and the copy constructor goes through it, so a field
 * added to the class must also be added to set or copies keep its default. ToStringJapanese builds
 * a one-line log summary, turning the predicted intensity into a scale through Util.getScale.
 */
using System;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 地震データクラス
    /// </summary>
    class Quake
    {
        // 地震ID、報番号、電文種別（00:通常 10:キャンセル）
        public string ID = "";
        public int No;
        public string nn = "";

        // 発表時刻、地震発生時刻、到達までの猶予
        public DateTime dataReleaseDate;
        public DateTime eDate;
        public TimeSpan diff;

        // 震央の緯度、経度、深さ、マグニチュード
        public double eLat;
        public double eLon;
        /// <summary>
        /// Kilometres, as the log string labels it.
        /// </summary>
        public int depth;
        public double magnitude;

        // 震源の確からしさ
        public int eRKn1;
        public int eRKn2;
        public int eRKn3;

        // 観測地点の緯度、経度、地盤増幅率
        public double cLat;
        public double cLon;
        public double amp;

        // 予測計測震度、P波・S波の到達秒数
        public double seis;
        public double ptime;
        public double stime;

        // 自分の予報区が含まれている（警報）
        public bool alert;

        /// <summary>
        /// Leaves the strings empty and every other field at its default: 0, false,
        /// DateTime.MinValue or TimeSpan.Zero.
        /// </summary>
        public Quake()
        {
        }

        /// <summary>
        /// Every field is a string or a value type, so the copy does not change when q is later
        /// modified; a null q throws NullReferenceException inside set.
        /// </summary>
        public Quake(Quake q)
        {
            this.set(q);
        }

        /// <summary>
        /// 全項目のコピー
        /// </summary>
        public void set(Quake q)
        {
            this.ID = q.ID;
            this.No = q.No;
            this.nn = q.nn;
            this.dataReleaseDate = q.dataReleaseDate;
            this.eDate = q.eDate;
            this.diff = q.diff;
            this.eLat = q.eLat;
            this.eLon = q.eLon;
            this.depth = q.depth;
            this.magnitude = q.magnitude;
            this.eRKn1 = q.eRKn1;
            this.eRKn2 = q.eRKn2;
            this.eRKn3 = q.eRKn3;
            this.cLat = q.cLat;
            this.cLon = q.cLon;
            this.amp = q.amp;
            this.seis = q.seis;
            this.ptime = q.ptime;
            this.stime = q.stime;
            this.alert = q.alert;
        }

        /// <summary>
        /// ログ用の文字列
        /// </summary>
        public string ToStringJapanese()
        {
            // The '/' in the date format is the culture's date separator, latitude and longitude
            // print in the current culture's default number format, and stime is rounded to one
            // decimal, so 12.34 prints as 12.3.
            return "地震ID=" + this.ID + ",報番号=" + this.No + ",発生時刻=" + this.eDate.ToString("yyyy/MM/dd HH:mm:ss") +
                   ",震央=北緯" + this.eLat + "度 東経" + this.eLon + "度,深さ=" + this.depth + "km,マグニチュード=" + this.magnitude +
                   ",予測震度=" + Util.getScale(this.seis) + ",S波到達=" + this.stime.ToString("f1") + "秒";
        }
    }
}
