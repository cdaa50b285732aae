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


SITE = load("site.json")
RECORDED = []  # what the program reported: clicks and visits


def make_media():
    """Small real media for every stream and picture the data names: ffmpeg test pictures and tones."""
    os.makedirs(MEDIA, exist_ok=True)
    names = [n for s in SITE["streams"].values() for n in s["flv"] + s["mp4"] + [s["mp3"]]]
    names += [v["cover"] for v in list(SITE["videos"].values()) + list(SITE["seasons"].values())]
    names += [u["face"] for u in SITE["users"].values()] + [SITE["program"]["background"]["image"], "captcha.jpg"]
    for name in names:
        path = os.path.join(MEDIA, name)
        if os.path.exists(path):
            continue
        ext = os.path.splitext(name)[1]
        tone = "sine=frequency=%d:duration=2" % (200 + sum(map(ord, name)) % 800)
        if ext == ".mp3":
            args = ["-f", "lavfi", "-i", tone, "-c:a", "libmp3lame"]
        elif ext == ".jpg":
            args = ["-f", "lavfi", "-i", "testsrc=size=160x100", "-frames:v", "1"]
        else:
            args = ["-f", "lavfi", "-i", "testsrc=duration=2:size=160x120:rate=10", "-f", "lavfi", "-i", tone, "-shortest"]
            args += ["-c:v", "libx264", "-preset", "ultrafast", "-pix_fmt", "yuv420p", "-c:a", "aac"]
        subprocess.run(["ffmpeg", "-y", "-loglevel", "error", *args, path + ext], check=True)
        os.replace(path + ext, path)


def md5(text):
    return hashlib.md5(text.encode("utf-8")).hexdigest()


def jdump(obj):
    return json.dumps(obj, ensure_ascii=False, separators=(",", ":"))


def one(q, key, default=""):
    return q.get(key, [default])[0]


def media_url(name):
    return SITE["media_host"] + name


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
    h.send_file(os.path.join(MEDIA, os.path.basename(m.group(1))),
                "image/jpeg" if m.group(1).endswith(".jpg") else "application/octet-stream")


def api_view(h, m, q, form, raw):
    """Video info; the sign is the MD5 of the query before &sign and the app secret."""
    query = raw.split("&sign=")[0]
    if md5(query + SITE["app_secret"]) != one(q, "sign"):
        return h.send(jdump({"code": -3, "message": "API校验密匙错误"}), ctype="application/json")
    v = SITE["videos"].get(one(q, "id"))
    if v is None:
        return h.send(jdump({"code": -404, "message": "视频不见了"}), ctype="application/json")
    if not v["api"]:
        return h.send(jdump({"code": 403, "message": "no access"}), ctype="application/json")
    user = SITE["users"][str(v["mid"])]
    h.send(jdump({"title": v["title"], "desc": v["desc"], "name": user["name"], "create": v["create"],
                  "face": media_url(user["face"]), "mid": v["mid"], "cover": media_url(v["cover"]),
                  "subtitle": v["subtitle"], "pages": len(v["parts"])}), ctype="application/json")


def video_page(h, m, q, form, raw):
    v = SITE["videos"].get(m.group(1))
    if v is None:
        return h.send('<div class="error-body notFoundPage">404</div>', 404)
    user = SITE["users"][str(v["mid"])]
    page = ['<html><head><meta itemprop="image" content="//i0.hdslb.com/media/%s" /></head><body>' % v["cover"],
            '<script>window.__INITIAL_STATE__={"title":"%s_哔哩哔哩 (゜-゜)つロ 干杯~-bilibili","description":"%s","area_id":0}</script>' % (v["title"], v["desc"]),
            '<a target="_blank" href="//www.bilibili.com/video/bangumi-home" class="v-crumbs-item">主页</a>',
            '<a target="_blank" href="//www.bilibili.com/video/bangumi-%s" class="v-crumbs-item">%s</a>' % (urllib.parse.quote(v["sort"]), v["sort"]),
            '<a target="_blank" href="//www.bilibili.com/video/bangumi-%s" class="v-crumbs-item">%s</a>' % (urllib.parse.quote(v["subtitle"]), v["subtitle"]),
            '<div class="up-info"><a target="_blank" href="//space.bilibili.com/%d" class="name">%s</a></div>' % (v["mid"], user["name"]),
            '<span class="time">%s</span>' % v["create"]]
    if "episode" in v:
        page.append('<a href="//www.bilibili.com/bangumi/play/ep%d" report-scm="season">' % v["episode"])
    if len(v["parts"]) > 1:
        page += ['<li class="list-item clearfix multi-page"><a href="/bangumi/play/ep%d" title="%s">%s</a></li>' % (p["cid"], p["name"], p["name"]) for p in v["parts"]]
    part = v["parts"][min(int(one(q, "p", "1") or 1), len(v["parts"])) - 1]  # ?p=N: the page of part N
    page.append('<a href="/playlist?cid=%d&amp;id=playlist&amp;player=1">' % part["cid"])
    h.send("\n".join(page) + "</body></html>")


