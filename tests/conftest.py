"""Starts the site with start.sh on a copy of site/ and a fresh database, and drives it as a browser does."""
import html
import http.cookiejar
import os
import re
import shutil
import socket
import sqlite3
import subprocess
import time
import urllib.error
import urllib.parse
import urllib.request

import pytest

TOP = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))


class Site:
    def __init__(self, root, port):
        self.root, self.base = root, "http://127.0.0.1:%d/" % port
        self.db = os.path.join(root, "run", "appdata.sqlite3")

    def path(self, *parts):
        return os.path.join(self.root, "site", *parts)

    def sql(self, statement, *args):
        db = sqlite3.connect(self.db, timeout=10)
        try:
            rows = db.execute(statement, args).fetchall()
            db.commit()
            return rows
        finally:
            db.close()

    def browser(self, login=True):
        b = Browser(self.base)
        if login:
            b.submit("default.aspx", {"TextBox1": "admin", "TextBox2": "admin"})
        return b


class Browser:
    """Keeps the session cookie; submit() posts a page back with its hidden fields, as a click does."""

    def __init__(self, base):
        class Stay(urllib.request.HTTPRedirectHandler):
            def redirect_request(self, *args, **kwargs):
                return None
        self.base = base
        self.opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()), Stay)

    def open(self, url, data=None):
        try:
            r = self.opener.open(urllib.parse.urljoin(self.base, url), data, timeout=60)
        except urllib.error.HTTPError as e:
            r = e
        body = r.read().decode("utf-8", "replace")
        location = r.headers.get("Location")
        return r.status, (urllib.parse.urljoin(urllib.parse.urljoin(self.base, url), location) if location else None), body

    def get(self, url):
        return self.open(url)

    def fields(self, body):
        fields = dict(re.findall(r'<input type="hidden" name="(__\w+)" id="__\w+" value="([^"]*)"', body))
        for tag in re.findall(r"<input [^>]*>", body):
            name, value = re.search(r'name="([^"]+)"', tag), re.search(r'value="([^"]*)"', tag)
            if name and 'type="submit"' not in tag and not name.group(1).startswith("__"):
                fields[name.group(1)] = html.unescape(value.group(1)) if value else ""
        for name, attributes, inner in re.findall(r'<select name="([^"]+)"([^>]*)>(.*?)</select>', body, re.S):
            # A list box with nothing selected sends nothing; a drop-down list sends its first item.
            chosen = re.search(r'<option selected="selected" value="([^"]*)"', inner)
            if not chosen and "size=" not in attributes:
                chosen = re.search(r'<option[^>]*value="([^"]*)"', inner)
            if chosen:
                fields[name] = chosen.group(1)
        for name, text in re.findall(r'<textarea [^>]*name="([^"]+)"[^>]*>(.*?)</textarea>', body, re.S):
            fields[name] = html.unescape(text).lstrip("\r\n")
        return fields

    def submit(self, url, values, button="Button1", sender=None):
        """GETs the page, then posts its form with these values changed and the button pressed (by sender if given)."""
        status, _, body = self.get(url)
        assert status == 200, body
        fields = self.fields(body)
        fields.update(values)
        fields[button] = "x"
        action = re.search(r'<form method="post" action="([^"]*)"', body).group(1).replace("&amp;", "&")
        return (sender or self).open(urllib.parse.urljoin(urllib.parse.urljoin(self.base, url), action), urllib.parse.urlencode(fields).encode())


def free_port():
    with socket.socket() as s:
        s.bind(("127.0.0.1", 0))
        return s.getsockname()[1]


@pytest.fixture(scope="session")
def site(tmp_path_factory):
    root = str(tmp_path_factory.mktemp("site"))
    shutil.copytree(os.path.join(TOP, "site"), os.path.join(root, "site"),
                    ignore=shutil.ignore_patterns("news", "downloads", "shops", "user_files"))
    port = free_port()
    env = dict(os.environ, PORT=str(port), SITE=os.path.join(root, "site"), DATA=os.path.join(root, "run"))
    server = subprocess.Popen(["bash", os.path.join(TOP, "start.sh")], env=env)
    s = Site(root, port)
    for _ in range(120):
        try:
            if s.browser(login=False).get("default.aspx")[0] == 200:
                break
        except OSError:
            pass
        assert server.poll() is None, "start.sh ended"
        time.sleep(0.5)
    yield s
    server.terminate()
    server.wait(30)


@pytest.fixture
def admin(site):
    return site.browser()
