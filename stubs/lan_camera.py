#!/usr/bin/env python3
"""Stand-in for a 360-degree LAN camera (a device, so plain): it answers the OSC commands the
program sends to http://ADDRESS/osc/commands/execute (getOptions with the preview formats it
supports, setOptions, getLivePreview, _stopLivePreview), accepts the video connection on port
8989, and answers the multicast DNS query for _cupola360._tcp.local. with its name and address.
It appends each command it receives to FOLDER/commands.jsonl. Run it only where multicast stays
on this machine (stubs/in-netns.sh).

usage: lan_camera.py ADDRESS NAME FOLDER
"""
import json, os, socket, struct, sys, threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

ADDRESS, NAME, FOLDER = sys.argv[1], sys.argv[2], sys.argv[3]
SERVICE = "_cupola360._tcp.local"
FORMATS = [{"type": "h264", "width": 3840, "height": 960, "framerate": 30},
           {"type": "h264", "width": 3840, "height": 1376, "framerate": 30}]


class Osc(BaseHTTPRequestHandler):
    def do_POST(self):
        command = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        with open(os.path.join(FOLDER, "commands.jsonl"), "a") as log:
            log.write(json.dumps(command) + "\n")
        result = {"name": command.get("name"), "state": "done"}
        if command.get("name") == "camera.getOptions":
            result["results"] = {"options": {"_fileFormatPreviewSupport": FORMATS}}
        body = json.dumps(result).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


def video():
    server = socket.create_server((ADDRESS, 8989))
    held = []
    while True:
        held.append(server.accept()[0])


def name(text):
    return b"".join(bytes([len(p)]) + p.encode() for p in text.split(".")) + b"\0"


def record(owner, kind, data):
    return name(owner) + struct.pack(">HHIH", kind, 1, 120, len(data)) + data


def mdns():
    """Answers PTR queries for the service, to the asker directly (a legacy unicast query)."""
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    sock.bind(("", 5353))
    sock.setsockopt(socket.IPPROTO_IP, socket.IP_ADD_MEMBERSHIP, socket.inet_aton("224.0.0.251") + socket.inet_aton("127.0.0.1"))
    instance, host = NAME + "." + SERVICE, NAME + ".local"
    while True:
        query, asker = sock.recvfrom(9000)
        if name(SERVICE) not in query:
            continue
        answers = [record(SERVICE, 12, name(instance)), record(instance, 33, struct.pack(">HHH", 0, 0, 80) + name(host)),
                   record(host, 1, socket.inet_aton(ADDRESS))]
        sock.sendto(query[:2] + struct.pack(">HHHHH", 0x8400, 0, 1, 0, 2) + b"".join(answers), asker)


os.makedirs(FOLDER, exist_ok=True)
threading.Thread(target=video, daemon=True).start()
threading.Thread(target=mdns, daemon=True).start()
ThreadingHTTPServer((ADDRESS, 80), Osc).serve_forever()
