/*
 * Runs DownloadForm end to end against a WikiHost and checks what it saves. Download writes a
 * settings file into a fresh save directory, loads it, and runs the form's message loop until the
 * window closes. Zip then reads the archive saved for one wiki in the single working directory. A
 * handler on the form's private BackgroundWorker lets a test act after each page is logged, for
 * example to press stop or the tray buttons. The cases cover disabled wikis, failure logging, an
 * encoding error, stopping, open-ended ranges and hiding to the tray.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace WikiTool.Tests
{
	public class DownloadTests : IDisposable
	{
		readonly WikiHost host = new WikiHost();
		readonly string saveDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			host.Dispose();
			Directory.Delete(saveDirectory, true);
		}

		/// <summary>
		/// Runs the download window on a settings file as Wiki.exe does; onPage sees each
		/// logged page after the window has shown it.
		/// </summary>
		void Download(string urls, Action<DownloadForm> onPage)
		{
			Directory.CreateDirectory(saveDirectory);
			var file = Path.Combine(saveDirectory, "settings.xml");
			// The saveDirectory element's path attribute sends all output under this test's own
			// directory.
			File.WriteAllText(file, "<config><urlList>" + urls + "</urlList><saveDirectory path=\"" + saveDirectory + "\"/></config>");
			var config = new DownloadConfig();
			config.Load(file);
			WikiToolIO.GetNextWorkingDirectoryName();

			var form = new DownloadForm(config);
			// The worker's progress value carries a LoggingState rather than a percentage. Only
			// Success and Error mark a finished page, and the handler runs on the UI thread, so
			// onPage may touch the form.
			WikiHost.Field<BackgroundWorker>(form, "downloadWorker").ProgressChanged += (s, e) =>
			{
				if (e.ProgressPercentage == (int)DownloadForm.LoggingState.Success || e.ProgressPercentage == (int)DownloadForm.LoggingState.Error)
				{
					onPage(form);
				}
			};
			// Application.Run blocks until the form closes, so code after Download sees a finished
			// run.
			Application.Run(form);
		}

		/// <summary>The entries of the saved zip by name.</summary>
		Dictionary<string, string> Zip(string title)
		{
			// Single requires exactly one working directory; settings.xml is a file and does not
			// count. The archive is named after the wiki's title.
			var zipPath = Path.Combine(Directory.GetDirectories(saveDirectory).Single(), title + ".zip");
			var entries = new Dictionary<string, string>();
			using (var zip = new ZipFile(zipPath))
			{
				foreach (ZipEntry entry in zip)
				{
					using (var reader = new StreamReader(zip.GetInputStream(entry), Encoding.UTF8))
					{
						entries.Add(entry.Name, reader.ReadToEnd());
					}
				}
			}
			return entries;
		}

		[Fact]
		public void DownloadZipsEachEnabledWikiAndSkipsDisabledOnes()
		{
			host.AddWiki("other", "Other");
			host.AddPage("other", 1, "Other", "Other1", "<textarea id=\"tarea_wiki\">x</textarea>");
			host.AddWiki("sample", "見本");
			host.AddPage("sample", 1, "見本", "トップページ", "<textarea id=\"tarea_wiki\" name=\"source\">*ようこそ\n本文</textarea>");
			host.AddPage("sample", 2, "見本", "メニュー/サイド", "<p>入力欄なし</p>");
			// Page 2 has no textarea, so it fails.
			host.AddPage("sample", 3, "見本", "三", "<textarea id=\"tarea_wiki\">-[[トップページ]]</textarea>");
			// A page name too long for a file name fails to save and is logged.
			host.AddPage("sample", 4, "見本", new string('長', 300), "<textarea id=\"tarea_wiki\">x</textarea>");
			var shownTitles = new List<string>();

			Download("<url Enable=\"False\" URL=\"" + host.Root + "/other\" Title=\"Other\"/>"
				+ "<url URL=\"" + host.Root + "/sample\" Title=\"見本\" Start=\"1\" End=\"4\"/>",
				form => shownTitles.Add(WikiHost.Field<TextBox>(form, "wikiTitle").Text));

			var entries = Zip("見本");

			// Pages 2 and 4 failed, so only the two pages that saved and the log are in the zip.
			// The log columns are status, edit URL, page name, file name and the textarea id used.
			Assert.Equal(new[] { "download.log", "トップページ.txt", "三.txt" }, entries.Keys.OrderBy(k => k, StringComparer.Ordinal));
			Assert.Equal("*ようこそ\n本文", entries["トップページ.txt"]);
			Assert.Equal("-[[トップページ]]", entries["三.txt"]);
			var log = entries["download.log"];
			Assert.Contains("ダウンロード成功\t" + host.Root + "/sample/editx/1.html\tトップページ\tトップページ.txt\ttarea_wiki", log);
			Assert.Contains("ダウンロード失敗\t" + host.Root + "/sample/editx/2.html", log);
			Assert.Contains("ダウンロード成功\t" + host.Root + "/sample/editx/3.html\t三\t三.txt\ttarea_wiki", log);
			Assert.Contains("ダウンロード失敗\t" + host.Root + "/sample/editx/4.html\t", log);
			// The disabled wiki is never requested, not even its top page.
			Assert.DoesNotContain(host.Requests, r => r.StartsWith("/other"));
			// While the second wiki downloads, the window shows it, not the disabled one before it.
			Assert.Equal(new[] { "見本", "見本", "見本", "見本" }, shownTitles);
		}

		[Fact]
		public void AFailedDownloadIsShownBeforeTheWindowCloses()
		{
			var shown = new List<string>();
			// A Windows Forms timer ticks on the UI thread. It closes every modal window open
			// during the run and records its caption.
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
				{
					shown.Add(open.Text);
					open.Close();
				}
			};
			timer.Start();

			// An unknown encoding fails the wiki. Exactly one modal window must appear, with this
			// caption, before Download returns.
			Download("<url URL=\"" + host.Root + "/w\" Title=\"W\" encoding=\"no-such-encoding\"/>", form => { });

			timer.Dispose();
			Assert.Equal(new[] { "@wiki保存ツール" }, shown);
		}

		[Fact]
		public void StoppingEndsTheWaitAfterAPageFailsTwice()
		{
			host.AddWiki("w", "W");
			host.AddPage("w", 1, "W", "p1", "<textarea id=\"tarea_wiki\">x</textarea>");
			var stopped = new Stopwatch();
			Thread stopper = null;

			// The host has no page 2, so every request for it gets a 404.
			Download("<url URL=\"" + host.Root + "/w\" Title=\"W\" Start=\"1\" End=\"2\"/>", form =>
			{
				// onPage also runs when page 2 fails; this guard keeps it to one stopper thread.
				if (stopper != null)
				{
					return;
				}
				stopper = new Thread(() =>
				{
					// The loop's step is the 50 ms sleep. Requests is read under the same lock
					// that Serve uses when it adds to it.
					for (int requests = 0; requests < 2; Thread.Sleep(50))
					{
						lock (host.Requests)
						{
							requests = host.Requests.Count(r => r == "/w/editx/2.html");
						}
					}
					// The stop comes while the download waits after its second failed request.
					Thread.Sleep(300);
					stopped.Start();
					WikiHost.Call(form, "stopDownloadMenuItem_Click", null, EventArgs.Empty);
				}) { IsBackground = true };
				stopper.Start();
			});

			// The stopwatch runs from the stop click until Download returns, so the wait must end
			// within a second. Stopping must also leave no working directory behind.
			Assert.InRange(stopped.ElapsedMilliseconds, 0, 1000);
			Assert.Empty(Directory.GetDirectories(saveDirectory));
		}

		[Fact]
		public void OpenEndedDownloadStopsAfterMoreThanFiveFailuresInARow()
		{
			host.AddWiki("w", "W");
			host.AddPage("w", 1, "W", "a/b", "<textarea id=\"tarea_wiki\">1</textarea>");
			host.AddPage("w", 2, "W", "two", "");
			// Without the configured id, the textarea named source is taken.
			host.AddPage("w", 3, "W", "three", "<textarea name=\"source\">3</textarea>");
			for (int i = 4; i <= 12; i++)
			{
				host.AddPage("w", i, "W", "p" + i, "");
			}

			// A trailing slash in the URL still gives edit paths of the form /w/editx/n.html.
			Download("<url URL=\"" + host.Root + "/w/\" Title=\"W\" Start=\"1\" End=\"-1\"/>", form => { });

			var entries = Zip("W");

			// The page name "a/b" is saved with a fullwidth solidus in its file name.
			Assert.Equal("1", entries["a／b.txt"]);
			Assert.Equal("3", entries["three.txt"]);
			Assert.Contains("\tthree\tthree.txt\tsource", entries["download.log"]);
			Assert.Equal(3, entries.Count);
			Assert.Equal(7, entries["download.log"].Split('\n').Count(l => l.StartsWith("ダウンロード失敗")));
			Assert.Contains("/w/editx/9.html", host.Requests);
			Assert.DoesNotContain("/w/editx/10.html", host.Requests);
		}

		[Fact]
		public void HiddenWindowComesBackFromTheTrayAndTheTrayStopsTheDownload()
		{
			host.AddWiki("w", "W");
			// Twenty pages keep the download running while the first callback works the window.
			for (int i = 1; i <= 20; i++)
			{
				host.AddPage("w", i, "W", "p" + i, "<textarea id=\"tarea_wiki\">x</textarea>");
			}
			var visible = new List<bool>();

			Download("<url URL=\"" + host.Root + "/w\" Title=\"W\" Start=\"1\" End=\"20\"/>", form =>
			{
				if (visible.Count > 0)
				{
					return;
				}
				// This runs only on the first logged page: hide, show again from the tray icon,
				// then stop from the tray menu.
				WikiHost.Call(form, "hideWindow_Click", null, EventArgs.Empty);
				visible.Add(form.Visible);
				WikiHost.Call(form, "downloadProcessIcon_DoubleClick", null, EventArgs.Empty);
				visible.Add(form.Visible);
				WikiHost.Call(form, "stopDownloadMenuItem_Click", null, EventArgs.Empty);
			});

			Assert.Equal(new[] { false, true }, visible);
			// The stop comes before the last page is requested, and a stopped run leaves no
			// working directory.
			Assert.DoesNotContain("/w/editx/20.html", host.Requests);
			Assert.Empty(Directory.GetDirectories(saveDirectory));
		}
	}
}
