#!/usr/bin/env python3
"""Stand-in for the update, storage, links, offline-notice and report-upload services the
program contacts (OSC_APIHandler*.cs, FormWer.cs), on 127.0.0.1 only. Its input is a JSON file
of the published studio and firmware versions, the links per language and a notification
(example: stubs/services/services.json). The program's service settings map each https://<host>.example/
address to http://127.0.0.1:<port>/<host>/ (start.sh writes them so).

usage: services.py PORT INPUT.json FOLDER
FOLDER receives offline.jsonl (the offline notices), reports/ (the uploaded report zips as
received, with their text), started.txt (what ran the served installer) and the served files.
"""
import json, os, subprocess, sys, zipfile
from email.parser import BytesParser
from email.policy import HTTP
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

PORT, INPUT, FOLDER = int(sys.argv[1]), sys.argv[2], os.path.abspath(sys.argv[3])
HERE = os.path.dirname(os.path.abspath(__file__))


def version(text):
    return [int(p) for p in text.split(".") if p.isdigit()]


def files():
    """The installer and the firmware package: the stand-in installer, compiled once."""
    installer = os.path.join(FOLDER, "studio_installer.exe")
    if not os.path.exists(installer):
        subprocess.check_call(["mcs", "-nologo", "-out:" + installer, os.path.join(HERE, "installer.cs")])
        with zipfile.ZipFile(os.path.join(FOLDER, "update_package.zip"), "w") as z:
            z.write(installer, "firmware/FWUpdateChecker.exe")


class Handler(BaseHTTPRequestHandler):
    def reply(self, body, kind="application/json"):
        data = body if isinstance(body, bytes) else json.dumps(body).encode()
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def form(self):
        length = int(self.headers.get("Content-Length", 0))
        return {k: v[0] for k, v in parse_qs(self.rfile.read(length).decode()).items()}

    def do_GET(self):
        url = urlparse(self.path)
        published = json.load(open(INPUT))
        if url.path.startswith("/admin.vendor/2/company/no/"):
            lang = parse_qs(url.query).get("lang", ["en-US"])[0]
            data = dict(published["links"].get(lang, published["links"]["en-US"]))
            data.update({"staging" + k[0].upper() + k[1:]: v for k, v in list(data.items())})
            data["notification"] = published.get("notification")
            self.reply({"data": data})
        elif url.path.startswith("/storage.updates/files/"):
            files()
            self.reply(open(os.path.join(FOLDER, os.path.basename(url.path)), "rb").read(), "application/octet-stream")
        else:
            self.send_error(404)

    def do_POST(self):
        url = urlparse(self.path)
        if url.path.startswith("/admin.updates/1.5/version/check"):
            fields, published = self.form(), json.load(open(INPUT))
            studio, firmware = published["studio"]["version"], published["firmware"]["version"]
            data = {
                "hasNewVersion": version(studio) > version(fields.get("version", "")),
                "version": studio,
                "fwVersion": firmware,
                "canUse": True,
                "versionObj": {"url": "", "uri": "files/studio_installer.exe"},
                "fwVersionObj": {"url": "", "uri": "files/update_package.zip"}}
            # Asked about no firmware, the service says nothing of a newer one.
            if fields.get("fwVersion"):
                data["hasNewFwVersion"] = version(firmware) > version(fields["fwVersion"])
            self.reply({"data": data})
        elif url.path.startswith("/update/1.5/version/check"):
            with open(os.path.join(FOLDER, "offline.jsonl"), "a") as log:
                log.write(json.dumps(self.form()) + "\n")
            self.reply({"status": "ok"})
        elif url.path.startswith("/reports/1/version/send"):
            body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
            message = BytesParser(policy=HTTP).parsebytes(b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n" + body)
            parts = {p.get_param("name", header="content-disposition"): p for p in message.iter_parts()}
            os.makedirs(os.path.join(FOLDER, "reports"), exist_ok=True)
            name = os.path.join(FOLDER, "reports", os.path.basename(parts["file"].get_filename()).replace(":", "-"))
            open(name, "wb").write(parts["file"].get_payload(decode=True))
            open(name + ".txt", "wb").write(parts["content"].get_payload(decode=True))
            self.reply({"status": "ok"})
        else:
            self.send_error(404)

    def log_message(self, *args):
        pass


os.makedirs(FOLDER, exist_ok=True)
ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
