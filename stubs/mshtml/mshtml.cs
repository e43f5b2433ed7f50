// Stand-in for the Windows MSHTML COM library (mshtml), which can't be had outside Windows.
// It holds only the members that WikiTool calls and hands the parsing on to HtmlAgilityPack.
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace mshtml
{
	public interface IHTMLDocument2
	{
		void write(params object[] psarray);
	}

	public interface IHTMLElement
	{
		string tagName { get; }
		string innerHTML { get; }
		string innerText { get; }
	}

	public class HTMLDocument : IHTMLDocument2
	{
		HtmlDocument document = new HtmlDocument();

		public void write(params object[] psarray)
		{
			// Each call replaces the whole parsed document with the joined arguments in this stub,
			// whereas MSHTML's write adds to the document being written.
			document.LoadHtml(string.Concat(psarray));
		}

		public IHTMLElement body
		{
			get { return HTMLElement.Create(document.DocumentNode.SelectSingleNode("//body")); }
		}

		public string title
		{
			get
			{
				var node = document.DocumentNode.SelectSingleNode("//title");
				return node == null ? "" : HtmlEntity.DeEntitize(node.InnerText);
			}
		}

		public IHTMLElement getElementById(string v)
		{
			return HTMLElement.Create(document.GetElementbyId(v));
		}

		public IEnumerable<IHTMLElement> getElementsByName(string v)
		{
			return document.DocumentNode.Descendants()
				.Where(node => node.GetAttributeValue("name", null) == v)
				.Select(HTMLElement.Create).ToList();
		}

		public IEnumerable<IHTMLElement> links
		{
			get
			{
				// Only anchors with an href are listed in this stub; the DOM links collection that
				// MSHTML follows also holds area elements with an href.
				return document.DocumentNode.Descendants("a")
					.Where(node => node.Attributes.Contains("href"))
					.Select(HTMLElement.Create).ToList();
			}
		}
	}

	public class HTMLDocumentClass : HTMLDocument
	{
	}

	/// <summary>
	/// An element of the document; input and anchor elements come as their own classes.
	/// </summary>
	public class HTMLElement : IHTMLElement
	{
		protected readonly HtmlNode node;

		internal HTMLElement(HtmlNode node)
		{
			this.node = node;
		}

		internal static IHTMLElement Create(HtmlNode node)
		{
			if (node == null)
			{
				return null;
			}
			switch (node.Name)
			{
				case "input":
					return new HTMLInputElementClass(node);
				case "a":
					return new HTMLAnchorElementClass(node);
				default:
					return new HTMLElement(node);
			}
		}

		public string tagName
		{
			get { return node.Name.ToUpperInvariant(); }
		}

		public string innerHTML
		{
			get { return node.InnerHtml; }
		}

		public string innerText
		{
			get { return HtmlEntity.DeEntitize(node.InnerText); }
		}
	}

	public class HTMLInputElementClass : HTMLElement
	{
		internal HTMLInputElementClass(HtmlNode node) : base(node)
		{
		}

		public string defaultValue
		{
			get { return HtmlEntity.DeEntitize(node.GetAttributeValue("value", "")); }
		}
	}

	public class HTMLAnchorElementClass : HTMLElement
	{
		internal HTMLAnchorElementClass(HtmlNode node) : base(node)
		{
		}

		public string href
		{
			get { return HtmlEntity.DeEntitize(node.GetAttributeValue("href", "")); }
		}
	}
}
