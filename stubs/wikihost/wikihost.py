#!/usr/bin/env python3
"""Stand-in for the wiki host that the program downloads from; it can't be reached from here.

Serves the wikis of a folder on 127.0.0.1, answering only what the program asks:
  GET /<site> and /<site>/       the top page, titled "<wiki name> - トップページ"
  GET /<site>/editx/<n>.html     the edit page of page n, with its source in a textarea
Anything else is 404.

The folder holds one folder a wiki, named by its site: wiki.txt holds the wiki's name and
pages/<n>.txt page n, its first line the page name and the rest its source. A page stored as
pages/<n>.noarea.txt gets an edit page without the text area.

Usage: wikihost.py [port] [folder]   (port 80, folder sample/ beside this file by default)
"""
import html
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

ROOT = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "sample")


def read(path):
    with open(path, encoding="utf-8") as f:
        return f.read()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        m = re.fullmatch(r"/([^/]+)(?:/|/editx/([0-9]+)\.html)?", self.path)
        site = m and os.path.join(ROOT, m.group(1))
        if not site or not os.path.isfile(os.path.join(site, "wiki.txt")):
            return self.send_error(404)
        name = html.escape(read(os.path.join(site, "wiki.txt")).strip())
        if m.group(2) is None:
            return self.reply("<html><head><title>%s - トップページ</title></head><body><a href=\"/%s/\">%s</a></body></html>"
                              % (name, html.escape(m.group(1)), name))
        page = os.path.join(site, "pages", m.group(2))
        area = os.path.isfile(page + ".txt")
        if not area and not os.path.isfile(page + ".noarea.txt"):
            return self.send_error(404)
        page_name, _, source = read(page + (".txt" if area else ".noarea.txt")).partition("\n")
        page_name = html.escape(page_name)
        body = "<input type=\"hidden\" name=\"pagename\" value=\"%s\">" % page_name
        if area:
            body += "<textarea id=\"tarea_wiki\" name=\"source\">%s</textarea>" % html.escape(source)
        self.reply("<html><head><title>%s - %s</title></head><body><form>%s</form></body></html>" % (name, page_name, body))

    def reply(self, text):
        data = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 80
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
