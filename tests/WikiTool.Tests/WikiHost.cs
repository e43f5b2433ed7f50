/*
 * Serves wiki-like HTML pages from a dictionary over HttpListener on a free localhost port, for
 * the tests, and records each requested path. The constructor also points the program's wikiURL
 * setting at this port, so the program accepts these addresses. AddWiki and AddPage build a top
 * page titled "name - トップページ" and edit pages carrying a hidden pagename input and the given
 * textarea markup. Field and Call reach private members of the forms by reflection. Test
 * parallelism is turned off because the setting and the forms are process-wide.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms and the wikiURL setting are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WikiTool.Tests
{
	/// <summary>
	/// A small wiki host on 127.0.0.1 for the tests; the wikiURL setting is pointed at it.
	/// </summary>
	sealed class WikiHost : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
		/// <summary>
		/// The serving thread adds to Requests and reads Pages while holding the lock on Requests.
		/// </summary>
		public readonly List<string> Requests = new List<string>();
		public readonly string Root;

		static WikiHost()
		{
			// An exception in a form's handler fails the test instead of opening a dialog.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
		}

		public WikiHost()
		{
			// Port 0 lets the system pick a free port, which is then released and given to the
			// listener.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Root = "http://localhost:" + port;
			listener.Prefixes.Add(Root + "/");
			listener.Start();
			Properties.Settings.Default.wikiURL = @"http://(?<hostName>localhost:" + port + @")/(?<siteName>[^/]+)";
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				for (; ; )
				{
					// GetContext blocks. Once Dispose closes the listener it throws, and the empty
					// catch ends this background thread quietly.
					var context = listener.GetContext();
					string page;
					lock (Requests)
					{
						Requests.Add(context.Request.RawUrl);
						Pages.TryGetValue(context.Request.RawUrl, out page);
					}
					// An unknown path gets a 404 with an empty body.
					context.Response.StatusCode = page == null ? 404 : 200;
					var data = Encoding.UTF8.GetBytes(page ?? "");
					context.Response.ContentType = "text/html; charset=utf-8";
					context.Response.OutputStream.Write(data, 0, data.Length);
					context.Response.Close();
				}
			}
			catch (Exception)
			{
			}
		}

		public void AddWiki(string site, string name)
		{
			Pages["/" + site] = "<html><head><title>" + name + " - トップページ</title></head><body></body></html>";
		}

		public void AddPage(string site, int n, string wikiName, string pageName, string textArea)
		{
			// The page name is HTML-encoded into the value attribute, and the input's defaultValue
			// decodes it.
			Pages["/" + site + "/editx/" + n + ".html"] = "<html><head><title>" + wikiName + " - " + pageName + "</title></head><body>"
				+ "<input type=\"hidden\" name=\"pagename\" value=\"" + WebUtility.HtmlEncode(pageName) + "\">" + textArea + "</body></html>";
		}

		public void Dispose()
		{
			listener.Close();
		}

		public static T Field<T>(object target, string name)
		{
			// Only non-public instance fields declared on the target's runtime type are found. A
			// wrong name gives a null FieldInfo and so a NullReferenceException.
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		public static void Call(object target, string name, params object[] args)
		{
			// An exception thrown by the invoked handler arrives wrapped in a
			// TargetInvocationException.
			target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}
	}
}
