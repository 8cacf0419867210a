#!/usr/bin/python3
"""Stands in for the maker's servers of the upload job (Setup > UpLoad): the account service
(sign-up and login), the import service and, through Debian's python3-pyftpdlib, the FTP server.

    /usr/bin/python3 stubs/upload/servers.py [folder]

Settings are in servers.ini beside this file. The folder holds accounts.txt (one
"email password" line per account) and ftp/, the FTP home. Sign-up makes a password and, in
place of the validation e-mail, prints it and keeps it in accounts.txt.
"""
import configparser
import os
import secrets
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

settings = configparser.ConfigParser()
settings.read(os.path.join(os.path.dirname(os.path.abspath(__file__)), "servers.ini"))
conf = settings["servers"]
folder = os.path.abspath(sys.argv[1] if len(sys.argv) > 1 else conf["folder"])
accounts_file = os.path.join(folder, "accounts.txt")
upload_dir = os.path.join(folder, "ftp", conf["path"])
lock = threading.Lock()


def accounts():
    if not os.path.exists(accounts_file):
        return {}
    with open(accounts_file) as f:
        return dict(line.split() for line in f if line.strip())


def sign_up(email):
    with lock:
        if email in accounts():
            return "registered"
        password = secrets.token_hex(4)
        with open(accounts_file, "a") as f:
            f.write("%s %s\n" % (email, password))
    print("validation e-mail to %s: password %s" % (email, password), flush=True)
    return "success"


def log_in(email, password):
    return "welcome" if accounts().get(email) == password else "failed"


def import_file(email):
    """The upload is named <email>$$<password>.xml, in note/ or highlight/."""
    password = accounts().get(email)
    name = "%s$$%s.xml" % (email, password)
    found = password and any(os.path.isfile(os.path.join(upload_dir, kind, name))
                             for kind in ("note", "highlight"))
    return "success" if found else "notfound"


class AccountHandler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("ascii")
        form = {k: v[0] for k, v in parse_qs(body).items()}
        if self.path == "/account" and "passWord" in form:
            answer = log_in(form.get("Email", ""), form["passWord"])
        elif self.path == "/account":
            answer = sign_up(form.get("Email", ""))
        elif self.path == "/import":
            answer = import_file(form.get("email", ""))
        else:
            self.send_error(404)
            return
        data = answer.encode("ascii")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


class BackslashFS(AbstractedFS):
    """The program sends Windows paths (MKD upload\\note, CWD .\\upload\\note)."""

    def ftpnorm(self, ftppath):
        return AbstractedFS.ftpnorm(self, ftppath.replace("\\", "/"))


def main():
    os.makedirs(upload_dir, exist_ok=True)
    http = ThreadingHTTPServer((conf["host"], conf.getint("http_port")), AccountHandler)
    threading.Thread(target=http.serve_forever, daemon=True).start()
    authorizer = DummyAuthorizer()
    authorizer.add_user(conf["ftp_user"], conf["ftp_password"], os.path.join(folder, "ftp"),
                        perm="elradfmw")
    FTPHandler.authorizer = authorizer
    FTPHandler.abstracted_fs = BackslashFS
    ftp = FTPServer((conf["host"], conf.getint("ftp_port")), FTPHandler)
    print("ready", flush=True)
    ftp.serve_forever()


if __name__ == "__main__":
    main()
