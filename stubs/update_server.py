#!/usr/bin/env python3
"""Stand-in for the update server (the code names http://fenrono.example).

A small HTTP server on 127.0.0.1 serving whatsnew.json, update.json and the setup file
(fenrono_setup.exe) from a folder. Before serving it fills the folder: the installer stand-in
(installer/Setup.cs, built with mcs from mono-complete), whatsnew.json (copied from this folder
unless present) and update.json {"Version", "SetupUrl", "Sha256"} with the setup's address and
SHA-256 (--bad-hash writes a wrong one).

    python3 stubs/update_server.py [--port 8765] [--dir /tmp/fenrono-update] [--version 2.2.0.0]
                                   [--bad-hash] [--no-config] [--exe path/to/FenroNo.exe]

On start it prints its address and, unless --no-config, sets the program's UpdateServerUrl
setting (Mono's user.config, see user_config.py) to that address. --port 0 picks a free port.
"""
import argparse
import functools
import hashlib
import json
import os
import shutil
import subprocess
import sys
from http.server import HTTPServer, SimpleHTTPRequestHandler

import user_config

HERE = os.path.dirname(os.path.abspath(__file__))
SETUP = "fenrono_setup.exe"


class Handler(SimpleHTTPRequestHandler):
    def log_message(self, format, *args):
        sys.stderr.write("update_server: " + format % args + "\n")


def main():
    parser = argparse.ArgumentParser(description="Update server stand-in.")
    parser.add_argument("--port", type=int, default=8765)
    parser.add_argument("--dir", default="/tmp/fenrono-update")
    parser.add_argument("--version", default="2.2.0.0", help="version offered in update.json")
    parser.add_argument("--bad-hash", action="store_true", help="write a wrong SHA-256 into update.json")
    parser.add_argument("--no-config", action="store_true", help="do not write the program's user.config")
    parser.add_argument("--exe", default=user_config.DEFAULT_EXE)
    args = parser.parse_args()

    os.makedirs(args.dir, exist_ok=True)
    setup = os.path.join(args.dir, SETUP)
    if not os.path.exists(setup):
        subprocess.run(["mcs", "-nologo", "-out:" + setup, os.path.join(HERE, "installer", "Setup.cs")], check=True)
    if not os.path.exists(os.path.join(args.dir, "whatsnew.json")):
        shutil.copy(os.path.join(HERE, "whatsnew.json"), args.dir)

    server = HTTPServer(("127.0.0.1", args.port), functools.partial(Handler, directory=args.dir))
    url = "http://127.0.0.1:%d" % server.server_port
    with open(setup, "rb") as f:
        sha = hashlib.sha256(f.read()).hexdigest()
    if args.bad_hash:
        sha = hashlib.sha256(b"not the setup").hexdigest()
    package = {"Version": args.version, "SetupUrl": url + "/" + SETUP, "Sha256": sha}
    with open(os.path.join(args.dir, "update.json"), "w", encoding="utf-8") as f:
        json.dump(package, f, indent=2)
    if not args.no_config:
        sys.stderr.write("UpdateServerUrl set in " + user_config.set_setting("UpdateServerUrl", url, args.exe) + "\n")
    print(url, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
