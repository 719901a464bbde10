#!/usr/bin/env python3
"""Stand-in for the two servers the program talks to, on 127.0.0.1 (ports given when started):

  --oidc PORT   the OpenID Connect sign-in service: POST /token (grant_type password and
                refresh_token) issues JWT-shaped HS256 tokens (access token claims: sub, jwi, exp;
                id token claims: sub, cc, exp); GET /account?sn=... gives the account pattern of a
                device serial number. Accounts come from --accounts (JSON list).
  --dos PORT    the online diagnostic service: checks the Bearer token (signature and exp) and the
                URL's sign (sha256 of the sorted name=value pairs and "&signKey=" + the token's jwi),
                answers 401 otherwise; a path with a segment "file" gets application/octet-stream
                bytes computed from the request, any other path JSON with code 1000200 and what it
                received.
"""
import argparse, base64, sys, hashlib, hmac, json, os, secrets, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, parse_qsl, unquote, urlsplit

SECRET = secrets.token_bytes(32)
REFRESH = {}  # refresh token -> account
LOCK = threading.Lock()


def b64url(data):
    return base64.urlsafe_b64encode(data).rstrip(b"=").decode()


def make_jwt(claims):
    head = b64url(json.dumps({"alg": "HS256", "typ": "JWT"}).encode())
    body = b64url(json.dumps(claims).encode())
    sig = hmac.new(SECRET, f"{head}.{body}".encode(), hashlib.sha256).digest()
    return f"{head}.{body}.{b64url(sig)}"


def read_jwt(token):
    try:
        head, body, sig = token.split(".")
        good = hmac.new(SECRET, f"{head}.{body}".encode(), hashlib.sha256).digest()
        if not hmac.compare_digest(b64url(good), sig):
            return None
        claims = json.loads(base64.urlsafe_b64decode(body + "=" * (-len(body) % 4)))
        return claims if claims.get("exp", 0) > time.time() else None
    except ValueError:
        return None


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def reply(self, status, body, content_type="application/json; charset=utf-8"):
        data = body if isinstance(body, bytes) else json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length") or 0))


class OidcHandler(Handler):
    accounts = []

    def tokens(self, account):
        now = int(time.time())
        exp = now + int(account.get("expires_in", 3600))
        refresh = secrets.token_hex(16)
        with LOCK:
            REFRESH[refresh] = account
        return {
            "access_token": make_jwt({"sub": account["username"], "jwi": secrets.token_hex(8), "exp": exp}),
            "id_token": make_jwt({"sub": account["username"], "cc": account["cc"], "exp": exp}),
            "refresh_token": refresh,
            "token_type": "Bearer",
            "expires_in": exp - now,
        }

    def do_POST(self):
        if urlsplit(self.path).path != "/token":
            return self.reply(404, {"error": "not_found"})
        form = {k: v[0] for k, v in parse_qs(self.body().decode()).items()}
        grant = form.get("grant_type")
        if grant == "password":
            for account in self.accounts:
                if account["username"] == form.get("username") and account["password"] == form.get("password"):
                    return self.reply(200, self.tokens(account))
        elif grant == "refresh_token":
            with LOCK:
                account = REFRESH.pop(form.get("refresh_token", ""), None)
            if account:
                return self.reply(200, self.tokens(account))
        self.reply(400, {"error": "invalid_grant"})

    def do_GET(self):
        url = urlsplit(self.path)
        sn = parse_qs(url.query).get("sn", [""])[0]
        for account in self.accounts:
            if url.path == "/account" and account.get("sn") == sn:
                return self.reply(200, {"username": account["pattern"], "password": account.get("prefill_password", ""),
                                        "agencyCode": account.get("agencyCode", "")})
        self.reply(404, {"error": "unknown_device"})


class DosHandler(Handler):
    def handle_any(self):
        url = urlsplit(self.path)
        claims = None
        auth = self.headers.get("Authorization", "")
        if auth.startswith("Bearer "):
            claims = read_jwt(auth[7:].strip())
        query = parse_qsl(url.query, keep_blank_values=True)
        given = [v for k, v in query if k == "sign"]
        pairs = [f"{k}={v}" for k, v in query if k != "sign"]
        segments = [unquote(s) for s in url.path.strip("/").split("/")]
        if any(k == "vciSn" for k, _ in query):  # traditional url: the path is signed
            pairs.append("diagnosticOnlineUrlPath=" + unquote(url.path[1:]))
        else:  # restful url: the route parts are signed
            names = ["diagnosticOnlineUrlFeature", "serviceCode", "bizCode", "serviceVersion", "vciSn", "accessId",
                     "diagnosticSoftCodes", "diagnosticSoftVersions", "vin"]
            pairs += [f"{n}={v}" for n, v in zip(names, segments)]
        body = self.body()
        if claims is None:
            return self.reply(401, b"unauthorized: missing or wrong token", "text/plain")
        expected = hashlib.sha256(("&".join(sorted(pairs)) + "&signKey=" + claims["jwi"]).encode()).hexdigest()
        if given != [expected]:
            return self.reply(401, b"unauthorized: wrong sign", "text/plain")
        if "file" in segments:
            data = hashlib.sha256(self.path.encode() + body).hexdigest().encode() + b"\n" + body
            self.send_response(200)
            self.send_header("Content-Type", "application/octet-stream")
            self.send_header("Content-Disposition", 'attachment; filename="result.bin"')
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            return self.wfile.write(data)
        received = {"method": self.command, "path": url.path, "query": query, "user": claims["sub"],
                    "contentType": self.headers.get("Content-Type"), "accept": self.headers.get("Accept"), "body": body.decode("utf-8", "replace")}
        self.reply(200, {"code": 1000200, "message": "OK", "data": received})

    do_GET = do_POST = do_PUT = do_DELETE = handle_any


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--oidc", type=int)
    parser.add_argument("--dos", type=int)
    parser.add_argument("--exit-with-stdin", action="store_true", help="stop when standard input closes (its starter ended)")
    parser.add_argument("--accounts", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "data", "accounts.json"))
    args = parser.parse_args()
    with open(args.accounts, encoding="utf-8") as f:
        OidcHandler.accounts = json.load(f)
    servers = []
    if args.oidc:
        servers.append(ThreadingHTTPServer(("127.0.0.1", args.oidc), OidcHandler))
    if args.dos:
        servers.append(ThreadingHTTPServer(("127.0.0.1", args.dos), DosHandler))
    for server in servers:
        threading.Thread(target=server.serve_forever, daemon=True).start()
    print("ready", flush=True)
    if args.exit_with_stdin:
        sys.stdin.read()
    else:
        threading.Event().wait()


if __name__ == "__main__":
    main()
