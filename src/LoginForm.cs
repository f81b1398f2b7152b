/*
 * Startup window that fills the key box from Util.loadLicense and checks the typed key against
 * Util.LICENSE. On a match it saves the key, sets Util.MODE, loads settings, and creates the
 * version, settings and main windows before hiding itself. When no setting was loaded, it opens
 * the settings dialog. With Util.AUTO set, a one-shot timer presses the login button after
 * Util.AUTO_TIME seconds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// ライセンスキーでログインする
    /// </summary>
    class LoginForm : Form
    {
        // 引数 debug で起動された
        private bool blnDebugMode;

        private System.ComponentModel.IContainer components = null;
        private Label lblLicense;
        private TextBox txtLicense;
        private Button btnLogin;
        private Label lblMessage;
        private Timer timerAutoLogin;

        public LoginForm(bool blnDebugMode)
        {
            this.InitializeComponent();
            this.blnDebugMode = blnDebugMode;
            this.Text = Util.TITLE;

            Util.loadLicense();
            this.txtLicense.Text = Util.u_license;

            // 自動ログイン
            if (Util.AUTO)
            {
                this.timerAutoLogin.Interval = Util.AUTO_TIME * 1000;
                this.timerAutoLogin.Enabled = true;
            }
        }

        private void timerAutoLogin_Tick(object sender, EventArgs e)
        {
            this.timerAutoLogin.Enabled = false;
            // PerformClick runs the same click handler, so automatic login goes through the same
            // key check.
            this.btnLogin.PerformClick();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // The comparison is exact and case-sensitive; on a mismatch the form stays open
                // and shows the message.
                if (this.txtLicense.Text != Util.LICENSE)
                {
                    this.lblMessage.Text = "ライセンスキーが正しくありません。";
                    Util.log.WriteLog("情報: ライセンスキーが正しくないのでログインしませんでした。");
                    return;
                }

                Util.u_license = this.txtLicense.Text;
                Util.saveLicense();
                // Only TRIAL or DEBUG is set here, chosen by the command-line flag.
                Util.MODE = this.blnDebugMode ? Mode.DEBUG : Mode.TRIAL;

                bool blnSettingLoaded = Util.loadSetting();

                Util.versionForm = new VersionForm();
                Util.noticeForm = new NoticeForm();
                new Form1();

                // The form is hidden rather than closed because it was passed to Application.Run,
                // and closing it would end the application.
                this.Hide();

                // 設定がなければ観測地点を選んでもらう
                if (!blnSettingLoaded)
                {
                    Util.noticeForm.Visible = true;
                    Util.form1.unSetMenu();
                }
            }
            catch (Exception ex)
            {
                Util.log.WriteLog("LoginForm.btnLogin_Click: " + ex.ToString());
            }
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
            this.lblLicense = new Label();
            this.txtLicense = new TextBox();
            this.btnLogin = new Button();
            this.lblMessage = new Label();
            this.timerAutoLogin = new Timer(this.components);
            this.SuspendLayout();
            // lblLicense
            this.lblLicense.AutoSize = true;
            this.lblLicense.Location = new Point(12, 15);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Text = "ライセンスキー";
            // txtLicense
            this.txtLicense.Location = new Point(100, 12);
            this.txtLicense.Name = "txtLicense";
            this.txtLicense.Size = new Size(180, 19);
            this.txtLicense.TabIndex = 0;
            // btnLogin
            this.btnLogin.Location = new Point(205, 40);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(75, 23);
            this.btnLogin.TabIndex = 1;
            this.btnLogin.Text = "ログイン";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // lblMessage
            this.lblMessage.ForeColor = Color.Red;
            this.lblMessage.Location = new Point(12, 70);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(268, 18);
            // timerAutoLogin
            this.timerAutoLogin.Tick += new EventHandler(this.timerAutoLogin_Tick);
            // LoginForm
            this.AcceptButton = this.btnLogin;
            this.ClientSize = new Size(292, 96);
            this.Controls.Add(this.lblLicense);
            this.Controls.Add(this.txtLicense);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LoginForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
