#!/usr/bin/env python3
"""STAND-IN for the video site's servers and the program's own servers, which can't be reached
here. One HTTP server on 127.0.0.1: the program and the tests send every request to it through
http_proxy, so each arrives in proxy form with its full URL, and the reply is computed from that
URL and the data folder beside this file. The media are made by ffmpeg at the first start.

    python3 stubs/site/server.py [PORT]      (default 18080)
"""
import hashlib, json, os, re, subprocess, sys, threading, time, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
DATA = os.path.join(HERE, "data")
MEDIA = os.path.join(HERE, "media")  # made at start, not committed
LOCK = threading.Lock()


def load(name):
    with open(os.path.join(DATA, name), encoding="utf-8") as f:
        return json.load(f)


def make_media():
    """Small real media for every stream the data names: ffmpeg test pictures and tones."""
    os.makedirs(MEDIA, exist_ok=True)
    for name, seconds in load("media.json").items():
        path = os.path.join(MEDIA, name)
        if os.path.exists(path):
            continue
        ext = os.path.splitext(name)[1]
        if ext == ".mp3":
            args = ["-f", "lavfi", "-i", "sine=frequency=440:duration=%d" % seconds, "-c:a", "libmp3lame"]
        else:
            args = ["-f", "lavfi", "-i", "testsrc=duration=%d:size=160x120:rate=10" % seconds,
                    "-f", "lavfi", "-i", "sine=frequency=660:duration=%d" % seconds, "-shortest"]
            args += ["-c:v", "flv1", "-c:a", "mp3"] if ext == ".flv" else ["-c:v", "mpeg4", "-c:a", "aac"]
        subprocess.run(["ffmpeg", "-y", "-loglevel", "error", *args, path + ext], check=True)
        os.replace(path + ext, path)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, fmt, *args):
        if os.environ.get("SITE_LOG"):
            sys.stderr.write(fmt % args + "\n")

    def target(self):
        url = urllib.parse.urlsplit(self.path if "://" in self.path else "http://" + self.headers.get("Host", "") + self.path)
        return url.hostname or "", url.path, urllib.parse.parse_qs(url.query, keep_blank_values=True), url.query

    def body(self):
        n = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(n).decode("utf-8", "replace") if n else ""

    def send(self, data, status=200, ctype="text/html; charset=utf-8", headers=()):
        if isinstance(data, str):
            data = data.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        for k, v in headers:
            self.send_header(k, v)
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(data)

    def send_file(self, path, ctype="application/octet-stream"):
        """A file with HTTP byte ranges."""
        if not os.path.isfile(path):
            return self.send("not found", 404)
        size = os.path.getsize(path)
        start, end = 0, size - 1
        m = re.match(r"bytes=(\d*)-(\d*)$", self.headers.get("Range", ""))
        if m and (m.group(1) or m.group(2)):
            if m.group(1):
                start = int(m.group(1))
                end = min(int(m.group(2)), size - 1) if m.group(2) else size - 1
            else:
                start = max(size - int(m.group(2)), 0)
            if start > end:
                return self.send("", 416, headers=[("Content-Range", "bytes */%d" % size)])
        with open(path, "rb") as f:
            f.seek(start)
            data = f.read(end - start + 1)
        headers = [("Accept-Ranges", "bytes")]
        if m:
            headers.append(("Content-Range", "bytes %d-%d/%d" % (start, end, size)))
        self.send(data, 206 if m else 200, ctype, headers)

    def do_GET(self):
        self.route("GET")

    def do_HEAD(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")

    def route(self, method):
        host, path, query, raw = self.target()
        form = urllib.parse.parse_qs(self.body(), keep_blank_values=True) if method == "POST" else {}
        for pattern, func in ROUTES:
            m = re.fullmatch(pattern, host + path)
            if m:
                return func(self, m, query, form, raw)
        self.send("not found", 404)


def media(h, m, q, form, raw):
    h.send_file(os.path.join(MEDIA, os.path.basename(m.group(1))))


ROUTES = [
    (r"[^/]*/media/(.+)", media),
]

if __name__ == "__main__":
    make_media()
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("listening on 127.0.0.1:%d" % port, flush=True)
    server.serve_forever()
