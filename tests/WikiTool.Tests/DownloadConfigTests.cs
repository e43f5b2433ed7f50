/*
 * Tests that DownloadConfig saves its wiki list and save directory to an XML file and loads them
 * back, and fills in a default save directory. They also check how a URL is cut down to a wiki's
 * site root, how a tab-separated line is read, that entries compare by URL, and how a page's
 * download path is built. WikiToolIO's working-file names are tested too. Each test gets a new
 * WikiHost, which points the wikiURL pattern at its own localhost port, and a temporary file that
 * Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace WikiTool.Tests
{
	public class DownloadConfigTests : IDisposable
	{
		readonly WikiHost host = new WikiHost();
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own file name, and
		/// Dispose deletes that file again.
		/// </summary>
		readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

		public void Dispose()
		{
			host.Dispose();
			File.Delete(file);
		}

		[Fact]
		public void SavedSettingsLoadBack()
		{
			var config = new DownloadConfig();
			var url = new DownloadConfig.URLConfig();
			url.SetURL(host.Root + "/a");
			url.Title = "ウィキA";
			url.Enable = false;
			url.Start = 3;
			url.End = 9;
			url.editX = "/edit/";
			url.encoding = "euc-jp";
			config.urlList.Add(url);
			config.SaveDirectory = "/tmp/保存先";
			config.Save(file);

			var loaded = new DownloadConfig();
			loaded.Load(file);

			var back = loaded.urlList.Single();
			Assert.Equal(url, back);
			// textAreaID and extension were never set, so the loaded entry must carry the defaults
			// "tarea_wiki" and ".html".
			Assert.Equal(new object[] { "ウィキA", false, 3, 9, "/edit/", "tarea_wiki", ".html", "euc-jp" },
				new object[] { back.Title, back.Enable, back.Start, back.End, back.editX, back.textAreaID, back.extension, back.encoding });
			Assert.Equal("/tmp/保存先", loaded.SaveDirectory);
		}

		[Fact]
		public void SettingsWithoutSaveDirectorySaveBesideTheProgram()
		{
			// The file has no saveDirectory element.
			File.WriteAllText(file, "<config><urlList><url URL=\"" + host.Root + "/a\" Title=\"A\"/></urlList></config>");
			var config = new DownloadConfig();
			config.Load(file);
			// With no saveDirectory element, Load falls back to the folder of the entry assembly,
			// and that folder must exist.
			Assert.Equal(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), config.SaveDirectory);
			Assert.True(Directory.Exists(config.SaveDirectory));
		}

		[Fact]
		public void URLsAreReadByTheWikiURLPatternAndLineForm()
		{
			var url = new DownloadConfig.URLConfig();
			url.SetURL(host.Root + "/site/pages/12.html");
			// SetURL keeps only the host and site matched by the wikiURL pattern, so a page path
			// is cut away; a host outside the pattern, or empty text, leaves URL null.
			Assert.Equal(host.Root + "/site", url.URL.ToString());
			url.SetURL("http://elsewhere.example/site");
			Assert.Null(url.URL);
			url.SetURL("");
			Assert.Null(url.URL);

			var line = new DownloadConfig.URLConfig("False\thttp://www1.example.jp/site/editx/1.html\tタイトル\t4\t8\t");
			Assert.Equal(new object[] { false, "http://www1.example.jp/site", "タイトル", 4, 8 },
				new object[] { line.Enable, line.URL.ToString(), line.Title, line.Start, line.End });
			// Equality looks at the URL alone: Enable, title and range differ here, and a line
			// with no trailing tab parses as well.
			Assert.Equal(line, new DownloadConfig.URLConfig("True\thttp://www1.example.jp/site\t別名\t1\t-1"));
			Assert.NotEqual(line, new DownloadConfig.URLConfig("False\thttp://www1.example.jp/other\tタイトル\t4\t8"));
			// A config without a URL, or no config at all, is equal to none and hashes.
			Assert.False(line.Equals(null));
			Assert.False(new DownloadConfig.URLConfig().Equals(line));
			// A config with a null URL must still give a hash code and not match the entry.
			Assert.DoesNotContain(new DownloadConfig.URLConfig(), new HashSet<DownloadConfig.URLConfig> { line });
		}

		[Theory]
		[InlineData("editx", ".html", "/editx/5.html")]
		[InlineData("/editx/", "html", "/editx/5.html")]
		[InlineData("/edit", "htm", "/edit/5.htm")]
		[InlineData("edit/", ".php", "/edit/5.php")]
		public void DownloadPathJoinsEditPathPageAndExtension(string editX, string extension, string path)
		{
			var url = new DownloadConfig.URLConfig("True\thttp://www1.example.jp/site");
			url.editX = editX;
			url.extension = extension;
			Assert.Equal("http://www1.example.jp/site" + path, url.GetDownloadPath(5));
		}
	}

	public class WikiToolIOTests : IDisposable
	{
		/// <summary>
		/// The trailing "/" lets the expected names be built by plain concatenation.
		/// </summary>
		readonly string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";

		public WikiToolIOTests()
		{
			Directory.CreateDirectory(directory);
		}

		public void Dispose()
		{
			Directory.Delete(directory, true);
		}

		[Fact]
		public void WorkingFilesGetFreeAndSafeNames()
		{
			foreach (var expected in new[] { "log.log", "log(1).log", "log(2).log" })
			{
				var name = WikiToolIO.CreateWorkingFile(directory, "log", "log");
				Assert.Equal(directory + expected, name);
				// Writing each file makes its name taken, so the next call moves on to the next
				// numbered name.
				File.WriteAllText(name, "");
			}
			// The slash in a name becomes a fullwidth solidus so the name stays a single file
			// name. An extension given with its dot is not doubled.
			Assert.Equal(directory + "a／b.txt", WikiToolIO.CreateWorkingFile(directory, "a/b", ".txt"));
		}
	}
}