def archive_stat(h, m, q, form, raw):
    v = SITE["videos"].get(one(q, "aid"))
    if v is None:
        return h.send(jdump({"code": -404, "message": "啥都木有"}), ctype="application/json")
    if one(q, "callback") == "GetCID":
        return h.send("", 302, headers=[("Location", "http://api.bilibili.com/archive_stat/stat?callback=?&aid=" + one(q, "aid"))])
    h.send(jdump({"code": 0, "data": {"info": {"title": v["parts"][0]["name"]}}}), ctype="application/json")


def page_list(h, m, q, form, raw):
    v = SITE["videos"].get(one(form, "aid"))
    if v is None:
        return h.send(jdump({"code": -404, "data": None}), ctype="application/json")
    h.send(jdump({"code": 0, "data": {"cid": v["parts"][0]["cid"], "page": 1, "part": v["parts"][0]["name"]}}), ctype="application/json")


def member_info(h, m, q, form, raw):
    user = SITE["users"].get(one(form, "mid"))
    if user is None:
        return h.send(jdump({"status": False, "data": "用户不存在"}), ctype="application/json")
    h.send(jdump({"status": True, "data": {"mid": one(form, "mid"), "name": user["name"], "face": media_url(user["face"])}}), ctype="application/json")


def playurl(h, m, q, form, raw):
    """Stream addresses of a cid; the sign is the MD5 of the query before &sign and the secret."""
    query = raw.split("&sign=")[0]
    stream = SITE["streams"].get(one(q, "cid"))
    if md5(query + SITE["playurl_secret"]) != one(q, "sign") or stream is None:
        return h.send('<?xml version="1.0" encoding="UTF-8"?>\n<video><result>error</result></video>', ctype="text/xml")
    kind = "mp4" if one(q, "quality") == "2" else "flv"
    lines = ['<?xml version="1.0" encoding="UTF-8"?>', "<video><result>suee</result><format>%s</format>" % kind]
    for order, name in enumerate(stream[kind], 1):
        size = os.path.getsize(os.path.join(MEDIA, name))
        lines.append("<durl><order>%d</order><length>2000</length><size>%d</size><url><![CDATA[%s]]></url>"
                     "<backup_url><url><![CDATA[%s]]></url></backup_url></durl>"
                     % (order, size, media_url(name), media_url(name).replace("cn-media.", "cn-media-bak.")))
    h.send("\n".join(lines + ["</video>"]), ctype="text/xml")


def season_of(key):
    if key in SITE["seasons"]:
        return SITE["seasons"][key]
    return next((s for s in SITE["seasons"].values() if any(str(e["episode_id"]) == key for e in s["episodes"])), None)


def episode(sid, e):
    """An episode under the several names the program's readers use."""
    return dict(e, cover=media_url(e["cover"]), EPID=e["episode_id"], epid=e["episode_id"], Title=e["index_title"],
                title=e["index_title"], name=e["index_title"], part=1, Index=e["index"],
                aid=e["av_id"], ID=e["av_id"], Page=1, sid=int(sid), ssid=e["cid"])


def season_info(h, m, q, form, raw):
    season = season_of(m.group(1))
    if "_" not in q:  # the short form: the episode list itself
        body = {"code": 0, "result": season["episodes"] if season else None}
    elif season is None:
        body = {"code": -404, "message": "番剧不存在"}
    else:
        sid = next(k for k, v in SITE["seasons"].items() if v is season)
        body = {"code": 0, "result": dict(season, cover=media_url(season["cover"]), seasons=[],
                                          episodes=[episode(sid, e) for e in season["episodes"]])}
    h.send("seasonListCallback(" + jdump(body).replace("/", "\\/") + ");", ctype="application/javascript")


def movie_page(h, m, q, form, raw):
    av = SITE["movies"].get(m.group(1))
    if av is None:
        return h.send('<div class="error-body notFoundPage">404</div>', 404)
    h.send('<script>var info = "{&quot;vid&quot;:&quot;av%d&quot;,&quot;pic&quot;:&quot;&quot;}"</script>' % av)


