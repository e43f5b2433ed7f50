/*
 * Edits one DownloadConfig.URLConfig in a modal dialog. The constructor builds the controls and
 * copies the config into them. The caller reads the edits back with GetConfig, passing the config
 * by ref. The OK and close buttons set DialogResult to OK or Cancel, so the caller can pick
 * whether to apply. The detail fields start read-only and unlock only while editLock is unchecked.
 */
namespace WikiTool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class URLDetailForm : Form
    {
        private IContainer components;
        private Button cancel;
        private CheckBox enableCheckBox;
        private TextBox encoding;
        private TextBox editURL;
        private NumericUpDown endValue;
        private TextBox extension;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private CheckBox editLock;
        private Button ok;
        private NumericUpDown startValue;
        private TextBox targetTitle;
        private TextBox targetURL;
        private TextBox textAreaID;

        public URLDetailForm(DownloadConfig.URLConfig urlConfig)
        {
            // SetConfig writes into the controls, so it must run after they are created here.
            this.InitializeComponent();
            this.SetConfig(urlConfig);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each of the four detail text boxes follows the lock. editLock starts checked, so they
        /// open read-only.
        /// </summary>
        private void editLock_CheckedChanged(object sender, EventArgs e)
        {
            this.editURL.ReadOnly = this.editLock.Checked;
            this.textAreaID.ReadOnly = this.editLock.Checked;
            this.extension.ReadOnly = this.editLock.Checked;
            this.encoding.ReadOnly = this.editLock.Checked;
        }

        /// <summary>
        /// Values are copied without checks, and the URL text goes through SetURL rather than a
        /// plain assignment.
        /// </summary>
        public void GetConfig(ref DownloadConfig.URLConfig urlConfig)
        {
            urlConfig.Enable = this.enableCheckBox.Checked;
            urlConfig.SetURL(this.targetURL.Text);
            urlConfig.Title = this.targetTitle.Text;
            // The spin boxes allow 0 to 10000 for the start and -1 to 10000 for the end, with the
            // end defaulting to -1.
            urlConfig.Start = (int) this.startValue.Value;
            urlConfig.End = (int) this.endValue.Value;
            urlConfig.editX = this.editURL.Text;
            urlConfig.textAreaID = this.textAreaID.Text;
            urlConfig.extension = this.extension.Text;
            urlConfig.encoding = this.encoding.Text;
        }

        private void InitializeComponent()
        {
            this.targetURL = new TextBox();
            this.targetTitle = new TextBox();
            this.startValue = new NumericUpDown();
            this.enableCheckBox = new CheckBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.endValue = new NumericUpDown();
            this.label5 = new Label();
            this.editURL = new TextBox();
            this.textAreaID = new TextBox();
            this.label6 = new Label();
            this.extension = new TextBox();
            this.label7 = new Label();
            this.encoding = new TextBox();
            this.label8 = new Label();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.label9 = new Label();
            this.editLock = new CheckBox();
            this.ok = new Button();
            this.cancel = new Button();
            this.startValue.BeginInit();
            this.endValue.BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.targetURL.Location = new System.Drawing.Point(86, 40);
            this.targetURL.Name = "targetURL";
            this.targetURL.Size = new Size(195, 19);
            this.targetURL.TabIndex = 2;
            this.targetTitle.Location = new System.Drawing.Point(86, 65);
            this.targetTitle.Name = "targetTitle";
            this.targetTitle.Size = new Size(195, 19);
            this.targetTitle.TabIndex = 4;
            this.startValue.Location = new System.Drawing.Point(86, 90);
            this.startValue.Maximum = 10000;
            this.startValue.Name = "startValue";
            this.startValue.Size = new Size(62, 19);
            this.startValue.TabIndex = 6;
            this.enableCheckBox.AutoSize = true;
            this.enableCheckBox.Location = new System.Drawing.Point(15, 18);
            this.enableCheckBox.Name = "enableCheckBox";
            this.enableCheckBox.Size = new Size(72, 16);
            this.enableCheckBox.TabIndex = 0;
            this.enableCheckBox.Text = "設定有効";
            this.enableCheckBox.UseVisualStyleBackColor = true;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 43);
            this.label1.Name = "label1";
            this.label1.Size = new Size(29, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "URL:";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 68);
            this.label2.Name = "label2";
            this.label2.Size = new Size(42, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "タイトル:";
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 92);
            this.label3.Name = "label3";
            this.label3.Size = new Size(43, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "開始値:";
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(154, 92);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "終了値:";
            this.endValue.Location = new System.Drawing.Point(203, 90);
            this.endValue.Maximum = 10000;
            this.endValue.Minimum = -1;
            this.endValue.Name = "endValue";
            this.endValue.Size = new Size(62, 19);
            this.endValue.TabIndex = 8;
            this.endValue.Value = -1;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 55);
            this.label5.Name = "label5";
            this.label5.Size = new Size(53, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "編集URL:";
            this.editURL.Location = new System.Drawing.Point(86, 52);
            this.editURL.Name = "editURL";
            this.editURL.ReadOnly = true;
            this.editURL.Size = new Size(195, 19);
            this.editURL.TabIndex = 3;
            this.textAreaID.Location = new System.Drawing.Point(86, 77);
            this.textAreaID.Name = "textAreaID";
            this.textAreaID.ReadOnly = true;
            this.textAreaID.Size = new Size(195, 19);
            this.textAreaID.TabIndex = 5;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 80);
            this.label6.Name = "label6";
            this.label6.Size = new Size(67, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "編集エリアID:";
            this.extension.Location = new System.Drawing.Point(88, 102);
            this.extension.Name = "extension";
            this.extension.ReadOnly = true;
            this.extension.Size = new Size(193, 19);
            this.extension.TabIndex = 7;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 105);
            this.label7.Name = "label7";
            this.label7.Size = new Size(43, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "拡張子:";
            this.encoding.Location = new System.Drawing.Point(88, 127);
            this.encoding.Name = "encoding";
            this.encoding.ReadOnly = true;
            this.encoding.Size = new Size(193, 19);
            this.encoding.TabIndex = 9;
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 130);
            this.label8.Name = "label8";
            this.label8.Size = new Size(58, 12);
            this.label8.TabIndex = 8;
            this.label8.Text = "文字コード:";
            this.groupBox1.Controls.Add(this.enableCheckBox);
            this.groupBox1.Controls.Add(this.targetURL);
            this.groupBox1.Controls.Add(this.targetTitle);
            this.groupBox1.Controls.Add(this.startValue);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.endValue);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(294, 120);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基本設定";
            this.groupBox2.Controls.Add(this.editLock);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.encoding);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.editURL);
            this.groupBox2.Controls.Add(this.extension);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.textAreaID);
            this.groupBox2.Location = new System.Drawing.Point(12, 138);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(294, 155);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "詳細設定";
            this.label9.AutoSize = true;
            this.label9.Font = new Font("MS UI Gothic", 9f, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.label9.ForeColor = Color.Red;
            this.label9.Location = new System.Drawing.Point(12, 15);
            this.label9.Name = "label9";
            this.label9.Size = new Size(157, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "通常は変更の必要ありません";
            this.editLock.AutoSize = true;
            this.editLock.Checked = true;
            this.editLock.CheckState = CheckState.Checked;
            this.editLock.Location = new System.Drawing.Point(15, 30);
            this.editLock.Name = "editLock";
            this.editLock.Size = new Size(238, 16);
            this.editLock.TabIndex = 1;
            this.editLock.Text = "編集する場合はここのチェックを外してください。";
            this.editLock.UseVisualStyleBackColor = true;
            this.editLock.CheckedChanged += new EventHandler(this.editLock_CheckedChanged);
            this.ok.DialogResult = DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(12, 299);
            this.ok.Name = "ok";
            this.ok.Size = new Size(75, 23);
            this.ok.TabIndex = 2;
            this.ok.Text = "OK";
            this.ok.UseVisualStyleBackColor = true;
            this.cancel.DialogResult = DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(231, 299);
            this.cancel.Name = "cancel";
            this.cancel.Size = new Size(75, 23);
            this.cancel.TabIndex = 3;
            this.cancel.Text = "閉じる";
            this.cancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.ok;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.cancel;
            base.ClientSize = new Size(317, 341);
            base.Controls.Add(this.cancel);
            base.Controls.Add(this.ok);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "URLDetailForm";
            base.ShowIcon = false;
            this.Text = "URL設定";
            this.startValue.EndInit();
            this.endValue.EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
        }

        private void SetConfig(DownloadConfig.URLConfig urlConfig)
        {
            // With a null or empty title, a fixed default caption is shown instead.
            if (string.IsNullOrEmpty(urlConfig.Title))
            {
                this.Text = "@wikiダウンローダー - URL設定";
            }
            else
            {
                this.Text = urlConfig.Title + " - URL設定";
            }
            this.enableCheckBox.Checked = urlConfig.Enable;
            this.targetURL.Text = (urlConfig.URL == null) ? "http://" : urlConfig.URL.ToString();
            this.targetTitle.Text = urlConfig.Title;
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its Minimum and
            // Maximum, so a config holding, say, an End of -2 fails here.
            this.startValue.Value = urlConfig.Start;
            this.endValue.Value = urlConfig.End;
            this.editURL.Text = urlConfig.editX;
            this.textAreaID.Text = urlConfig.textAreaID;
            this.extension.Text = urlConfig.extension;
            this.encoding.Text = urlConfig.encoding;
        }
    }
}
