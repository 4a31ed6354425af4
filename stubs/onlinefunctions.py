#!/usr/bin/env python3
"""Stand-in for the vendor's online-functions server, which this project cannot reach.

PrideVik.OnLineFunctions calls a fixed address; run this stand-in on this machine and point the
client at it with http_proxy=http://127.0.0.1:PORT (Mono's web requests follow that setting).
Each GET is answered, between the two reply markers that GetOnlineReponse checks, with the
function's name and the parameters the request carried, in order: "name|p1=v1|p2=v2".

    python3 stubs/onlinefunctions.py PORT
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit, parse_qsl

DEBUT = "<151653546575316943647346464>"
FIN = "<6983982516163215353394000>"


class Reponse(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        fonction = url.path.rsplit("/", 1)[-1]
        if fonction.endswith(".php"):
            fonction = fonction[:-4]
        parametres = ["%s=%s" % (nom, valeur) for nom, valeur in parse_qsl(url.query, keep_blank_values=True)]
        corps = (DEBUT + "|".join([fonction] + parametres) + FIN).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(corps)))
        self.end_headers()
        self.wfile.write(corps)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Reponse).serve_forever()