def music_parse(h, m, q, form, raw):
    music = SITE["music"]
    text = "appid=%s&id=%s&time=%s%s" % (one(q, "appid"), one(q, "id"), one(q, "time"), music["sk"])
    if one(q, "appid") != music["appid"] or md5(text).upper() != one(q, "sign"):
        return h.send(jdump({"code": -1, "msg": "sign error", "data": ""}), ctype="application/json")
    stream = SITE["streams"].get(one(q, "id"))
    if stream is None:
        return h.send(jdump({"code": 0, "msg": "not found", "data": ""}), ctype="application/json")
    h.send(jdump({"code": 1, "msg": "ok", "data": media_url(stream["mp3"])}), ctype="application/json")


def record(kind):
    def handler(h, m, q, form, raw):
        with LOCK:
            RECORDED.append({"kind": kind, "query": {k: v[0] for k, v in list(q.items()) + list(form.items())}})
        h.send(jdump({"code": 1}), ctype="application/json")
    return handler


def bgm(h, m, q, form, raw):
    stream = SITE["streams"].get(one(q, "sid"))
    if stream is None:
        return h.send("not found", 404)
    h.send_file(os.path.join(MEDIA, stream["mp3"]), "audio/mpeg")


def update_list(h, m, q, form, raw):
    h.send(jdump(SITE["program"]["update"]["files"]), ctype="application/json")


def update_text(h, m, q, form, raw):
    h.send(SITE["program"]["update"]["text"], ctype="text/plain; charset=utf-8")


def background(h, m, q, form, raw):
    bg = SITE["program"]["background"]
    h.send("%s,%s" % (media_url(bg["image"]), bg["tag"]), ctype="text/plain; charset=utf-8")


def news(h, m, q, form, raw):
    h.send("\r\n".join(SITE["program"]["news"]), ctype="text/plain; charset=utf-8")


def tool(h, m, q, form, raw):
    """The program's helper programs: this machine's own, and the repair program's stand-in."""
    path = SITE["program"]["tools"].get(m.group(1))
    if path is None:
        return h.send("not found", 404)
    h.send_file(os.path.join(HERE, path))


def visit(h, m, q, form, raw):
    with LOCK:
        RECORDED.append({"kind": "visit", "query": {"url": h.path}})
    h.send("<html><body>ok</body></html>")


def set_data(h, m, q, form, raw):
    """Changes the data as a test or a person would: path=a.b.c&value=JSON."""
    keys = one(q, "path").split(".")
    with LOCK:
        node = SITE
        for key in keys[:-1]:
            node = node.setdefault(key, {})
        node[keys[-1]] = json.loads(one(q, "value"))
    h.send(jdump({"code": 0}), ctype="application/json")


# The sign-in service: a plain stand-in with the data's test accounts. The password comes RSA
# encrypted with the login page's key after the page's hash; sessions live while the server runs.
KEY = None
HASHES, SESSIONS = set(), {}


def rsa_key():
    global KEY
    if KEY is None:
        from cryptography.hazmat.primitives.asymmetric import rsa
        KEY = rsa.generate_private_key(public_exponent=65537, key_size=1024)
    return KEY


def signed_in(h, mid):
    """Headers of a new session, as separate Set-Cookie headers, each ending in HttpOnly."""
    token = hashlib.md5(os.urandom(16)).hexdigest()
    SESSIONS[token] = mid
    return [("Set-Cookie", "DedeUserID=%d; Path=/; Domain=.bilibili.com; HttpOnly" % mid),
            ("Set-Cookie", "DedeUserID__ckMd5=%s; Path=/; HttpOnly" % md5(str(mid))[:16]),
            ("Set-Cookie", "SESSDATA=%s; Path=/; HttpOnly" % token)]


def captcha(h, m, q, form, raw):
    h.send_file(os.path.join(MEDIA, "captcha.jpg"), "image/jpeg")


def login_page(h, m, q, form, raw):
    from cryptography.hazmat.primitives import serialization
    pem = rsa_key().public_key().public_bytes(serialization.Encoding.PEM, serialization.PublicFormat.SubjectPublicKeyInfo).decode()
    token = os.urandom(8).hex()
    HASHES.add(token)
    h.send(jdump({"code": 0, "data": {"token": pem, "rsa": "1", "oauthKey": token}, "area": "cn"}), ctype="application/json")


def login(h, m, q, form, raw):
    import base64
    from cryptography.hazmat.primitives.asymmetric import padding
    passport = SITE["passport"]
    try:
        text = rsa_key().decrypt(base64.b64decode(one(form, "pwd")), padding.PKCS1v15()).decode()
    except Exception:
        text = ""
    account = passport["accounts"].get(one(form, "userid"))
    # A refusal carries the code that the sign-in form reads, in the field handed back to it.
    if one(form, "captcha").lower() != passport["captcha"]:
        return h.send(jdump({"code": -105, "message": "86020", "ts": int(time.time())}), ctype="application/json")
    if account is None or not any(text == t + account["password"] for t in HASHES):
        return h.send(jdump({"code": -629, "message": "86202", "ts": int(time.time())}), ctype="application/json")
    h.send(jdump({"code": 0, "data": {"redirectUrl": "https://www.bilibili.com/"}}), ctype="application/json",
           headers=signed_in(h, account["mid"]))


