/*
 * Appends time-stamped lines to a UTF-8 file under Util.SignalNowData. The writer is opened lazily
 * on the first write and kept open with AutoFlush, so each line reaches disk at once. One lock
 * guards the writer, so writing, rotating, closing and the export copy cannot interleave. Closing
 * is not final, because the next WriteLog reopens the file. Write errors are swallowed, and export
 * errors are logged back into the same file.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// ログ（Util.SignalNowData のログファイル）
    /// </summary>
    class Log : IDisposable
    {
        // ログファイル名
        public const string LOG_FILE = "app.log";

        // 受信スレッドとUIスレッドの両方から書き込む
        private readonly object lockObj = new object();

        /// <summary>
        /// Null means closed; WriteLog reopens the file on demand, so Dispose does not end logging.
        /// </summary>
        private StreamWriter writer = null;

        /// <summary>
        /// ログファイルパス
        /// </summary>
        public string LogFilePath
        {
            get { return Util.SignalNowData + @"\" + LOG_FILE; }
        }

        /// <summary>
        /// 時刻付きで1行追記する
        /// </summary>
        public void WriteLog(string message)
        {
            lock (this.lockObj)
            {
                try
                {
                    // Util の初期化中はフォルダがまだないことがある
                    if (this.writer == null)
                    {
                        Directory.CreateDirectory(Util.SignalNowData);
                        // Append mode keeps earlier lines across restarts and after an export.
                        this.writer = new StreamWriter(this.LogFilePath, true, System.Text.Encoding.UTF8);
                        this.writer.AutoFlush = true;
                    }
                    this.writer.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + message);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// ログを新しく始める
        /// </summary>
        public void rotate()
        {
            lock (this.lockObj)
            {
                try
                {
                    // Dispose takes the same lock again, which Monitor allows on the owning
                    // thread; the file must be closed before it can be deleted, and the next
                    // WriteLog starts a new file.
                    this.Dispose();
                    File.Delete(this.LogFilePath);
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            lock (this.lockObj)
            {
                if (this.writer != null)
                {
                    this.writer.Close();
                    this.writer = null;
                }
            }
        }

        /// <summary>
        /// ログ書出し
        /// </summary>
        public void ExportLogFile()
        {
            try
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.FileName = LOG_FILE;
                    dialog.Filter = "ログファイル (*.log)|*.log|すべてのファイル (*.*)|*.*";
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        lock (this.lockObj)
                        {
                            // 書き込み中のファイルを閉じてからコピーする
                            this.Dispose();
                            // Copy overwrites an existing destination; a missing log file makes it
                            // throw, and that error is then logged.
                            File.Copy(this.LogFilePath, dialog.FileName, true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.WriteLog("Log.ExportLogFile: " + e.ToString());
            }
        }
    }
}
