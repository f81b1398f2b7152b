/*
 * Integer codes for the run mode and the name each one writes to the log. getMode maps 0 to TRIAL,
 * 1 to DEBUG, and every other value, including 2 and negatives, to ERROR.
 */
namespace WindowsFormsApplication1
{
    /// <summary>
    /// 動作モード（トライアル＜デバッグ＜エラー）
    /// </summary>
    class Mode
    {
        // トライアル
        public const int TRIAL = 0;

        // デバッグ
        public const int DEBUG = 1;

        // エラー（未ログイン）
        public const int ERROR = 2;

        /// <summary>
        /// ログ用のモード名
        /// </summary>
        public static string getMode(int mode)
        {
            if (mode == TRIAL)
            {
                return "TRIAL";
            }
            else if (mode == DEBUG)
            {
                return "DEBUG";
            }
            else
            {
                return "ERROR";
            }
        }
    }
}
