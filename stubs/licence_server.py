#!/usr/bin/env python3
"""Stand-in for the licensing server (the code names https://licensing.example).

A small HTTP server on 127.0.0.1 that answers POST /api/activate the way LicenseActivator calls it
(JSON body {"licenseKey": ..., "hardwareId": ...}, UTF-8) and always refuses: HTTP 403 with a
ServerResponse body {"Success": false, "Error": "..."}. It never issues a licence.

    python3 stubs/licence_server.py [--port 8766] [--no-config] [--exe path/to/FenroNo.exe]

On start it prints its address and, unless --no-config, sets the program's LicenseServerUrl
setting (Mono's user.config, see user_config.py) to that address. --port 0 picks a free port.
"""
import argparse
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

import user_config


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/api/activate":
            return self.answer(404, "Неизвестный адрес: " + self.path)
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        try:
            request = json.loads(body.decode("utf-8"))
            key = (request.get("licenseKey") or "").strip()
            hardware = request.get("hardwareId") or ""
        except (ValueError, AttributeError):
            return self.answer(400, "Неверный запрос активации.")
        print("activate: key=%r hardwareId=%r" % (key, hardware), flush=True)
        if not key:
            return self.answer(400, "Не указан лицензионный ключ.")
        self.answer(403, "Лицензионный ключ «%s» не найден или уже активирован. В активации отказано." % key)

    def answer(self, status, error):
        data = json.dumps({"Success": False, "Error": error}, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        sys.stderr.write("licence_server: " + format % args + "\n")


def main():
    parser = argparse.ArgumentParser(description="Licensing server stand-in (always refuses).")
    parser.add_argument("--port", type=int, default=8766)
    parser.add_argument("--no-config", action="store_true", help="do not write the program's user.config")
    parser.add_argument("--exe", default=user_config.DEFAULT_EXE)
    args = parser.parse_args()
    server = HTTPServer(("127.0.0.1", args.port), Handler)
    url = "http://127.0.0.1:%d" % server.server_port
    if not args.no_config:
        sys.stderr.write("LicenseServerUrl set in " + user_config.set_setting("LicenseServerUrl", url, args.exe) + "\n")
    print(url, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
