/*
 * Settings dialog that edits the shared Util.setting object. Each time it becomes visible, it
 * reloads the prefecture list from the Util.areas XML and copies every setting into the controls.
 * Picking a prefecture refills the city list from that prefecture's city elements. OK writes the
 * controls back, including the chosen city's code, latitude, longitude and amp attributes, saves,
 * and reconnects the main form when the place changed. OK, Cancel and the close box all just hide
 * the form, so one instance is reused.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// 設定画面（Util.setting を表示・編集する）
    /// </summary>
    class NoticeForm : Form
    {
        private Label lblPlace;
        private ComboBox cmbPref;
        private ComboBox cmbCity;
        private Label lblMagnitude;
        private ComboBox cmbMagnitude;
        private Label lblIntensity;
        private ComboBox cmbIntensity;
        private RadioButton rdoAccuracy1;
        private RadioButton rdoAccuracy2;
        private Label lblVolume;
        private NumericUpDown numVolume;
        private Label lblChimeSecond;
        private NumericUpDown numChimeSecond;
        private CheckBox chkTab;
        public CheckBox trainingCk;
        private RadioButton rdoTrainingNow;
        private RadioButton rdoTrainingSchejule;
        private DateTimePicker dtpSchejuleDate;
        private Label lblTrainingSecond;
        private NumericUpDown numTrainingSecond;
        private Label lblTrainingIntensity;
        private ComboBox cmbTrainingIntensity;
        private Button btnOK;
        private Button btnCancel;

        public NoticeForm()
        {
            this.InitializeComponent();
            this.cmbMagnitude.Items.AddRange(Util.MAGNITUDE);
            this.cmbIntensity.Items.AddRange(Util.INTENSITY);
            this.cmbTrainingIntensity.Items.AddRange(Util.INTENSITY);
        }

        /// <summary>
        /// 表示のたびに現在の設定を反映する
        /// </summary>
        private void NoticeForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Hiding also raises this event, including from closeForm, so the controls are
                // reloaded only when the form becomes visible.
                if (!this.Visible)
                {
                    return;
                }

                this.cmbPref.Items.Clear();
                if (Util.areas != null)
                {
                    this.cmbPref.Items.AddRange(Util.areas.Elements("pref").Select(p => (string)p.Attribute("name")).ToArray());
                }
                // Selecting the prefecture raises SelectedIndexChanged, which refills the city
                // list, so the city must be selected after it.
                this.cmbPref.SelectedItem = Util.setting.pref;
                this.cmbCity.SelectedItem = Util.setting.city;

                // Items match as text, so the stored number is formatted with one decimal: a
                // magnitude of 5 looks for the item "5.0".
                this.cmbMagnitude.SelectedItem = Util.setting.magnitude.ToString("f1");
                // Intensity is stored as a number and shown through Util.getScale; OK converts it
                // back with Util.ScaleToIntensity.
                this.cmbIntensity.SelectedItem = Util.getScale(Util.setting.intensity);
                // Only level 1 checks the first button; any other stored level, such as 0 or 3,
                // shows level 2, and OK saves only 1 or 2.
                this.rdoAccuracy1.Checked = (Util.setting.usedDataAccuracyLevel == 1);
                this.rdoAccuracy2.Checked = !this.rdoAccuracy1.Checked;
                // NumericUpDown throws when Value is outside Minimum..Maximum, so stored values
                // are clamped first: 150 becomes 100 and -5 becomes 0.
                this.numVolume.Value = Math.Max(0, Math.Min(100, Util.setting.volumeLevel));
                this.numChimeSecond.Value = Math.Max(0, Math.Min(this.numChimeSecond.Maximum, Util.setting.chimeContinueSecond));
                this.chkTab.Checked = Util.setting.sendTabKeycode;

                this.trainingCk.Checked = Util.setting.trainingCk;
                this.rdoTrainingSchejule.Checked = Util.setting.trainingSchejule;
                this.rdoTrainingNow.Checked = !this.rdoTrainingSchejule.Checked;
                // DateTimePicker also rejects dates below its minimum, which an unset DateTime
                // would be, so the current time is shown instead.
                this.dtpSchejuleDate.Value = (Util.setting.schejuleDate < DateTimePicker.MinimumDateTime) ? DateTime.Now : Util.setting.schejuleDate;
                this.numTrainingSecond.Value = Math.Max(0, Math.Min(this.numTrainingSecond.Maximum, Util.setting.trainingSecond));
                this.cmbTrainingIntensity.SelectedItem = Util.getScale(Util.setting.trainingIntensity);
            }
            catch (Exception ex)
            {
                Util.log.WriteLog("NoticeForm_VisibleChanged: " + ex.ToString());
            }
        }

        private XElement getSelectedPref()
        {
            // Looks the prefecture up by its name attribute; returns null when nothing is selected
            // or no name matches.
            return Util.areas.Elements("pref").FirstOrDefault(p => (string)p.Attribute("name") == (string)this.cmbPref.SelectedItem);
        }

        private void cmbPref_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cmbCity.Items.Clear();
            XElement pref = this.getSelectedPref();
            if (pref != null)
            {
                this.cmbCity.Items.AddRange(pref.Elements("city").Select(c => (string)c.Attribute("name")).ToArray());
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                bool blnPlaceChanged = false;
                XElement pref = this.getSelectedPref();
                // The city is searched only inside the chosen prefecture; without a city choice
                // the whole place block is skipped and the old place is kept.
                XElement city = (pref == null) ? null : pref.Elements("city").FirstOrDefault(c => (string)c.Attribute("name") == (string)this.cmbCity.SelectedItem);
                if (city != null)
                {
                    // The comparison happens before the overwrite, so the flag records whether the
                    // prefecture or city actually changed.
                    blnPlaceChanged = (Util.setting.pref != (string)pref.Attribute("name") || Util.setting.city != (string)city.Attribute("name"));
                    Util.setting.pref = (string)pref.Attribute("name");
                    Util.setting.city = (string)city.Attribute("name");
                    Util.setting.areaCode = (string)city.Attribute("code");
                    // Invariant culture parses "139.5" with a period whatever the user's locale. A
                    // missing or malformed attribute throws here, after pref, city and areaCode
                    // are already set, and the catch then skips the save.
                    Util.setting.lat = double.Parse((string)city.Attribute("lat"), CultureInfo.InvariantCulture);
                    Util.setting.lon = double.Parse((string)city.Attribute("lon"), CultureInfo.InvariantCulture);
                    Util.setting.amp = double.Parse((string)city.Attribute("amp"), CultureInfo.InvariantCulture);
                }

                if (this.cmbMagnitude.SelectedItem != null)
                {
                    Util.setting.magnitude = double.Parse((string)this.cmbMagnitude.SelectedItem, CultureInfo.InvariantCulture);
                }
                if (this.cmbIntensity.SelectedItem != null)
                {
                    Util.setting.intensity = Util.ScaleToIntensity((string)this.cmbIntensity.SelectedItem);
                }
                Util.setting.usedDataAccuracyLevel = this.rdoAccuracy1.Checked ? 1 : 2;
                Util.setting.volumeLevel = (int)this.numVolume.Value;
                Util.setting.chimeContinueSecond = (int)this.numChimeSecond.Value;
                Util.setting.sendTabKeycode = this.chkTab.Checked;

                Util.setting.trainingCk = this.trainingCk.Checked;
                Util.setting.trainingNow = this.rdoTrainingNow.Checked;
                Util.setting.trainingSchejule = this.rdoTrainingSchejule.Checked;
                // The now option stores the moment of saving instead of the picker's value.
                Util.setting.schejuleDate = this.rdoTrainingNow.Checked ? DateTime.Now : this.dtpSchejuleDate.Value;
                Util.setting.trainingSecond = (int)this.numTrainingSecond.Value;
                if (this.cmbTrainingIntensity.SelectedItem != null)
                {
                    Util.setting.trainingIntensity = Util.ScaleToIntensity((string)this.cmbTrainingIntensity.SelectedItem);
                }

                Util.saveSetting();

                // 予報区はサーバー接続時に登録するので、観測地点が変わったら接続し直す
                if (blnPlaceChanged)
                {
                    Util.form1.mapReset();
                    Util.form1.reconnectToServer();
                }
            }
            catch (Exception ex)
            {
                Util.log.WriteLog("NoticeForm.btnOK_Click: " + ex.ToString());
            }
            // This runs after the catch too, so a failed save still hides the dialog.
            this.closeForm();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.closeForm();
        }

        private void NoticeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into hiding; other reasons, such as application
            // exit or Windows shutdown, still close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.closeForm();
            }
        }

        private void closeForm()
        {
            this.Visible = false;
            // Counterpart to the unSetMenu call made when login opens this dialog for a missing
            // setting.
            Util.form1.setMenu();
        }

        private void InitializeComponent()
        {
            this.lblPlace = new Label();
            this.cmbPref = new ComboBox();
            this.cmbCity = new ComboBox();
            this.lblMagnitude = new Label();
            this.cmbMagnitude = new ComboBox();
            this.lblIntensity = new Label();
            this.cmbIntensity = new ComboBox();
            this.rdoAccuracy1 = new RadioButton();
            this.rdoAccuracy2 = new RadioButton();
            this.lblVolume = new Label();
            this.numVolume = new NumericUpDown();
            this.lblChimeSecond = new Label();
            this.numChimeSecond = new NumericUpDown();
            this.chkTab = new CheckBox();
            this.trainingCk = new CheckBox();
            this.rdoTrainingNow = new RadioButton();
            this.rdoTrainingSchejule = new RadioButton();
            this.dtpSchejuleDate = new DateTimePicker();
            this.lblTrainingSecond = new Label();
            this.numTrainingSecond = new NumericUpDown();
            this.lblTrainingIntensity = new Label();
            this.cmbTrainingIntensity = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            GroupBox grpAccuracy = new GroupBox();
            GroupBox grpTraining = new GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChimeSecond)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTrainingSecond)).BeginInit();
            this.SuspendLayout();
            // 観測地点
            this.lblPlace.Location = new Point(12, 15);
            this.lblPlace.Size = new Size(110, 18);
            this.lblPlace.Text = "観測地点";
            this.cmbPref.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPref.Location = new Point(130, 12);
            this.cmbPref.Name = "cmbPref";
            this.cmbPref.Size = new Size(110, 20);
            this.cmbPref.SelectedIndexChanged += new EventHandler(this.cmbPref_SelectedIndexChanged);
            this.cmbCity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCity.Location = new Point(246, 12);
            this.cmbCity.Name = "cmbCity";
            this.cmbCity.Size = new Size(130, 20);
            // マグニチュード・震度
            this.lblMagnitude.Location = new Point(12, 43);
            this.lblMagnitude.Size = new Size(110, 18);
            this.lblMagnitude.Text = "マグニチュード";
            this.cmbMagnitude.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMagnitude.Location = new Point(130, 40);
            this.cmbMagnitude.Name = "cmbMagnitude";
            this.cmbMagnitude.Size = new Size(70, 20);
            this.lblIntensity.Location = new Point(210, 43);
            this.lblIntensity.Size = new Size(60, 18);
            this.lblIntensity.Text = "震度";
            this.cmbIntensity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIntensity.Location = new Point(276, 40);
            this.cmbIntensity.Name = "cmbIntensity";
            this.cmbIntensity.Size = new Size(70, 20);
            // データの確からしさ
            grpAccuracy.Location = new Point(12, 68);
            grpAccuracy.Size = new Size(364, 44);
            grpAccuracy.Text = "データの確からしさ";
            this.rdoAccuracy1.Location = new Point(10, 18);
            this.rdoAccuracy1.Name = "rdoAccuracy1";
            this.rdoAccuracy1.Size = new Size(160, 20);
            this.rdoAccuracy1.Text = "テリトリー法１点";
            this.rdoAccuracy2.Location = new Point(180, 18);
            this.rdoAccuracy2.Name = "rdoAccuracy2";
            this.rdoAccuracy2.Size = new Size(160, 20);
            this.rdoAccuracy2.Text = "テリトリー法２点";
            grpAccuracy.Controls.Add(this.rdoAccuracy1);
            grpAccuracy.Controls.Add(this.rdoAccuracy2);
            // 警報
            this.lblVolume.Location = new Point(12, 123);
            this.lblVolume.Size = new Size(110, 18);
            this.lblVolume.Text = "警報音量";
            this.numVolume.Location = new Point(130, 120);
            this.numVolume.Maximum = 100;
            this.numVolume.Name = "numVolume";
            this.numVolume.Size = new Size(70, 19);
            this.lblChimeSecond.Location = new Point(210, 123);
            this.lblChimeSecond.Size = new Size(90, 18);
            this.lblChimeSecond.Text = "到達後(秒)";
            this.numChimeSecond.Location = new Point(306, 120);
            this.numChimeSecond.Maximum = 600;
            this.numChimeSecond.Name = "numChimeSecond";
            this.numChimeSecond.Size = new Size(70, 19);
            this.chkTab.Location = new Point(12, 148);
            this.chkTab.Name = "chkTab";
            this.chkTab.Size = new Size(300, 20);
            this.chkTab.Text = "TAB キーを送る";
            // 訓練
            grpTraining.Location = new Point(12, 176);
            grpTraining.Size = new Size(364, 100);
            grpTraining.Text = "訓練";
            this.trainingCk.Location = new Point(10, 18);
            this.trainingCk.Name = "trainingCk";
            this.trainingCk.Size = new Size(100, 20);
            this.trainingCk.Text = "訓練する";
            this.rdoTrainingNow.Location = new Point(120, 18);
            this.rdoTrainingNow.Name = "rdoTrainingNow";
            this.rdoTrainingNow.Size = new Size(60, 20);
            this.rdoTrainingNow.Text = "今";
            this.rdoTrainingSchejule.Location = new Point(10, 44);
            this.rdoTrainingSchejule.Name = "rdoTrainingSchejule";
            this.rdoTrainingSchejule.Size = new Size(100, 20);
            this.rdoTrainingSchejule.Text = "日時指定";
            this.dtpSchejuleDate.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dtpSchejuleDate.Format = DateTimePickerFormat.Custom;
            this.dtpSchejuleDate.Location = new Point(120, 44);
            this.dtpSchejuleDate.Name = "dtpSchejuleDate";
            this.dtpSchejuleDate.Size = new Size(150, 19);
            this.lblTrainingSecond.Location = new Point(10, 73);
            this.lblTrainingSecond.Size = new Size(60, 18);
            this.lblTrainingSecond.Text = "猶予(秒)";
            this.numTrainingSecond.Location = new Point(76, 70);
            this.numTrainingSecond.Maximum = 600;
            this.numTrainingSecond.Name = "numTrainingSecond";
            this.numTrainingSecond.Size = new Size(60, 19);
            this.lblTrainingIntensity.Location = new Point(150, 73);
            this.lblTrainingIntensity.Size = new Size(40, 18);
            this.lblTrainingIntensity.Text = "震度";
            this.cmbTrainingIntensity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTrainingIntensity.Location = new Point(196, 70);
            this.cmbTrainingIntensity.Name = "cmbTrainingIntensity";
            this.cmbTrainingIntensity.Size = new Size(70, 20);
            grpTraining.Controls.Add(this.trainingCk);
            grpTraining.Controls.Add(this.rdoTrainingNow);
            grpTraining.Controls.Add(this.rdoTrainingSchejule);
            grpTraining.Controls.Add(this.dtpSchejuleDate);
            grpTraining.Controls.Add(this.lblTrainingSecond);
            grpTraining.Controls.Add(this.numTrainingSecond);
            grpTraining.Controls.Add(this.lblTrainingIntensity);
            grpTraining.Controls.Add(this.cmbTrainingIntensity);
            // btnOK
            this.btnOK.Location = new Point(220, 286);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Location = new Point(301, 286);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // NoticeForm
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(388, 321);
            this.Controls.Add(this.lblPlace);
            this.Controls.Add(this.cmbPref);
            this.Controls.Add(this.cmbCity);
            this.Controls.Add(this.lblMagnitude);
            this.Controls.Add(this.cmbMagnitude);
            this.Controls.Add(this.lblIntensity);
            this.Controls.Add(this.cmbIntensity);
            this.Controls.Add(grpAccuracy);
            this.Controls.Add(this.lblVolume);
            this.Controls.Add(this.numVolume);
            this.Controls.Add(this.lblChimeSecond);
            this.Controls.Add(this.numChimeSecond);
            this.Controls.Add(this.chkTab);
            this.Controls.Add(grpTraining);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NoticeForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "設定";
            this.FormClosing += new FormClosingEventHandler(this.NoticeForm_FormClosing);
            this.VisibleChanged += new EventHandler(this.NoticeForm_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.numVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChimeSecond)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTrainingSecond)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
