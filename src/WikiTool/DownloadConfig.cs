/*
 * Holds the wiki sites to download and the save folder, and reads and writes them as XML. The root
 * element holds urlList/url elements, whose attributes map by reflection onto URLConfig
 * properties, and a saveDirectory element with a path attribute. URLConfig builds each page's
 * download address from the site URL, an edit-path segment, a page number and an extension.
 * WikiToolIO keeps one hidden instance behind static methods. That instance owns a temporary
 * working folder, hands out file and folder paths inside it with forbidden file-name characters
 * replaced, and deletes the folder when a new one is made or the instance is finalized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using mshtml;
namespace WikiTool
{
	public class DownloadConfig
	{
		public List<URLConfig> urlList { get; set; }
		public string SaveDirectory { get; set; }
		public DownloadConfig()
		{
			urlList = new List<URLConfig>();
		}
		/// <summary>
		/// Replaces urlList with every url element found under a urlList anywhere below the root.
		/// SaveDirectory comes from the first saveDirectory path attribute.
		/// </summary>
		public void Load(string fileName)
		{
			var xmldoc = new System.Xml.XmlDocument();
			xmldoc.Load(fileName);
			urlList = new List<URLConfig>();
			var nodes = xmldoc.DocumentElement.SelectNodes("descendant::urlList/url");
			foreach (System.Xml.XmlNode urlNode in nodes)
			{
				var urlConfig = new URLConfig();
				foreach (System.Xml.XmlAttribute attribute in urlNode.Attributes)
				{
					// GetProperty returns null for an attribute with no matching property; such an
					// attribute is skipped.
					var property = urlConfig.GetType().GetProperty(attribute.Name);
					if (property == null)
					{
						continue;
					}
					// URL has a private setter, so its text goes through SetURL, which rebuilds it
					// from the wikiURL pattern instead of taking it as written.
					if (property.Name == "URL")
					{
						urlConfig.SetURL(attribute.Value);
					}
					else if (property.CanWrite)
					{
						// Convert.ChangeType turns the attribute text into the property type, for
						// example "3" into the int 3 for Start or "True" into true for Enable.
						// Text that cannot convert throws and ends the load.
						property.SetValue(urlConfig, Convert.ChangeType(attribute.Value, property.PropertyType), null);
					}
				}
				urlList.Add(urlConfig);
			}
			var saveDir = xmldoc.DocumentElement.SelectSingleNode("descendant::saveDirectory/@path");
			if (saveDir == null)
			{
				// Without a saveDirectory node this is the executable's folder.
				SaveDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
				return;
			}
			SaveDirectory = saveDir.Value;
		}
		/// <summary>
		/// Writes every public property of each URLConfig as an attribute, with null values as
		/// empty strings, so Load can read the file back. An existing file at the path is deleted
		/// before the save.
		/// </summary>
		public void Save(string fileName)
		{
			var xmldoc = new System.Xml.XmlDocument();
			xmldoc.AppendChild(xmldoc.CreateElement("config"));
			var urlListNode = xmldoc.CreateElement("urlList");
			xmldoc.DocumentElement.AppendChild(urlListNode);
			foreach (var urlConfig in urlList)
			{
				System.Xml.XmlNode urlNode = xmldoc.CreateElement("url");
				urlListNode.AppendChild(urlNode);
				foreach (var property in urlConfig.GetType().GetProperties())
				{
					var attribute = xmldoc.CreateAttribute(property.Name);
					attribute.Value = (property.GetValue(urlConfig, null) == null) ? "" : property.GetValue(urlConfig, null).ToString();
					urlNode.Attributes.Append(attribute);
				}
			}
			System.Xml.XmlNode saveDir = xmldoc.CreateElement("saveDirectory");
			xmldoc.DocumentElement.AppendChild(saveDir);
			var attr = xmldoc.CreateAttribute("path");
			attr.Value = SaveDirectory;
			saveDir.Attributes.Append(attr);
			if (System.IO.File.Exists(fileName))
			{
				System.IO.File.Delete(fileName);
			}
			xmldoc.Save(fileName);
		}
		public class URLConfig
		{
			/// <summary>
			/// Backing field for URL. SetURL writes it directly, which bypasses the private
			/// setter's rewriting.
			/// </summary>
			Uri url;
			public override string ToString()
			{
				if (!String.IsNullOrEmpty(Title))
				{
					return Title;
				}
				else if (URL != null)
				{
					return URL.ToString();
				}
				else
				{
					return "(無効なURL設定)";
				}
			}
			public bool Enable { get; set; }
			public Uri URL { get { return url; } private set { if (value != null) { try { this.url = new Uri("http://" + value.Host + "/" + value.PathAndQuery.Split('/')[1]); } catch { url = value; } } else { url = null; } } }
			public void SetURL(string urlText)
			{
				if (String.IsNullOrEmpty(urlText))
				{
					url = null;
					return;
				}
				Match m = Regex.Match(urlText, Properties.Settings.Default.wikiURL);
				if (m.Success)
				{
					url = new Uri("http://" + m.Groups["hostName"].Value + "/" + m.Groups["siteName"].Value);
				}
				else
				{
					url = null;
				}
			}
			public string Title { get; set; }
			public int Start { get; set; }
			public int End { get; set; }
			public string editX { get; set; }
			public string textAreaID { get; set; }
			public string extension { get; set; }
			public string encoding { get; set; }
			/// <summary>
			/// End -1 is read by the downloader as having no last page, and Start 1 is the first
			/// page number fetched.
			/// </summary>
			public URLConfig()
			{
				Enable = true;
				Start = 1;
				End = -1;
				editX = "editx";
				textAreaID = "tarea_wiki";
				extension = ".html";
				encoding = "utf-8";
			}
			/// <summary>
			/// Parses one tab-separated line whose fields are, in order, Enable, URL, Title, Start
			/// and End. The URL passes through the private setter, so it is cut down to the host
			/// and first segment. The last four settings get the same values as in the
			/// parameterless constructor.
			/// </summary>
			public URLConfig(string s)
			{
				var args = s.Split('\t');
				if (args.Length > 0)
				{
					bool e = true;
					bool.TryParse(args[0], out e);
					Enable = e;
				}
				if (args.Length > 1)
				{
					URL = new Uri(args[1]);
				}
				if (args.Length > 2)
				{
					Title = args[2];
				}
				if (args.Length > 3)
				{
					int s1 = 1;
					int.TryParse(args[3], out s1);
					Start = s1;
				}
				if (args.Length > 4)
				{
					int e1 = -1;
					int.TryParse(args[4], out e1);
					End = e1;
				}
				editX = "editx";
				textAreaID = "tarea_wiki";
				extension = ".html";
				encoding = "utf-8";
			}
			/// <summary>
			/// Equality and hash use URL only, so two configs for the same site count as
			/// duplicates; a null obj is never equal.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj != null && obj.GetType() == this.GetType())
				{
					return Object.Equals(URL, ((URLConfig)obj).URL);
				}
				return false;
			}
			public override int GetHashCode()
			{
				return (URL == null) ? 0 : URL.GetHashCode();
			}
			public string GetDownloadPath(int i)
			{
				string result = (URL == null) ? null : URL.ToString();
				if (String.IsNullOrEmpty(result))
				{
					return null;
				}
				if (result.EndsWith("/") && editX.StartsWith("/"))
				{
					result += editX.Substring(1);
				}
				else if ((!result.EndsWith("/")) && (!editX.StartsWith("/")))
				{
					result += "/" + editX;
				}
				else
				{
					result += editX;
				}
				if (result.EndsWith("/"))
				{
					result += i.ToString();
				}
				else
				{
					result += "/" + i.ToString();
				}
				if (this.extension.StartsWith("."))
				{
					result += this.extension;
				}
				else
				{
					result += "." + this.extension;
				}
				return result;
			}
		}
	}

	public class WikiToolIO
	{
		private string currentDirectoryName;
		/// <summary>
		/// Holds every character the platform forbids in file names. zenkaku holds its StrConv Wide
		/// conversion, and GetSafeFileName pairs the two strings index by index.
		/// </summary>
		private string hankaku;
		private string zenkaku;

		private WikiToolIO()
		{
			currentDirectoryName = null;
			hankaku = new string(System.IO.Path.GetInvalidFileNameChars());
			zenkaku = Strings.StrConv(hankaku, VbStrConv.Wide, 0);
		}
		/// <summary>
		/// Removes the current working directory and its contents when the instance is finalized.
		/// Failures are ignored.
		/// </summary>
		~WikiToolIO()
		{
			if (!String.IsNullOrEmpty(currentDirectoryName))
			{
				if (System.IO.Directory.Exists(currentDirectoryName))
				{
					try
					{
						System.IO.Directory.Delete(currentDirectoryName, true);
					}
					catch
					{
					}
				}
			}
		}
		/// <summary>
		/// Replaces each forbidden character with the character at the same index in zenkaku.
		/// </summary>
		static string GetSafeFileName(string input)
		{
			for (var i = 0; i < io.hankaku.Length; i++)
			{
				input = input.Replace(io.hankaku[i], io.zenkaku[i]);
			}
			return input;
		}
		public static string GetCurrentWorkingDirectoryName()
		{
			return io.currentDirectoryName;
		}
		/// <summary>
		/// Creates the working directory on first use. The returned subfolder path ends with a
		/// backslash, so callers can append file names directly.
		/// </summary>
		public static string CreateWorkingDirectory(string dirName)
		{
			if (String.IsNullOrEmpty(io.currentDirectoryName)) GetNextWorkingDirectoryName();
			var fName = GetSafeFileName(dirName);
			System.IO.Directory.CreateDirectory(io.currentDirectoryName + fName);
			return io.currentDirectoryName + fName + "\\";
		}
		/// <summary>
		/// Throws on a null or empty extension. Unlike the three-argument overload, it places the
		/// file directly in the working directory and does not check for an existing file.
		/// </summary>
		public static string CreateWorkingFile(string fileName, string extension)
		{
			if (String.IsNullOrEmpty(extension))
			{
				throw new ArgumentException("extension");
			}
			if (extension[0] == '.')
			{
				return io.currentDirectoryName + GetSafeFileName(fileName) + extension;
			}
			return io.currentDirectoryName + GetSafeFileName(fileName) + "." + extension;
		}
		/// <summary>
		/// Returns a path no existing file uses by putting a counter before the extension. For
		/// example, with page.txt and page(1).txt present, the loop reaches i=2 and returns
		/// page(2).txt. directoryName must end with a separator.
		/// </summary>
		public static string CreateWorkingFile(string directoryName, string fileName, string extension)
		{
			if (String.IsNullOrEmpty(extension))
			{
				throw new ArgumentException("extension");
			}
			if (extension[0] != '.')
			{
				extension = "." + extension;
			}
			var fName = GetSafeFileName(fileName);
			if (!System.IO.File.Exists(directoryName + fName + extension))
			{
				return directoryName + fName + extension;
			}
			int i = 1;
			fName += "(" + i + ")";
			while (System.IO.File.Exists(directoryName + fName + extension))
			{
				i += 1;
				fName = Regex.Replace(fName, "\\([0-9]+\\)$", "(" + i + ")");
			}
			return directoryName + fName + extension;
		}
		/// <summary>
		/// Deletes the previous working directory, ignoring failures. It then creates a folder
		/// named by a GUID in N format under the temp path, drawing new GUIDs until the name is
		/// unused, and returns a path that ends with a backslash.
		/// </summary>
		public static string GetNextWorkingDirectoryName()
		{
			if (!String.IsNullOrEmpty(io.currentDirectoryName))
			{
				if (System.IO.Directory.Exists(io.currentDirectoryName))
				{
					try
					{
						System.IO.Directory.Delete(io.currentDirectoryName, true);
					}
					catch
					{
					}
				}
			}
			var tempPath = System.IO.Path.GetTempPath();
			// Adds a backslash only when the temp path does not already end with one.
			var pathDelimiter = tempPath[tempPath.Length - 1] == '\\' ? "" : "\\";
			var g = Guid.NewGuid();
			for (; ; )
			{
				var tempDirectoryName = g.ToString("N") + "\\";
				if (!System.IO.Directory.Exists(tempPath + pathDelimiter + tempDirectoryName))
				{
					System.IO.Directory.CreateDirectory(tempPath + pathDelimiter + tempDirectoryName);
					io.currentDirectoryName = tempPath + pathDelimiter + tempDirectoryName;
					return io.currentDirectoryName;
				}
				g = Guid.NewGuid();
			}
		}
		/// <summary>
		/// The static initializer creates the single instance that every static method reads.
		/// </summary>
		private static WikiToolIO io = new WikiToolIO();
	}
}
