/*
 * Lets the user edit a download configuration: a save directory plus a grid of URL rows whose
 * columns are, by index, 0 enable flag, 1 URL, 2 title, 3 start value and 4 end value. Each grid
 * row can carry a DownloadConfig.URLConfig in its Tag, kept in step with the cells by the
 * cell-edit handler and SetUrlConfig. LoadConfig rebuilds the config's URL list from the grid, and
 * it runs both when settings are saved to a file and whenever the form closes. Titles are fetched
 * by downloading the page and parsing it with mshtml, so editing a URL or saving can block on the
 * network.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using mshtml;

namespace WikiTool
{
	public partial class SettingForm : Form
	{
		/// <summary>
		/// The form's working configuration; LoadConfig overwrites its directory and URL list in
		/// place, and load_Click replaces it with a newly loaded object.
		/// </summary>
		DownloadConfig config;    //設定ファイル情報
		public SettingForm(DownloadConfig config)
		{
			InitializeComponent();

			// A null argument gets a fresh configuration so SetConfig and LoadConfig always have
			// an object to work on.
			if (config == null)
			{
				this.config = new DownloadConfig();
			}
			else
			{
				this.config = config;
			}
			// Must follow InitializeComponent, because the grid and text box it fills exist only
			// after that call.
			SetConfig(this.config);
		}

		private void selectSaveFilePath_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				// The current text is only used as the starting folder when it names an existing
				// directory.
				if (Directory.Exists(saveFilePath.Text))
				{
					dialog.SelectedPath = saveFilePath.Text;
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					saveFilePath.Text = dialog.SelectedPath;
				}
			}
		}

		private void saveSettings_Click(object sender, EventArgs e)
		{
			try
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.Filter = "設定ファイル(*.xml)|*.xml";
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						// LoadConfig writes the grid into this.config itself, so saving to a file
						// also updates the form's configuration; any exception in the dialog or in
						// Save shows the failure message.
						DownloadConfig config = LoadConfig();
						config.Save(dialog.FileName);
					}
				}
			}
			catch
			{
				MessageBox.Show("設定情報の保存に失敗しました。",
							  "@wiki保存ツール");
			}
		}

		private void saveWiki_Click(object sender, EventArgs e)
		{
			// Closing raises FormClosing, which commits edits and rebuilds the configuration that
			// GetConfig returns.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void close_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void addURL_Click(object sender, EventArgs e)
		{
			DownloadConfig.URLConfig urlConfig = new DownloadConfig.URLConfig();

			using (URLDetailForm form = new URLDetailForm(urlConfig))
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					form.GetConfig(ref urlConfig);
					// GetTitle returns an empty string when the URL is null or the download fails,
					// so the row may be added with no title.
					urlConfig.Title = GetTitle(urlConfig);

					settingDetails.CommitEdit(DataGridViewDataErrorContexts.Commit);
					int index = -1;
					if (urlConfig.URL == null)
					{
						index = settingDetails.Rows.Add(urlConfig.Enable, "http://",
										urlConfig.Title, urlConfig.Start, urlConfig.End);
					}
					else
					{
						index = settingDetails.Rows.Add(urlConfig.Enable, urlConfig.URL.ToString(),
										urlConfig.Title, urlConfig.Start, urlConfig.End);
					}

					if (index != -1)
					{
						// Keeping the object in Tag lets later cell edits and LoadConfig reuse it
						// instead of rebuilding it from the cells.
						settingDetails.Rows[index].Tag = urlConfig;
					}
				}
			}
		}

		private void deleteURL_Click(object sender, EventArgs e)
		{
			DeleteSelectedItems();
		}

		private void openWikiSite_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in settingDetails.SelectedRows)
			{
				string url = row.Cells[1].Value as string;
				// Only cell text starting with "http" is handed to Process.Start, which opens it
				// through the shell.
				if (!String.IsNullOrEmpty(url) && url.StartsWith("http"))
				{
					Process.Start(url);
				}
			}
		}

		private void deleteItem_Click(object sender, EventArgs e)
		{
			// While a cell editor is active the Ctrl+D shortcut does nothing, so typing in a cell
			// never removes rows.
			if (settingDetails.EditingControl != null)
			{
				return;
			}
			DeleteSelectedItems();
		}

		private void pasteItems_Click(object sender, EventArgs e)
		{
			string pasteText = Clipboard.GetText();

			// Each non-empty line is parsed by the URLConfig string constructor; a line it
			// rejects, or one leaving URL null, throws and is skipped by the empty catch. Pasted
			// rows get no Tag until edited or saved.
			string[] lines = pasteText.Split(new String[] { Environment.NewLine },
												 StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
			{
				try
				{
					DownloadConfig.URLConfig urlConfig = new DownloadConfig.URLConfig(line);

					bool isUrlList = false;
					foreach (DataGridViewRow row in settingDetails.Rows)
					{
						// Duplicates are found by comparing the URL cell text with URL.ToString().
						if ((string)row.Cells[1].Value == urlConfig.URL.ToString())
						{
							isUrlList = true;
							break;
						}
					}

					if (!isUrlList)
					{
						settingDetails.Rows.Add(urlConfig.Enable, urlConfig.URL.ToString(),
													urlConfig.Title, urlConfig.Start, urlConfig.End);
					}
				}
				catch
				{
				}
			}
		}

		private void copyItems_Click(object sender, EventArgs e)
		{
			// Each cell is followed by a tab, including the last, so a row of true, a URL, a
			// title, 1 and -1 becomes "True\tURL\ttitle\t1\t-1\t" plus a newline.
			string copyText = "";

			foreach (DataGridViewRow row in settingDetails.SelectedRows)
			{
				foreach (DataGridViewCell cell in row.Cells)
				{
					// An empty cell is copied as empty text; the tab-separated output is the same
					// shape the paste handler reads back one line per row.
					copyText += Convert.ToString(cell.Value);
					copyText += "\t";
				}
				copyText += Environment.NewLine;
			}

			Clipboard.SetText(copyText);
		}

		private void detailSettings_Click(object sender, EventArgs e)
		{
			// Only the first selected row is edited; the menu disables this item when more than
			// one row is selected.
			if (settingDetails.SelectedRows.Count <= 0)
			{
				return;
			}

			DownloadConfig.URLConfig urlConfig = null;

			DataGridViewRow row = settingDetails.SelectedRows[0];
			if (row.Tag == null)
			{
				// A row without a Tag, such as a pasted one, is read from its cells, which may
				// download its title.
				urlConfig = new DownloadConfig.URLConfig();
				GetUrlConfig(row, ref urlConfig);
			}
			else
			{
				// A tagged row's object is passed to the dialog and updated in place by
				// form.GetConfig.
				urlConfig = row.Tag as DownloadConfig.URLConfig;
			}

			using (URLDetailForm form = new URLDetailForm(urlConfig))
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					form.GetConfig(ref urlConfig);
					SetUrlConfig(row, urlConfig);

					if (row.IsNewRow)
					{
						settingDetails.CommitEdit(DataGridViewDataErrorContexts.Commit);
					}
				}
			}
		}

		/// <summary>
		/// Rows that have a Tag reuse that object; GetUrlConfig then overwrites it from the cells.
		/// A row is kept only when its URL is non-null, its title is non-empty and the list's
		/// Contains does not already report it, so a row whose title cannot be fetched is dropped.
		/// </summary>
		private DownloadConfig LoadConfig()
		{
			config.SaveDirectory = saveFilePath.Text;
			config.urlList.Clear();

			foreach (DataGridViewRow row in settingDetails.Rows)
			{
				DownloadConfig.URLConfig urlConfig = row.Tag as DownloadConfig.URLConfig;
				if (urlConfig == null)
				{
					urlConfig = new DownloadConfig.URLConfig();
				}
				GetUrlConfig(row, ref urlConfig);

				if (urlConfig.URL != null &&
					!config.urlList.Contains(urlConfig) &&
					!String.IsNullOrEmpty(urlConfig.Title))
				{
					config.urlList.Add(urlConfig);
				}
			}
			return config;
		}

		/// <summary>
		/// Each row's Tag is the list entry itself, so later grid edits change those same objects.
		/// When no save directory is set, the directory of the entry assembly is used.
		/// </summary>
		private void SetConfig(DownloadConfig config)
		{
			if (config.urlList != null)
			{
				settingDetails.Rows.Clear();

				for (int count = 0; count < config.urlList.Count; count++)
				{
					DownloadConfig.URLConfig urlConfig = config.urlList[count];
					int index = settingDetails.Rows.Add(urlConfig.Enable, urlConfig.URL.ToString(),
														urlConfig.Title, urlConfig.Start, urlConfig.End);
					settingDetails.Rows[index].Tag = urlConfig;
				}
			}
			if (String.IsNullOrEmpty(this.config.SaveDirectory))
			{
				saveFilePath.Text = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			}
			else
			{
				saveFilePath.Text = this.config.SaveDirectory;
			}
		}

		/// <summary>
		/// A null enable cell counts as false. Convert.ToInt32 turns a null cell into 0 and throws
		/// on text such as "abc", which falls back to 1 for start and -1 for end.
		/// </summary>
		private void GetUrlConfig(DataGridViewRow row, ref DownloadConfig.URLConfig urlConfig)
		{
			if (row.Cells[0].Value == null)
			{
				urlConfig.Enable = false;
			}
			else
			{
				urlConfig.Enable = (bool)row.Cells[0].Value;
			}
			urlConfig.SetURL((string)row.Cells[1].Value);
			urlConfig.Title = (string)row.Cells[2].Value;
			// An empty title cell triggers a download of the page title.
			if (String.IsNullOrEmpty(urlConfig.Title))
			{
				urlConfig.Title = GetTitle(urlConfig);
			}
			try
			{
				urlConfig.Start = Convert.ToInt32(row.Cells[3].Value);
			}
			catch
			{
				urlConfig.Start = 1;
			}
			try
			{
				urlConfig.End = Convert.ToInt32(row.Cells[4].Value);
			}
			catch
			{
				urlConfig.End = -1;
			}
		}

		private void SetUrlConfig(DataGridViewRow row, DownloadConfig.URLConfig urlConfig)
		{
			row.Cells[0].Value = urlConfig.Enable;
			row.Cells[1].Value = (urlConfig.URL == null ? "http://" : urlConfig.URL.ToString());
			row.Cells[2].Value = urlConfig.Title;
			row.Cells[3].Value = urlConfig.Start;
			row.Cells[4].Value = urlConfig.End;
			row.Tag = urlConfig;
		}

		private string GetTitle(DownloadConfig.URLConfig urlConfig)
		{
			if (urlConfig.URL == null)
			{
				return "";
			}

			try
			{
				using (WebClient wc = new WebClient())
				{
					// The download is decoded with the encoding named by the URL entry, and any
					// failure falls through to the catch and an empty title.
					wc.Encoding = Encoding.GetEncoding(urlConfig.encoding);
					string htmlData = wc.DownloadString(urlConfig.URL);

					mshtml.HTMLDocument doc = new mshtml.HTMLDocument();
					IHTMLDocument2 ihdoc = (IHTMLDocument2)doc;
					ihdoc.write(htmlData);
					if (doc.body != null)
					{
						// A page title ending in " - トップページ" wins: "Foo - トップページ" yields "Foo".
						if (!String.IsNullOrEmpty(doc.title) && Regex.IsMatch(doc.title, " - トップページ$"))
						{
							return Regex.Replace(doc.title, " - トップページ$", "");
						}

						// The first path segment is the target, so "/foo/pages/1.html" gives
						// "foo"; a path with no segments makes the index throw, returning "".
						string target = urlConfig.URL.PathAndQuery.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[0];
						foreach (HTMLAnchorElementClass anchor in doc.links)
						{
							if (String.IsNullOrEmpty(anchor.innerText))
							{
								continue;
							}
							// All slashes are removed before comparing, so an href "/foo/" becomes
							// "foo" and "about:/foo/" becomes "about:foo"; the first link with
							// text that matches either form supplies the title.
							string search = anchor.href.Replace("/", "");
							if (search == target)
							{
								return anchor.innerText;
							}
							if ("about:" + target == search)
							{
								return anchor.innerText;
							}
						}
						return "";
					}

					return "";
				}
			}
			catch
			{
				return "";
			}
		}

		private void DeleteSelectedItems()
		{
			// Walks backward because removing a row shrinks SelectedRows; the new-row placeholder
			// is skipped since the grid does not allow removing it.
			for (int count = settingDetails.SelectedRows.Count - 1; count >= 0; count--)
			{
				DataGridViewRow row = settingDetails.SelectedRows[count];
				if (!row.IsNewRow)
				{
					settingDetails.Rows.Remove(row);
				}
			}
		}

		private void detailContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// Opening the site and detail settings need exactly one row; opening the site also
			// needs a tagged row with a URL, and with no selection every item, paste included, is
			// disabled.
			if (settingDetails.SelectedRows.Count > 1)
			{
				openWikiSite.Enabled = false;
				deleteItem.Enabled = true;
				pasteItems.Enabled = true;
				detailSettings.Enabled = false;
				copyItems.Enabled = true;
			}
			else if (settingDetails.SelectedRows.Count == 1)
			{
				DownloadConfig.URLConfig urlConfig = settingDetails.SelectedRows[0].Tag as DownloadConfig.URLConfig;
				if (urlConfig == null || urlConfig.URL == null)
				{
					openWikiSite.Enabled = false;
					deleteItem.Enabled = true;
					pasteItems.Enabled = true;
					detailSettings.Enabled = true;
					copyItems.Enabled = true;
				}
				else
				{
					openWikiSite.Enabled = true;
					deleteItem.Enabled = true;
					pasteItems.Enabled = true;
					detailSettings.Enabled = true;
					copyItems.Enabled = true;
				}
			}
			else
			{
				openWikiSite.Enabled = false;
				deleteItem.Enabled = false;
				pasteItems.Enabled = false;
				detailSettings.Enabled = false;
				copyItems.Enabled = false;
			}
		}

		private void settingDetails_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewRow row = settingDetails.Rows[e.RowIndex];
			// The Tag is created on first edit so every edited row has an object to update.
			if (row.Tag == null)
			{
				row.Tag = new DownloadConfig.URLConfig();
			}

			DownloadConfig.URLConfig urlConfig = row.Tag as DownloadConfig.URLConfig;
			if (e.ColumnIndex == 0)
			{
				if (row.Cells[0].Value == null)
				{
					urlConfig.Enable = false;
				}
				else
				{
					urlConfig.Enable = (bool)row.Cells[0].Value;
				}
			}
			else if (e.ColumnIndex == 1)
			{
				urlConfig.SetURL((string)row.Cells[1].Value);
				if (urlConfig.URL != null)
				{
					// Only the title cell is refreshed here; the Tag's Title is picked up when
					// GetUrlConfig reads the row.
					row.Cells[2].Value = GetTitle(urlConfig);
				}
			}
			else if (e.ColumnIndex == 2)
			{
				urlConfig.Title = (string)row.Cells[2].Value;
			}
			else if (e.ColumnIndex == 3)
			{
				try
				{
					urlConfig.Start = Convert.ToInt32(row.Cells[3].Value);
				}
				catch
				{
					urlConfig.Start = 1;
					// Text that is not a number resets both the cell and the entry to 1.
					row.Cells[3].Value = 1;
				}
			}
			else if (e.ColumnIndex == 4)
			{
				try
				{
					urlConfig.End = Convert.ToInt32(row.Cells[4].Value);
				}
				catch
				{
					urlConfig.End = -1;
					// Text that is not a number resets both the cell and the entry to -1.
					row.Cells[4].Value = -1;
				}
			}
		}

		private void settingDetails_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
		{
			// These defaults match the NullValue settings of the URL, start and end columns.
			e.Row.Cells[0].Value = true;
			e.Row.Cells[1].Value = "http://";
			e.Row.Cells[2].Value = "";
			e.Row.Cells[3].Value = 1;
			e.Row.Cells[4].Value = -1;
			e.Row.Tag = new DownloadConfig.URLConfig();
		}

		private void SettingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Runs on every close, OK or Cancel, so an unfinished cell edit is committed and
			// GetConfig then returns the grid's state.
			settingDetails.CommitEdit(DataGridViewDataErrorContexts.Commit);
			config = LoadConfig();
		}

		public DownloadConfig GetConfig()
		{
			return config;
		}

		private void load_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
			{
				openFileDialog1.Filter = "設定ファイル(*.xml)|*.xml";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					DownloadConfig config = new DownloadConfig();
					// The file is loaded into a new object first, so a failed load leaves the
					// current configuration and grid unchanged.
					try
					{
						config.Load(openFileDialog1.FileName);
						this.config = config;
						SetConfig(this.config);
					}
					catch
					{
					}
				}
			}
		}
	}
}
