#!/usr/bin/env python3
"""Replacement for the vendor's web service, which can't be had here; it listens on 127.0.0.1 only.
POST /registerclient.php, /getip.php, /reportaccesstries.php (fields token, host, ... as the service
sends them); GET /RDPsServiceSetup.exe serves the setup stand-in.
Usage: vendor_server.py PORT TOKENFILE [--version 1.04] [--setup FILE] [--tries FILE]"""
import argparse, base64, http.server, os, secrets, string, urllib.parse

args = argparse.ArgumentParser()
args.add_argument("port", type=int)
args.add_argument("tokens", help="file that keeps the registered tokens, one a line")
args.add_argument("--version", default="1.04", help="published version, answered as VER")
args.add_argument("--setup", help="file served as /RDPsServiceSetup.exe")
args.add_argument("--tries", help="file the reported access tries are appended to (default: printed)")
args = args.parse_args()


def known(token):
    return os.path.exists(args.tokens) and token in open(args.tokens).read().split()


class Handler(http.server.BaseHTTPRequestHandler):
    def answer(self, body, kind="text/plain"):
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if self.path == "/RDPsServiceSetup.exe" and args.setup:
            self.answer(open(args.setup, "rb").read(), "application/octet-stream")
        else:
            self.send_error(404)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode()
        fields = dict(urllib.parse.parse_qsl(body))
        token = fields.get("token", "")
        if self.path == "/registerclient.php":
            token = "".join(secrets.choice(string.ascii_letters + string.digits) for _ in range(32))
            with open(args.tokens, "a") as f:
                f.write(token + "\n")
            self.answer(token.encode())
        elif not known(token):
            self.answer(b"!Unknown token")
        elif self.path == "/getip.php":
            self.answer(f"<IP={self.client_address[0]}><VER={args.version}>".encode())
        elif self.path == "/reportaccesstries.php":
            tries = base64.b64decode(fields.get("data", "")).decode()
            lines = "".join(f";{t};\n" for t in tries.split(";") if t)
            if args.tries:
                with open(args.tries, "a") as f:
                    f.write(lines)
            else:
                print(lines, end="", flush=True)
            self.answer(b"OK")
        else:
            self.send_error(404)


http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()
