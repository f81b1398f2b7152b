/*
 * Shows a small top-most tool window in the bottom-right corner of the primary screen's working
 * area. It holds either the built-in banner with the title and version (mode 0) or a downloaded ad
 * image (any other mode), while mode 2 only downloads the image and returns. The ad image is
 * cached as a file under Util.SignalNowData, so later displays reuse it. Download and load
 * failures are logged and leave the picture empty. With autoClose, a one-shot timer closes the
 * form after Util.SPLASH_TIME seconds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using WindowsFormsApplication1.Properties;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 広告Form（mode 0: 広告ではないスプラッシュ、1: 広告表示、2: 広告データ取得のみで表示しない）
    /// </summary>
    class AdvertisementForm : Form
    {
        // 広告画像ファイル名（Util.SNEAdDataUrl から取得し Util.SignalNowData に置く）
        public const string AD_IMAGE_FILE = "sne_ad.png";

        private System.ComponentModel.IContainer components = null;
        private PictureBox picAd;
        private Label lblTitle;
        private Timer timerClose;

        public AdvertisementForm(int mode, bool autoClose)
        {
            this.InitializeComponent();

            // Mode 2 returns before the form is positioned or the timer is started, so the
            // instance serves only to refresh the cached file.
            if (mode == 2)
            {
                this.getAdData();
                return;
            }

            if (mode == 0)
            {
                this.picAd.Image = Resources.Banner01_88x31;
                this.lblTitle.Text = Util.TITLE + "  Version " + Util.VERSION;
            }
            else
            {
                // Downloads only when no cached file exists, so this path keeps showing an older
                // image until a mode 2 call overwrites it; if the download fails, loadAdImage
                // finds no file and returns null.
                if (!File.Exists(this.AdImagePath))
                {
                    this.getAdData();
                }
                this.picAd.Image = this.loadAdImage();
            }

            // 作業領域の右下に表示する
            Rectangle objWorkingArea = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(objWorkingArea.Right - this.Width, objWorkingArea.Bottom - this.Height);

            if (autoClose)
            {
                // Converts seconds to milliseconds: a SPLASH_TIME of 5 gives 5000.
                this.timerClose.Interval = Util.SPLASH_TIME * 1000;
                this.timerClose.Enabled = true;
            }
        }

        private string AdImagePath
        {
            get { return Util.SignalNowData + @"\" + AD_IMAGE_FILE; }
        }

        /// <summary>
        /// 広告データ取得
        /// </summary>
        private void getAdData()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // No separator is inserted between the base URL and the file name, so the base
                    // value must supply it.
                    byte[] bytes = client.DownloadData(Util.SNEAdDataUrl + AD_IMAGE_FILE);
                    File.WriteAllBytes(this.AdImagePath, bytes);
                }
            }
            catch (Exception e)
            {
                Util.log.WriteLog("AdvertisementForm.getAdData: " + e.ToString());
            }
        }

        private Image loadAdImage()
        {
            try
            {
                if (File.Exists(this.AdImagePath))
                {
                    // Loading from bytes in memory rather than from the path keeps GDI+ from
                    // holding the file open, so a later download can overwrite it.
                    return new Bitmap(new MemoryStream(File.ReadAllBytes(this.AdImagePath)));
                }
            }
            catch (Exception e)
            {
                Util.log.WriteLog("AdvertisementForm.loadAdImage: " + e.ToString());
            }
            return null;
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the tick fire only once.
            this.timerClose.Enabled = false;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picAd = new PictureBox();
            this.lblTitle = new Label();
            this.timerClose = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picAd)).BeginInit();
            this.SuspendLayout();
            // picAd
            this.picAd.Location = new Point(0, 0);
            this.picAd.Name = "picAd";
            this.picAd.Size = new Size(300, 130);
            this.picAd.SizeMode = PictureBoxSizeMode.Zoom;
            this.picAd.TabStop = false;
            // lblTitle
            this.lblTitle.Location = new Point(0, 130);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(300, 20);
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            // timerClose
            this.timerClose.Tick += new EventHandler(this.timerClose_Tick);
            // AdvertisementForm
            this.ClientSize = new Size(300, 150);
            this.Controls.Add(this.picAd);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "AdvertisementForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = Util.TITLE;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picAd)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
