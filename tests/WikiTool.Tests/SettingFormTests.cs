/*
 * Tests SettingForm, the grid of wiki entries, and URLDetailForm. Run shows a form and does the
 * test's work inside the Shown handler, on the UI thread. It then presses a named button so the
 * form closes and Application.Run returns, and only then rethrows any error from the work. The
 * tests check what saving keeps, how a cell edit is corrected and written into the row's
 * URLConfig, copy and paste, and the advanced-field lock in the URL dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

namespace WikiTool.Tests
{
	public class SettingFormTests : IDisposable
	{
		readonly WikiHost host = new WikiHost();

		public void Dispose()
		{
			host.Dispose();
		}

		/// <summary>
		/// SetURL runs the address through the wikiURL pattern that WikiHost points at its own
		/// port.
		/// </summary>
		DownloadConfig.URLConfig Url(string site, string title)
		{
			var url = new DownloadConfig.URLConfig();
			url.SetURL(host.Root + "/" + site);
			url.Title = title;
			return url;
		}

		/// <summary>Shows the form, does the work on it, then presses the named button.</summary>
		static void Run(SettingForm form, Action<DataGridView> work, string button)
		{
			// An exception inside Shown, including a failed Assert, is captured instead of
			// escaping the message loop. The button is still pressed so the form closes, and Throw
			// rethrows the error with its original stack once Run returns.
			ExceptionDispatchInfo error = null;
			form.Shown += (s, e) =>
			{
				try
				{
					work(WikiHost.Field<DataGridView>(form, "settingDetails"));
				}
				catch (Exception ex)
				{
					error = ExceptionDispatchInfo.Capture(ex);
				}
				WikiHost.Field<Button>(form, button).PerformClick();
			};
			Application.Run(form);
			error?.Throw();
		}

		[Fact]
		public void SavingWikisGivesTheGridAsLeft()
		{
			host.AddWiki("b", "B wiki");
			var config = new DownloadConfig();
			var a = Url("a", "A");
			a.Start = 2;
			a.End = 5;
			config.urlList.Add(a);
			config.urlList.Add(Url("b", null));
			config.urlList.Add(Url("a", "A again"));
			config.urlList.Add(Url("untitled", null));
			var form = new SettingForm(config);

			Run(form, grid =>
			{
				grid.Rows.Add(true, "http://elsewhere.example/x", "X", 1, -1);
				// Columns are Enable, URL, Title, Start and End; row 1 is the "b" entry.
				grid.Rows[1].Cells[3].Value = "abc";
			}, "saveWiki");

			// saveWiki closes the form with OK; with no save directory set, the config falls back
			// to the entry assembly's folder.
			Assert.Equal(DialogResult.OK, form.DialogResult);
			var result = form.GetConfig();
			Assert.Equal(new[] { host.Root + "/a", host.Root + "/b" }, result.urlList.Select(u => u.URL.ToString()));
			Assert.Equal(new[] { "A", "B wiki" }, result.urlList.Select(u => u.Title));
			Assert.Equal(new[] { 2, 1 }, result.urlList.Select(u => u.Start));
			Assert.Equal(new[] { 5, -1 }, result.urlList.Select(u => u.End));
			Assert.Equal(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), result.SaveDirectory);
		}

		[Fact]
		public void EditingACellUpdatesTheRow()
		{
			host.AddWiki("b", "B wiki");
			var config = new DownloadConfig();
			config.urlList.Add(Url("a", "A"));
			var form = new SettingForm(config);

			Run(form, grid =>
			{
				// Each cell edit is followed by the end-edit handler, which fixes the cell and the
				// URLConfig kept in the row's Tag. A page URL becomes the site root with the
				// host's title, and unreadable Start and End become 1 and -1.
				var row = grid.Rows[0];
				row.Cells[1].Value = host.Root + "/b/pages/1.html";
				WikiHost.Call(form, "settingDetails_CellEndEdit", grid, new DataGridViewCellEventArgs(1, 0));
				row.Cells[0].Value = false;
				WikiHost.Call(form, "settingDetails_CellEndEdit", grid, new DataGridViewCellEventArgs(0, 0));
				row.Cells[3].Value = "x";
				WikiHost.Call(form, "settingDetails_CellEndEdit", grid, new DataGridViewCellEventArgs(3, 0));
				row.Cells[4].Value = "y";
				WikiHost.Call(form, "settingDetails_CellEndEdit", grid, new DataGridViewCellEventArgs(4, 0));

				Assert.Equal("B wiki", row.Cells[2].Value);
				Assert.Equal(1, row.Cells[3].Value);
				Assert.Equal(-1, row.Cells[4].Value);
				var url = (DownloadConfig.URLConfig)row.Tag;
				Assert.Equal(host.Root + "/b", url.URL.ToString());
				Assert.False(url.Enable);
				Assert.Equal(1, url.Start);
				Assert.Equal(-1, url.End);
			}, "close");

			// Closing with the close button gives Cancel.
			Assert.Equal(DialogResult.Cancel, form.DialogResult);
		}

		[Fact]
		public void PastingCopiedRowsAddsOnlyTheUnlisted()
		{
			var config = new DownloadConfig();
			// An entry without a title leaves an empty cell, copied as empty text.
			config.urlList.Add(new DownloadConfig.URLConfig("True\thttp://localhost/a\t\t1\t-1") { Title = null });
			config.urlList.Add(new DownloadConfig.URLConfig("False\thttp://localhost/b\tB\t3\t7"));
			var form = new SettingForm(config);
			string[] rows = null;

			Run(form, grid =>
			{
				grid.Rows[0].Selected = true;
				grid.Rows[1].Selected = true;
				WikiHost.Call(form, "copyItems_Click", null, EventArgs.Empty);
				grid.ClearSelection();
				grid.Rows[1].Selected = true;
				WikiHost.Call(form, "deleteItem_Click", null, EventArgs.Empty);
				// The count includes the grid's empty new-row, so only entry "a" is left.
				Assert.Equal(2, grid.Rows.Count);
				// "a" is still listed, so pasting both copied rows adds back only "b", with its
				// own values.
				WikiHost.Call(form, "pasteItems_Click", null, EventArgs.Empty);
				rows = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
					.Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
			}, "close");

			Assert.Equal(new[] { "True http://localhost/a  1 -1", "False http://localhost/b B 3 7" }, rows);
		}

		[Fact]
		public void URLDialogUnlocksTheAdvancedFieldsAndGivesThemBack()
		{
			var url = new DownloadConfig.URLConfig();
			using (var dialog = new URLDetailForm(url))
			{
				var editURL = WikiHost.Field<TextBox>(dialog, "editURL");
				// The edit path stays read-only until editLock is unchecked.
				Assert.True(editURL.ReadOnly);
				WikiHost.Field<CheckBox>(dialog, "editLock").Checked = false;
				Assert.False(editURL.ReadOnly);
				WikiHost.Field<TextBox>(dialog, "targetURL").Text = host.Root + "/b/pages/3.html";
				editURL.Text = "/edit/";
				// GetConfig writes the fields back through the ref argument; the target page URL
				// is cut down to its site root.
				dialog.GetConfig(ref url);
			}
			Assert.Equal(host.Root + "/b", url.URL.ToString());
			Assert.Equal("/edit/", url.editX);
		}
	}
}
