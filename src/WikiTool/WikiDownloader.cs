/*
 * Downloads wiki page source for each configured site on a background worker and packs the results
 * into zip files. For each enabled site with a title, Download fetches numbered edit pages and
 * finds the source text area. It writes that text to a file in a per-site folder under
 * WikiToolIO's working directory, with a tab-separated log beside it. Progress reaches the form
 * through ReportProgress with a LoggingState code. The form's IsDownloading flag is checked
 * between sites, between pages and during retry waits so a stop takes effect early. SaveWikiPages
 * then zips each site folder into a timestamped folder under the save path.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using Microsoft.VisualBasic;
using mshtml;
using System.Text.RegularExpressions;
using System.Threading;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

namespace WikiTool
{
	public class WikiDownloader
	{
		public WikiDownloader()
		{
			
		}

		/// <summary>
		/// Returns the working directory, which holds one folder per site, for SaveWikiPages. A
		/// site stops after more than five failures in a row, because each saved page resets error
		/// to 0.
		/// </summary>
		public string Download(DownloadConfig config, BackgroundWorker downloadWorker, DownloadForm form)
		{
			using (var wc = new WebClient())
			{
				foreach (var url in config.urlList)
				{
					if (!form.IsDownloading)
					{
						break;
					}
					wc.Encoding = Encoding.GetEncoding(url.encoding);
					if (url.Enable == false)
					{
						downloadWorker.ReportProgress((int)DownloadForm.LoggingState.Disable, url);
						continue;
					}
					string title = url.Title;
					if (String.IsNullOrEmpty(title))
					{
						downloadWorker.ReportProgress((int)DownloadForm.LoggingState.Skip, url);
						continue;
					}
					string CurrentDownloadDirectory = WikiToolIO.CreateWorkingDirectory(title);
					int error = 0;
					int start = url.Start;
					// With no end (-100) the loop runs until errors or cancellation stop it; a
					// Start greater than End fetches nothing.
					int end = (url.End < 0) ? (-100) : url.End;
					string logFile = WikiToolIO.CreateWorkingFile(CurrentDownloadDirectory, "download", ".log");
					using (var logWriter = new StreamWriter(logFile))
					{
						StartLogging(logWriter, url.URL, title, start, end, downloadWorker);
						for (var i = start; end < 0 || i <= end; i++)
						{
							if (!form.IsDownloading)
							{
								break;
							}
							// A 300 ms pause comes before each page request.
							Thread.Sleep(300);
							string fileTitle = "";
							try
							{
								var downloadUrlPath = url.GetDownloadPath(i);
								if (String.IsNullOrEmpty(downloadUrlPath))
								{
									break;
								}
								string downloadedHTML = "";
								// Two attempts; after the second failure a longer wait, ended early by a
								// stop, happens before the page is logged as failed.
								for (int t = 0; t < 2; t++)
								{
									try
									{
										downloadedHTML = wc.DownloadString(downloadUrlPath);
										break;
									}
									catch
									{
										if (t == 0)
										{
											Thread.Sleep(1500);
										}
										else
										{
											for (int w = 0; w < 50 && form.IsDownloading; w++)
											{
												Thread.Sleep(100);
											}
										}
									}
								}
								// downloadedHTML stays empty when both attempts failed or the
								// response was empty, and either case counts as one failure.
								if (String.IsNullOrEmpty(downloadedHTML))
								{
									ErrorLogging(logWriter, downloadUrlPath, downloadWorker);
									error++;
									if (error > 5)
									{
										break;
									}
									continue;
								}
								// The HTML is parsed by writing it into an MSHTML document, and a
								// page without a body counts as a failure.
								HTMLDocument wikiPage = new HTMLDocumentClass();
								IHTMLDocument2 doc = (IHTMLDocument2)wikiPage;
								doc.write(downloadedHTML);
								if (wikiPage.body == null)
								{
									ErrorLogging(logWriter, downloadUrlPath, downloadWorker);
									error++;
								}
								else
								{
									// The element with the configured textAreaID is used first.
									// Otherwise the first textarea named source is used, and the
									// log records which id held the text.
									var matchingElement = wikiPage.getElementById(url.textAreaID);
									if (matchingElement != null)
									{
										fileTitle = GetPageTitle(title, wikiPage, i);
										var textWriterFileName = WikiToolIO.CreateWorkingFile(CurrentDownloadDirectory, fileTitle, ".txt");
										using (var wikiTextWriter = new StreamWriter(textWriterFileName))
										{
											wikiTextWriter.Write(matchingElement.innerHTML);
											error = 0;
											SuccessLogging(logWriter, downloadUrlPath, fileTitle, Path.GetFileName(textWriterFileName), url.textAreaID, downloadWorker);
										}
									}
									else
									{
										bool found = false;
										var matchres = wikiPage.getElementsByName("source");
										foreach (IHTMLElement element in matchres)
										{
											if (String.Compare(element.tagName, "textarea", true) == 0)
											{
												fileTitle = GetPageTitle(title, wikiPage, i);
												var textWriterFileName = WikiToolIO.CreateWorkingFile(CurrentDownloadDirectory, fileTitle, ".txt");
												using (var wikiTextWriter = new StreamWriter(textWriterFileName))
												{
													wikiTextWriter.Write(element.innerHTML);
													error = 0;
													SuccessLogging(logWriter, downloadUrlPath, fileTitle, Path.GetFileName(textWriterFileName), "source", downloadWorker);
												}
												found = true;
												break;
											}
										}
										if (!found)
										{
											ErrorLogging(logWriter, downloadUrlPath, downloadWorker);
											error++;
										}
									}
								}
								if (error > 5)
								{
									break;
								}
							}
							catch (Exception ex)
							{
								// Any unexpected exception is logged as a failure and ends the current
								// site only.
								ErrorLogging(logWriter, url.GetDownloadPath(i) + "\t" + ex.Message, downloadWorker);
								break;
							}
						}
					}
				}
				return WikiToolIO.GetCurrentWorkingDirectoryName();
			}
		}
		/// <summary>
		/// Writes a tab-separated log line: status, URL, page title, file name and element id.
		/// Flush writes each line to disk as soon as it is logged.
		/// </summary>
		private void SuccessLogging(StreamWriter logWriter, string downloadUrlPath, string pageTitle, string fileName, string id, BackgroundWorker downloadWorker)
		{
			logWriter.WriteLine("ダウンロード成功\t" + downloadUrlPath + "\t" + pageTitle + "\t" + fileName + "\t" + id);
			logWriter.Flush();
			downloadWorker.ReportProgress((int)DownloadForm.LoggingState.Success, "成功 : " + downloadUrlPath);
		}
		private void ErrorLogging(StreamWriter logWriter, string downloadUrlPath, BackgroundWorker downloadWorker)
		{
			logWriter.WriteLine("ダウンロード失敗\t" + downloadUrlPath);
			logWriter.Flush();
			downloadWorker.ReportProgress((int)DownloadForm.LoggingState.Error, "失敗 : " + downloadUrlPath);
		}
		/// <summary>
		/// Writes nothing for a site without a URL or title. An end below zero is logged as running
		/// to the last page.
		/// </summary>
		private void StartLogging(StreamWriter logWriter, Uri uri, string wikiTitle, int start, int end, BackgroundWorker downloadWorker)
		{
			if (uri == null || String.IsNullOrEmpty(wikiTitle))
			{
				return;
			}
			logWriter.WriteLine(wikiTitle + "(" + uri.ToString() + ") のダウンロードを開始します。");
			if (end < 0)
			{
				logWriter.WriteLine("ダウンロード範囲 : " + start + " ～ 終了まで");
			}
			else
			{
				logWriter.WriteLine("ダウンロード範囲 : " + start + " ～ " + end + "まで");
			}
			downloadWorker.ReportProgress((int)DownloadForm.LoggingState.Start, wikiTitle + "(" + uri.ToString() + ") のダウンロードを開始します。");
		}
		/// <summary>
		/// Uses the default value of an input named pagename if there is one. Otherwise it takes
		/// the document title with the site title removed from its start, so site Foo and title
		/// "Foo - Bar" give " - Bar". An empty title falls back to a name like "Foo - 3".
		/// </summary>
		private string GetPageTitle(string wikiTitle, HTMLDocument htmlDocument, int i)
		{
			foreach (IHTMLElement element in htmlDocument.getElementsByName("pagename"))
			{
				if (element.GetType() == typeof(HTMLInputElementClass))
				{
					return ((HTMLInputElementClass)element).defaultValue;
				}
			}
			string title = htmlDocument.title;
			if (String.IsNullOrEmpty(title))
			{
				return wikiTitle + " - " + i;
			}
			else
			{
				return Regex.Replace(title, "^" + Regex.Escape(wikiTitle), "");
			}
		}

		/// <summary>
		/// Zips each site folder under tempDirectory next to itself, recursively and keeping empty
		/// folders. It then moves the zip, named after the folder, into the timestamped folder.
		/// </summary>
		public void SaveWikiPages(string tempDirectory, string savePath)
		{
			// The escaped slashes in the format make the folder path savePath/timestamp/.
			var nowTime = DateTime.Now.ToString(@"\/yyyy年MM月dd日-HH時mm分ss秒\/");
			Directory.CreateDirectory(savePath + nowTime);
			var downloadedDocuments = Directory.GetDirectories(tempDirectory);
			foreach(var directory in downloadedDocuments)
			{
				var zipFilePath = directory + ".zip";
				var fastZip = new FastZip();
				fastZip.CreateEmptyDirectories = true;
				fastZip.UseZip64 = UseZip64.Dynamic;
				fastZip.CreateZip(zipFilePath, directory, true, null, null);
				File.Move(zipFilePath, savePath + nowTime + Path.GetFileName(zipFilePath));
			}
		}
	}
}
