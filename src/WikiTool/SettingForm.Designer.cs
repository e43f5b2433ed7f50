using System.Windows.Forms;

namespace WikiTool
{
    partial class SettingForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private DataGridView settingDetails;
		private Label label1;
		private TextBox saveFilePath;
        private Button selectSaveFilePath;
        private Label label2;        
        private System.Windows.Forms.Button saveWiki;
        private System.Windows.Forms.Button close;
        private System.Windows.Forms.Button saveSettings;
        private System.Windows.Forms.ContextMenuStrip detailContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem openWikiSite;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem deleteItem;
        private System.Windows.Forms.ToolStripMenuItem pasteItems;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem detailSettings;
        private System.Windows.Forms.ToolStripMenuItem copyItems;
        private System.Windows.Forms.Button addURL;
        private System.Windows.Forms.Button deleteURL;
        private System.Windows.Forms.DataGridViewCheckBoxColumn availableColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn urlColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn titleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn startColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn endColumn;
        private Button load;

        /// <summary>
        /// 使用中のすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingForm));
            this.settingDetails = new System.Windows.Forms.DataGridView();
            this.availableColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.urlColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.titleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.startColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.endColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openWikiSite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteItems = new System.Windows.Forms.ToolStripMenuItem();
            this.copyItems = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.detailSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.selectSaveFilePath = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.saveWiki = new System.Windows.Forms.Button();
            this.close = new System.Windows.Forms.Button();
            this.saveSettings = new System.Windows.Forms.Button();
            this.saveFilePath = new System.Windows.Forms.TextBox();
            this.addURL = new System.Windows.Forms.Button();
            this.deleteURL = new System.Windows.Forms.Button();
            this.load = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.settingDetails)).BeginInit();
            this.detailContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // settingDetails
            // 
            this.settingDetails.AllowUserToOrderColumns = true;
            this.settingDetails.AllowUserToResizeRows = false;
            this.settingDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.settingDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.settingDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.availableColumn,
            this.urlColumn,
            this.titleColumn,
            this.startColumn,
            this.endColumn});
            this.settingDetails.ContextMenuStrip = this.detailContextMenuStrip;
            this.settingDetails.Location = new System.Drawing.Point(12, 68);
            this.settingDetails.Name = "settingDetails";
            this.settingDetails.RowHeadersVisible = false;
            this.settingDetails.RowTemplate.Height = 21;
            this.settingDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.settingDetails.Size = new System.Drawing.Size(644, 132);
            this.settingDetails.TabIndex = 4;
            this.settingDetails.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.settingDetails_CellEndEdit);
            this.settingDetails.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.settingDetails_DefaultValuesNeeded);
            // 
            // availableColumn
            // 
            this.availableColumn.FillWeight = 24F;
            this.availableColumn.HeaderText = "";
            this.availableColumn.Name = "availableColumn";
            this.availableColumn.Width = 24;
            // 
            // urlColumn
            // 
            dataGridViewCellStyle1.NullValue = "http://";
            this.urlColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.urlColumn.FillWeight = 275F;
            this.urlColumn.HeaderText = "URL";
            this.urlColumn.Name = "urlColumn";
            this.urlColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.urlColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.urlColumn.Width = 275;
            // 
            // titleColumn
            // 
            this.titleColumn.FillWeight = 175F;
            this.titleColumn.HeaderText = "タイトル";
            this.titleColumn.Name = "titleColumn";
            this.titleColumn.ReadOnly = true;
            this.titleColumn.Width = 175;
            // 
            // startColumn
            // 
            dataGridViewCellStyle2.NullValue = "1";
            this.startColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.startColumn.FillWeight = 76F;
            this.startColumn.HeaderText = "開始値";
            this.startColumn.Name = "startColumn";
            this.startColumn.Width = 76;
            // 
            // endColumn
            // 
            dataGridViewCellStyle3.NullValue = "-1";
            this.endColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.endColumn.FillWeight = 76F;
            this.endColumn.HeaderText = "終了値";
            this.endColumn.Name = "endColumn";
            this.endColumn.Width = 76;
            // 
            // detailContextMenuStrip
            // 
            this.detailContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openWikiSite,
            this.toolStripSeparator1,
            this.deleteItem,
            this.pasteItems,
            this.copyItems,
            this.toolStripSeparator2,
            this.detailSettings});
            this.detailContextMenuStrip.Name = "detailContextMenuStrip";
            this.detailContextMenuStrip.Size = new System.Drawing.Size(182, 126);
            this.detailContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.detailContextMenuStrip_Opening);
            // 
            // openWikiSite
            // 
            this.openWikiSite.Name = "openWikiSite";
            this.openWikiSite.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.openWikiSite.Size = new System.Drawing.Size(181, 22);
            this.openWikiSite.Text = "wikiを開く(&W)...";
            this.openWikiSite.Click += new System.EventHandler(this.openWikiSite_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
            // 
            // deleteItem
            // 
            this.deleteItem.Name = "deleteItem";
            this.deleteItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.deleteItem.Size = new System.Drawing.Size(181, 22);
            this.deleteItem.Text = "項目を削除(&D)";
            this.deleteItem.Click += new System.EventHandler(this.deleteItem_Click);
            // 
            // pasteItems
            // 
            this.pasteItems.Name = "pasteItems";
            this.pasteItems.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.pasteItems.Size = new System.Drawing.Size(181, 22);
            this.pasteItems.Text = "貼り付け(&P)";
            this.pasteItems.Click += new System.EventHandler(this.pasteItems_Click);
            // 
            // copyItems
            // 
            this.copyItems.Name = "copyItems";
            this.copyItems.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.copyItems.Size = new System.Drawing.Size(181, 22);
            this.copyItems.Text = "コピー(&C)";
            this.copyItems.Click += new System.EventHandler(this.copyItems_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(178, 6);
            // 
            // detailSettings
            // 
            this.detailSettings.Name = "detailSettings";
            this.detailSettings.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.detailSettings.Size = new System.Drawing.Size(181, 22);
            this.detailSettings.Text = "詳細設定(&S)...";
            this.detailSettings.Click += new System.EventHandler(this.detailSettings_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "保存場所:";
            // 
            // selectSaveFilePath
            // 
            this.selectSaveFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectSaveFilePath.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.selectSaveFilePath.Location = new System.Drawing.Point(633, 10);
            this.selectSaveFilePath.Name = "selectSaveFilePath";
            this.selectSaveFilePath.Size = new System.Drawing.Size(23, 23);
            this.selectSaveFilePath.TabIndex = 2;
            this.selectSaveFilePath.Text = "...";
            this.selectSaveFilePath.UseVisualStyleBackColor = true;
            this.selectSaveFilePath.Click += new System.EventHandler(this.selectSaveFilePath_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "取得対象wiki:";
            // 
            // saveWiki
            // 
            this.saveWiki.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveWiki.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.saveWiki.Location = new System.Drawing.Point(83, 206);
            this.saveWiki.Name = "saveWiki";
            this.saveWiki.Size = new System.Drawing.Size(86, 23);
            this.saveWiki.TabIndex = 9;
            this.saveWiki.Text = "Wiki保存(&D)";
            this.saveWiki.UseVisualStyleBackColor = true;
            this.saveWiki.Click += new System.EventHandler(this.saveWiki_Click);
            // 
            // close
            // 
            this.close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.close.Location = new System.Drawing.Point(389, 206);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(86, 23);
            this.close.TabIndex = 10;
            this.close.Text = "閉じる(&L)";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new System.EventHandler(this.close_Click);
            // 
            // saveSettings
            // 
            this.saveSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveSettings.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.saveSettings.Location = new System.Drawing.Point(481, 206);
            this.saveSettings.Name = "saveSettings";
            this.saveSettings.Size = new System.Drawing.Size(86, 23);
            this.saveSettings.TabIndex = 11;
            this.saveSettings.Text = "設定保存(&S)";
            this.saveSettings.UseVisualStyleBackColor = true;
            this.saveSettings.Click += new System.EventHandler(this.saveSettings_Click);
            // 
            // saveFilePath
            // 
            this.saveFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.saveFilePath.Location = new System.Drawing.Point(83, 12);
            this.saveFilePath.Name = "saveFilePath";
            this.saveFilePath.Size = new System.Drawing.Size(544, 19);
            this.saveFilePath.TabIndex = 1;
            // 
            // addURL
            // 
            this.addURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addURL.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.addURL.Location = new System.Drawing.Point(604, 39);
            this.addURL.Name = "addURL";
            this.addURL.Size = new System.Drawing.Size(23, 23);
            this.addURL.TabIndex = 5;
            this.addURL.Text = "＋";
            this.addURL.UseVisualStyleBackColor = true;
            this.addURL.Click += new System.EventHandler(this.addURL_Click);
            // 
            // deleteURL
            // 
            this.deleteURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteURL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.deleteURL.Location = new System.Drawing.Point(633, 39);
            this.deleteURL.Name = "deleteURL";
            this.deleteURL.Size = new System.Drawing.Size(23, 23);
            this.deleteURL.TabIndex = 6;
            this.deleteURL.Text = "-";
            this.deleteURL.UseVisualStyleBackColor = true;
            this.deleteURL.Click += new System.EventHandler(this.deleteURL_Click);
            // 
            // load
            // 
            this.load.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.load.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.load.Location = new System.Drawing.Point(570, 206);
            this.load.Name = "load";
            this.load.Size = new System.Drawing.Size(86, 23);
            this.load.TabIndex = 12;
            this.load.Text = "設定読込(&O)";
            this.load.UseVisualStyleBackColor = true;
            this.load.Click += new System.EventHandler(this.load_Click);
            // 
            // SettingForm
            // 
            this.AcceptButton = this.saveWiki;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 241);
            this.Controls.Add(this.load);
            this.Controls.Add(this.deleteURL);
            this.Controls.Add(this.saveSettings);
            this.Controls.Add(this.addURL);
            this.Controls.Add(this.saveWiki);
            this.Controls.Add(this.saveFilePath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.selectSaveFilePath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.close);
            this.Controls.Add(this.settingDetails);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingForm";
            this.Text = "@wiki ダウンローダー - ダウンロード設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.settingDetails)).EndInit();
            this.detailContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
