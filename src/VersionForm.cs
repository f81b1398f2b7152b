/*
 * About dialog showing the title, version, company names and site link from Util constants. It is
 * hidden rather than closed, so the same instance can be shown again: OK and the user's close box
 * both set Visible to false and call Util.form1.setMenu, and FormClosing cancels only user closes,
 * letting closes for other reasons through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    class VersionForm : Form
    {
        private Label lblTitle;
        private Label lblCorp;
        private LinkLabel lnkSite;
        private Button btnOK;

        public VersionForm()
        {
            this.InitializeComponent();
            this.lblTitle.Text = Util.TITLE + "  Version " + Util.VERSION;
            this.lblCorp.Text = Util.CORP_NAME + "\n" + Util.CORP_NAME_EN;
            this.lnkSite.Text = Util.ST_LINK;
        }

        private void closeForm()
        {
            this.Visible = false;
            Util.form1.setMenu();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.closeForm();
        }

        private void VersionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.closeForm();
            }
        }

        private void lnkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A failure to open the link is only written to the log, never rethrown to the
                // click handler.
                System.Diagnostics.Process.Start(Util.ST_LINK);
            }
            catch (Exception ex)
            {
                Util.log.WriteLog("VersionForm.lnkSite_LinkClicked: " + ex.ToString());
            }
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblCorp = new Label();
            this.lnkSite = new LinkLabel();
            this.btnOK = new Button();
            this.SuspendLayout();
            // lblTitle
            this.lblTitle.Location = new Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(300, 18);
            // lblCorp
            this.lblCorp.Location = new Point(12, 36);
            this.lblCorp.Name = "lblCorp";
            this.lblCorp.Size = new Size(300, 32);
            // lnkSite
            this.lnkSite.Location = new Point(12, 74);
            this.lnkSite.Name = "lnkSite";
            this.lnkSite.Size = new Size(300, 18);
            this.lnkSite.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSite_LinkClicked);
            // btnOK
            this.btnOK.Location = new Point(237, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // VersionForm
            this.ClientSize = new Size(324, 135);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblCorp);
            this.Controls.Add(this.lnkSite);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "バージョン情報";
            this.FormClosing += new FormClosingEventHandler(this.VersionForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
