#!/usr/bin/env python3
# Stand-in for the vendor's web server (not the real one). It answers the manager's three calls and takes
# their absolute URLs as an HTTP proxy does, so a proxy setting points the manager at it.
# Usage: python3 stubs/vendor_server.py VERSION [PORT]   (listens on 127.0.0.1 only; port 0 picks a free one)
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlsplit(self.path).path
        if path == "/cart/get_ip/get_ip.php":
            body = self.client_address[0]
        elif path == "/minotix_ver/pmdg737reboot_updatescheck.txt":
            body = sys.argv[1]
        elif path == "/":
            body = "vendor site stand-in"
        else:
            self.send_error(404)
            return
        data = body.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 8080), Handler)
print("listening on 127.0.0.1:%d" % server.server_address[1], flush=True)
server.serve_forever()
