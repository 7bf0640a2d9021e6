#!/usr/bin/python3
"""Stand-in for the site's FTPS server, which can't be had here.

Serves FOLDER on localhost:21 (the port the program fixes) with the one account the program
uses, answers its login with "230 Logged on" and requires TLS on the control channel. The
certificate for localhost is signed by a throwaway CA that is made with openssl on first use
in CERTDIR and added to Mono's store with `cert-sync --user`, so the program's own certificate
check passes unchanged.

Usage: /usr/bin/python3 ftps_server.py FOLDER [CERTDIR]
"""
import os
import subprocess
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import TLS_FTPHandler
from pyftpdlib.servers import FTPServer

USER = "dicom"
PASSWORD = "FTP_PASSWORD_PLACEHOLDER"


def run(folder, *args):
    subprocess.run(args, cwd=folder, check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)


def certificates(folder):
    """Makes the CA and the server certificate once, and trusts the CA in Mono's store."""
    cert, key = os.path.join(folder, "server.pem"), os.path.join(folder, "server.key")
    if not os.path.exists(cert):
        os.makedirs(folder, exist_ok=True)
        run(folder, "openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
            "-subj", "/CN=SFTPUploader throwaway CA", "-keyout", "ca.key", "-out", "ca.pem")
        run(folder, "openssl", "req", "-newkey", "rsa:2048", "-nodes", "-subj", "/CN=localhost",
            "-keyout", "server.key", "-out", "server.csr")
        with open(os.path.join(folder, "server.ext"), "w") as ext:
            ext.write("subjectAltName=DNS:localhost\n")
        run(folder, "openssl", "x509", "-req", "-in", "server.csr", "-CA", "ca.pem", "-CAkey", "ca.key",
            "-CAcreateserial", "-days", "3650", "-extfile", "server.ext", "-out", "server.pem")
    run(folder, "cert-sync", "--user", "ca.pem")
    return cert, key


def main():
    folder = os.path.abspath(sys.argv[1])
    certdir = os.path.abspath(sys.argv[2]) if len(sys.argv) > 2 else os.path.expanduser("~/.cache/sftpuploader-ftps")
    authorizer = DummyAuthorizer()
    authorizer.add_user(USER, PASSWORD, folder, perm="elradfmw", msg_login="Logged on")
    handler = TLS_FTPHandler
    handler.certfile, handler.keyfile = certificates(certdir)
    handler.authorizer = authorizer
    handler.tls_control_required = True
    FTPServer(("127.0.0.1", 21), handler).serve_forever()


if __name__ == "__main__":
    main()
