/*
 * Shows the progress of a BackgroundWorker that downloads a list of wiki sites and then saves
 * their pages. The constructor fills a disabled checked list from the config, sets the busy flag
 * and starts the worker with that config. DoWork passes the worker and this form to
 * WikiDownloader, whose progress codes ProgressChanged turns into list moves, site details and log
 * lines. The stop controls only clear the flag, and DoWork saves pages only while it is still set.
 * When the worker ends, the form closes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WikiTool
{
	public class DownloadForm : Form
	{
		/// <summary>
		/// Set to true before the worker starts and cleared by either stop control. DoWork checks
		/// it before saving, and IsDownloading exposes it.
		/// </summary>
		private bool downloading;

		/// <summary>
		/// Kept so the Start progress case can read urlList at the list's selected index.
		/// </summary>
		private DownloadConfig downloadConfig;

		private IContainer components;

		private NotifyIcon downloadProcessIcon;

		private ContextMenuStrip downloadMenuStrip;

		private ToolStripMenuItem showProgressMenuItem;

		private ToolStripMenuItem stopDownloadMenuItem;

		private GroupBox wikiSiteGroup;

		private SplitContainer splitContainer;

		private Button hideWindow;

		private Button stopDownloading;

		private TextBox downloadSettings;

		private Label Label1;

		private TextBox wikiURL;

		private TextBox wikiTitle;

		private Label Label3;

		private Label Label2;

		private TextBox downloadProgress;

		private Label Label4;

		private BackgroundWorker downloadWorker;

		private CheckedListBox downloadWikiList;

		private TextBox saveDirectoryPath;

		private Label Label5;

		private Button openSaveDirectory;

		public bool IsDownloading
		{
			get
			{
				return downloading;
			}
		}

		public DownloadForm(DownloadConfig config)
		{
			InitializeComponent();
			// Must run before RunWorkerAsync so the field and the list items exist when the first
			// progress report arrives.
			SetDownloadConfig(config);
			downloading = true;
			downloadWorker.RunWorkerAsync(config);
		}

		private void SetDownloadConfig(DownloadConfig config)
		{
			foreach (DownloadConfig.URLConfig url in config.urlList)
			{
				// Add returns the new item's index, which is used to set the check box from
				// Enable. Items go in urlList order.
				int index = downloadWikiList.Items.Add(url);
				downloadWikiList.SetItemChecked(index, url.Enable);
			}
			saveDirectoryPath.Text = config.SaveDirectory;
			downloadConfig = config;
		}

		private void hideWindow_Click(object sender, EventArgs e)
		{
			Visible = false;
		}

		/// <summary>
		/// Unlike the tray menu's stop item, this also hides the form and the tray icon. The form
		/// stays open, hidden, until the worker completes.
		/// </summary>
		private void stopDownloading_Click(object sender, EventArgs e)
		{
			downloading = false;
			Visible = false;
			downloadProcessIcon.Visible = false;
		}

		/// <summary>
		/// Runs on the worker thread. The local downloadConfig hides the field, but it is the
		/// object passed to RunWorkerAsync.
		/// </summary>
		private void downloadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			DownloadConfig downloadConfig = e.Argument as DownloadConfig;
			WikiDownloader wikiDownloader = new WikiDownloader();
			string tempDirectory = wikiDownloader.Download(downloadConfig, downloadWorker, this);
			// If the download was stopped, the pages in the temporary directory are not copied to
			// the save directory.
			if (IsDownloading)
			{
				wikiDownloader.SaveWikiPages(tempDirectory, downloadConfig.SaveDirectory);
			}
		}

		private void downloadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Progress codes: Disable means a site was cancelled (UserState is its URLConfig), Skip
			// means no title was entered, Success and Error log the string in UserState, Start starts
			// the next site. Any other code is ignored.
			switch (e.ProgressPercentage)
			{
				case (int)LoggingState.Disable:
					{
						downloadWikiList.SelectedIndex++;
						DownloadConfig.URLConfig urlConfig = e.UserState as DownloadConfig.URLConfig;
						AppendText(downloadProgress, urlConfig.Title + "のダウンロードをキャンセルします。");
						break;
					}
				case (int)LoggingState.Skip:
					downloadWikiList.SelectedIndex++;
					AppendText(downloadProgress, "タイトル未入力のためダウンロードをキャンセルします。");
					break;
				case (int)LoggingState.Start:
					{
						// Disable, Skip and Start each move to the next site by advancing the list
						// selection; Start reads urlList at that index, so list items must stay in
						// urlList order, one item per entry.
						downloadWikiList.SelectedIndex++;
						DownloadConfig.URLConfig url = downloadConfig.urlList[downloadWikiList.SelectedIndex];
						SetUrlConfig(url);
						AppendText(downloadProgress, (string)e.UserState);
						break;
					}
				case (int)LoggingState.Success:
				case (int)LoggingState.Error:
					AppendText(downloadProgress, (string)e.UserState);
					break;
			}
		}

		/// <summary>
		/// Off the UI thread, it calls itself again through Invoke, which blocks until the UI
		/// thread has run it. On the UI thread it writes directly.
		/// </summary>
		private void SetText(TextBox textBox, string message)
		{
			if (base.InvokeRequired)
			{
				Invoke(new SetTextDelegate(SetText), textBox, message);
			}
			else
			{
				textBox.Text = message;
			}
		}

		private void AppendText(TextBox textBox, string message)
		{
			if (base.InvokeRequired)
			{
				Invoke(new SetTextDelegate(AppendText), textBox, message);
			}
			else
			{
				// The newline after each message keeps one report per log line.
				textBox.AppendText(message + Environment.NewLine);
			}
		}

		private void downloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The form closes however the worker ended, whether it finished, was stopped or threw;
			// an error is shown first.
			if (e.Error != null)
			{
				MessageBox.Show("ダウンロードに失敗しました。" + Environment.NewLine + e.Error.Message, "@wiki保存ツール");
			}
			CloseDialog();
		}

		/// <summary>
		/// Uses the same Invoke pattern as SetText, so it can be called from any thread.
		/// </summary>
		private void CloseDialog()
		{
			if (base.InvokeRequired)
			{
				Invoke(new CloseWindow(CloseDialog));
			}
			else
			{
				Close();
			}
		}

		private void SetUrlConfig(DownloadConfig.URLConfig url)
		{
			SetText(wikiTitle, url.Title);
			SetText(wikiURL, url.URL.ToString());
			// A negative End means the range is open. For example, Start 1 with End -1 gives "from
			// 1.html to the last page", while End 5 gives "from 1.html to 5.html".
			if (url.End < 0)
			{
				SetText(downloadSettings, url.URL.ToString() + "/pages/" + url.Start.ToString() + ".html から最後までページを取得します。");
			}
			else
			{
				SetText(downloadSettings, url.URL.ToString() + "/pages/" + url.Start.ToString() + ".html から " + url.End.ToString() + ".html まで取得します。");
			}
			// Clearing the log keeps each site's messages separate; the Start text is
			// appended after this.
			SetText(downloadProgress, "");
		}

		private void downloadProcessIcon_DoubleClick(object sender, EventArgs e)
		{
			Visible = true;
		}

		private void showProgressMenuItem_Click(object sender, EventArgs e)
		{
			Visible = true;
		}

		/// <summary>
		/// Only clears the flag. The window and tray icon stay as they are.
		/// </summary>
		private void stopDownloadMenuItem_Click(object sender, EventArgs e)
		{
			downloading = false;
		}

		private void openSaveDirectory_Click(object sender, EventArgs e)
		{
			// Opens the folder through the shell only when the path is non-empty and exists.
			// Otherwise the click does nothing.
			if (!string.IsNullOrEmpty(saveDirectoryPath.Text) && Directory.Exists(saveDirectoryPath.Text))
			{
				Process.Start(saveDirectoryPath.Text);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WikiTool.DownloadForm));
            this.downloadProcessIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.downloadMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showProgressMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopDownloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wikiSiteGroup = new System.Windows.Forms.GroupBox();
            this.wikiURL = new System.Windows.Forms.TextBox();
            this.wikiTitle = new System.Windows.Forms.TextBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.downloadSettings = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.downloadProgress = new System.Windows.Forms.TextBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.downloadWikiList = new System.Windows.Forms.CheckedListBox();
            this.openSaveDirectory = new System.Windows.Forms.Button();
            this.saveDirectoryPath = new System.Windows.Forms.TextBox();
            this.Label5 = new System.Windows.Forms.Label();
            this.stopDownloading = new System.Windows.Forms.Button();
            this.hideWindow = new System.Windows.Forms.Button();
            this.downloadWorker = new System.ComponentModel.BackgroundWorker();
            this.downloadMenuStrip.SuspendLayout();
            this.wikiSiteGroup.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // downloadProcessIcon
            // 
            this.downloadProcessIcon.ContextMenuStrip = this.downloadMenuStrip;
            this.downloadProcessIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("downloadProcessIcon.Icon")));
            this.downloadProcessIcon.Text = "ダウンロード中";
            this.downloadProcessIcon.Visible = true;
            this.downloadProcessIcon.DoubleClick += new System.EventHandler(this.downloadProcessIcon_DoubleClick);
            // 
            // downloadMenuStrip
            // 
            this.downloadMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showProgressMenuItem,
            this.stopDownloadMenuItem});
            this.downloadMenuStrip.Name = "downloadMenuStrip";
            this.downloadMenuStrip.Size = new System.Drawing.Size(165, 48);
            // 
            // showProgressMenuItem
            // 
            this.showProgressMenuItem.Name = "showProgressMenuItem";
            this.showProgressMenuItem.Size = new System.Drawing.Size(164, 22);
            this.showProgressMenuItem.Text = "進捗表示(&P)...";
            this.showProgressMenuItem.Click += new System.EventHandler(this.showProgressMenuItem_Click);
            // 
            // stopDownloadMenuItem
            // 
            this.stopDownloadMenuItem.Name = "stopDownloadMenuItem";
            this.stopDownloadMenuItem.Size = new System.Drawing.Size(164, 22);
            this.stopDownloadMenuItem.Text = "ダウンロード中断(&S)";
            this.stopDownloadMenuItem.Click += new System.EventHandler(this.stopDownloadMenuItem_Click);
            // 
            // wikiSiteGroup
            // 
            this.wikiSiteGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wikiSiteGroup.Controls.Add(this.wikiURL);
            this.wikiSiteGroup.Controls.Add(this.wikiTitle);
            this.wikiSiteGroup.Controls.Add(this.Label3);
            this.wikiSiteGroup.Controls.Add(this.Label2);
            this.wikiSiteGroup.Controls.Add(this.downloadSettings);
            this.wikiSiteGroup.Controls.Add(this.Label1);
            this.wikiSiteGroup.Location = new System.Drawing.Point(5, 61);
            this.wikiSiteGroup.Name = "wikiSiteGroup";
            this.wikiSiteGroup.Size = new System.Drawing.Size(380, 145);
            this.wikiSiteGroup.TabIndex = 5;
            this.wikiSiteGroup.TabStop = false;
            this.wikiSiteGroup.Text = "@wikiサイト - ダウンロード情報";
            // 
            // wikiURL
            // 
            this.wikiURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wikiURL.Location = new System.Drawing.Point(82, 43);
            this.wikiURL.Name = "wikiURL";
            this.wikiURL.ReadOnly = true;
            this.wikiURL.Size = new System.Drawing.Size(292, 19);
            this.wikiURL.TabIndex = 3;
            // 
            // wikiTitle
            // 
            this.wikiTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wikiTitle.Location = new System.Drawing.Point(82, 18);
            this.wikiTitle.Name = "wikiTitle";
            this.wikiTitle.ReadOnly = true;
            this.wikiTitle.Size = new System.Drawing.Size(292, 19);
            this.wikiTitle.TabIndex = 1;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(6, 46);
            this.Label3.Name = "label3";
            this.Label3.Size = new System.Drawing.Size(61, 12);
            this.Label3.TabIndex = 2;
            this.Label3.Text = "@wiki URL:";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(6, 21);
            this.Label2.Name = "label2";
            this.Label2.Size = new System.Drawing.Size(70, 12);
            this.Label2.TabIndex = 0;
            this.Label2.Text = "@wikiタイトル:";
            // 
            // downloadSettings
            // 
            this.downloadSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadSettings.Location = new System.Drawing.Point(6, 84);
            this.downloadSettings.Multiline = true;
            this.downloadSettings.Name = "downloadSettings";
            this.downloadSettings.ReadOnly = true;
            this.downloadSettings.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.downloadSettings.Size = new System.Drawing.Size(368, 54);
            this.downloadSettings.TabIndex = 5;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(6, 69);
            this.Label1.Name = "label1";
            this.Label1.Size = new System.Drawing.Size(86, 12);
            this.Label1.TabIndex = 4;
            this.Label1.Text = "ダウンロード設定:";
            // 
            // downloadProgress
            // 
            this.downloadProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadProgress.Location = new System.Drawing.Point(5, 224);
            this.downloadProgress.Multiline = true;
            this.downloadProgress.Name = "downloadProgress";
            this.downloadProgress.ReadOnly = true;
            this.downloadProgress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.downloadProgress.Size = new System.Drawing.Size(374, 144);
            this.downloadProgress.TabIndex = 7;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Location = new System.Drawing.Point(3, 209);
            this.Label4.Name = "label4";
            this.Label4.Size = new System.Drawing.Size(86, 12);
            this.Label4.TabIndex = 6;
            this.Label4.Text = "ダウンロード進捗:";
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(12, 7);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.downloadWikiList);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.openSaveDirectory);
            this.splitContainer.Panel2.Controls.Add(this.saveDirectoryPath);
            this.splitContainer.Panel2.Controls.Add(this.Label5);
            this.splitContainer.Panel2.Controls.Add(this.Label4);
            this.splitContainer.Panel2.Controls.Add(this.downloadProgress);
            this.splitContainer.Panel2.Controls.Add(this.wikiSiteGroup);
            this.splitContainer.Panel2.Controls.Add(this.stopDownloading);
            this.splitContainer.Panel2.Controls.Add(this.hideWindow);
            this.splitContainer.Size = new System.Drawing.Size(572, 371);
            this.splitContainer.SplitterDistance = 182;
            this.splitContainer.TabIndex = 0;
            // 
            // downloadWikiList
            // 
            this.downloadWikiList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadWikiList.Enabled = false;
            this.downloadWikiList.FormattingEnabled = true;
            this.downloadWikiList.Location = new System.Drawing.Point(0, -1);
            this.downloadWikiList.Name = "downloadWikiList";
            this.downloadWikiList.Size = new System.Drawing.Size(179, 368);
            this.downloadWikiList.TabIndex = 0;
            // 
            // openSaveDirectory
            // 
            this.openSaveDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.openSaveDirectory.Location = new System.Drawing.Point(359, 32);
            this.openSaveDirectory.Name = "openSaveDirectory";
            this.openSaveDirectory.Size = new System.Drawing.Size(23, 23);
            this.openSaveDirectory.TabIndex = 4;
            this.openSaveDirectory.Text = "...";
            this.openSaveDirectory.UseVisualStyleBackColor = true;
            this.openSaveDirectory.Click += new System.EventHandler(this.openSaveDirectory_Click);
            // 
            // saveDirectoryPath
            // 
            this.saveDirectoryPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.saveDirectoryPath.Location = new System.Drawing.Point(52, 34);
            this.saveDirectoryPath.Name = "saveDirectoryPath";
            this.saveDirectoryPath.ReadOnly = true;
            this.saveDirectoryPath.Size = new System.Drawing.Size(301, 19);
            this.saveDirectoryPath.TabIndex = 3;
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Location = new System.Drawing.Point(3, 37);
            this.Label5.Name = "label5";
            this.Label5.Size = new System.Drawing.Size(43, 12);
            this.Label5.TabIndex = 2;
            this.Label5.Text = "保存先:";
            // 
            // stopDownloading
            // 
            this.stopDownloading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.stopDownloading.Location = new System.Drawing.Point(307, 3);
            this.stopDownloading.Name = "stopDownloading";
            this.stopDownloading.Size = new System.Drawing.Size(75, 23);
            this.stopDownloading.TabIndex = 1;
            this.stopDownloading.Text = "終了(&Q)";
            this.stopDownloading.UseVisualStyleBackColor = true;
            this.stopDownloading.Click += new System.EventHandler(this.stopDownloading_Click);
            // 
            // hideWindow
            // 
            this.hideWindow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hideWindow.Location = new System.Drawing.Point(226, 3);
            this.hideWindow.Name = "hideWindow";
            this.hideWindow.Size = new System.Drawing.Size(75, 23);
            this.hideWindow.TabIndex = 0;
            this.hideWindow.Text = "隠す(&H)";
            this.hideWindow.UseVisualStyleBackColor = true;
            this.hideWindow.Click += new System.EventHandler(this.hideWindow_Click);
            // 
            // downloadWorker
            // 
            this.downloadWorker.WorkerReportsProgress = true;
            this.downloadWorker.WorkerSupportsCancellation = true;
            this.downloadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.downloadWorker_DoWork);
            this.downloadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.downloadWorker_RunWorkerCompleted);
            this.downloadWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.downloadWorker_ProgressChanged);
            // 
            // DownloadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 390);
            this.Controls.Add(this.splitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DownloadForm";
            this.Text = "@wikiダウンロード - 進捗";
            this.downloadMenuStrip.ResumeLayout(false);
            this.wikiSiteGroup.ResumeLayout(false);
            this.wikiSiteGroup.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private delegate void CloseWindow();

		/// <summary>
		/// The signature matches both SetText and AppendText, so either one can Invoke itself.
		/// </summary>
		private delegate void SetTextDelegate(TextBox textBox, string message);

		/// <summary>
		/// Progress codes that WikiDownloader reports; downloadWorker_ProgressChanged reads them.
		/// </summary>
		public enum LoggingState
		{
			/// <summary>
			/// These values travel as ProgressPercentage and are codes, not percentages.
			/// </summary>
			Disable = 0,
			Skip = 1,
			Success = 2,
			Error = 3,
			Start = 4
		}
	}
}
