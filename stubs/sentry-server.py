#!/usr/bin/env python3
# Stand-in for the crash-report server: takes the SDK's envelope POSTs on 127.0.0.1:PORT, prints
# each event's exception type and message, and answers 200.
# Usage: python3 stubs/sentry-server.py PORT, with SentryDSN http://key@127.0.0.1:PORT/1.
import gzip
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


def read_body(handler):
    if handler.headers.get("Transfer-Encoding", "").lower() == "chunked":
        body = b""
        while True:
            size = int(handler.rfile.readline().split(b";")[0], 16)
            chunk = handler.rfile.read(size + 2)[:size]
            if size == 0:
                return body
            body += chunk
    return handler.rfile.read(int(handler.headers.get("Content-Length", 0)))


def events(envelope):
    """The event payloads of an envelope: a header line, then items of a header line and a payload."""
    rest = envelope.split(b"\n", 1)[1] if b"\n" in envelope else b""
    while rest.strip():
        header_line, rest = rest.split(b"\n", 1)
        header = json.loads(header_line)
        if "length" in header:
            payload, rest = rest[: header["length"]], rest[header["length"] :].lstrip(b"\n")
        else:
            payload, _, rest = rest.partition(b"\n")
        if header.get("type") == "event":
            yield json.loads(payload)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = read_body(self)
        if self.headers.get("Content-Encoding", "").lower() == "gzip":
            body = gzip.decompress(body)
        for event in events(body):
            for exception in event.get("exception", {}).get("values", []):
                print(f"event: {exception.get('type')}: {exception.get('value')}", flush=True)
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.end_headers()
        self.wfile.write(b"{}")

    def log_message(self, format, *args):
        pass


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