def qr_url(h, m, q, form, raw):
    key = os.urandom(16).hex()
    with LOCK:
        SITE["passport"]["qr"][key] = "new"
    h.send(jdump({"code": 0, "data": {"url": "https://passport.bilibili.com/qrcode/h5/login?oauthKey=" + key, "oauthKey": key}}),
           ctype="application/json")


def qr_info(h, m, q, form, raw):
    """new: 86101 not scanned (code -4); scanned: 86090 waiting for the phone (code -5); unknown or
    expired: 86038 (code -2); confirmed: signed in."""
    state = SITE["passport"]["qr"].get(one(form, "oauthKey"))
    if state in (None, "new", "scanned"):
        return h.send(jdump({"code": {None: -2, "new": -4, "scanned": -5}[state], "data": {None: 86038, "new": 86101, "scanned": 86090}[state]}),
                      ctype="application/json")
    mid = list(SITE["passport"]["accounts"].values())[0]["mid"]
    h.send(jdump({"code": 0, "status": True, "data": {"url": "https://www.bilibili.com/"}}), ctype="application/json",
           headers=signed_in(h, mid))


def nav(h, m, q, form, raw):
    cookies = dict(c.strip().split("=", 1) for c in h.headers.get("Cookie", "").split(";") if "=" in c)
    mid = SESSIONS.get(cookies.get("SESSDATA", ""))
    if mid is None:
        return h.send(jdump({"code": -101, "message": "账号未登录", "data": {"isLogin": False}}), ctype="application/json")
    user = SITE["users"][str(mid)]
    h.send(jdump({"code": 0, "data": {"isLogin": True, "mid": mid, "uname": user["name"], "face": media_url(user["face"]),
                                      "bcoins": 0, "coins": 12, "vipType": 0, "vipStatus": 0, "authenticationStatus": 0,
                                      "nameplate_current": "", "userStatus": ""}}), ctype="application/json")


def recorded(h, m, q, form, raw):
    with LOCK:
        h.send(jdump(RECORDED), ctype="application/json")


ROUTES = [
    (r"[^/]*/media/(.+)", media),
    (r"api\.bilibili\.com/view", api_view),
    (r"www\.bilibili\.com/video/av(\d+)/?", video_page),
    (r"api\.bilibili\.com/archive_stat/stat", archive_stat),
    (r"www\.bilibili\.com/widget/getPageList", page_list),
    (r"space\.bilibili\.com/ajax/member/GetInfo", member_info),
    (r"interface\.bilibili\.com/playurl", playurl),
    (r"bangumi\.bilibili\.com/jsonp/seasoninfo/(\d+)\.ver", season_info),
    (r"www\.bilibili\.com/movie/(\d+)\.html", movie_page),
    (r"www\.fenbevio\.com/api/music/parse", music_parse),
    (r"www\.fenbevio\.com/api/music/stat", record("click")),
    (r"bgm\.bilibili\.com/playurl", bgm),
    (r"stub\.local/recorded", recorded),
    (r"stub\.local/set", set_data),
    (r"passport\.bilibili\.com/captcha", captcha),
    (r"passport\.bilibili\.com/web/login/index", login_page),
    (r"passport\.bilibili\.com/web/login/v2", login),
    (r"passport\.bilibili\.com/qrcode/getLoginUrl", qr_url),
    (r"passport\.bilibili\.com/qrcode/getLoginInfo", qr_info),
    (r"api\.bilibili\.com/x/web-interface/nav", nav),
    (r"download\.quavaza\.com/update\.json", update_list),
    (r"download\.quavaza\.com/update\.txt", update_text),
    (r"download\.quavaza\.com/bg\.txt", background),
    (r"download\.quavaza\.com/news\.txt.*", news),
    (r"download\.quavaza\.com/([^/]+\.(?:exe|crt))", tool),
    (r"download\.quavaza\.com/stat", visit),
    (r"www\.bilibili\.com/", visit),
]


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def handle_error(self, request, client_address):
        if not isinstance(sys.exc_info()[1], (ConnectionError, BrokenPipeError)):
            super().handle_error(request, client_address)


if __name__ == "__main__":
    make_media()
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    server = Server(("127.0.0.1", port), Handler)
    print("listening on 127.0.0.1:%d" % port, flush=True)
    server.serve_forever()
