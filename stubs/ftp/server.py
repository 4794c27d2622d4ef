#!/usr/bin/python3
"""Stand-in for the update FTP server: Debian's pyftpdlib serving the images folder read-only to
one account. SIZE is answered in ASCII mode too (Mono's FtpWebRequest asks before TYPE I).
Usage: server.py PORT IMAGES_FOLDER USER PASSWORD
"""
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

port, images, user, password = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]


class Handler(FTPHandler):
    def ftp_SIZE(self, path):
        kept, self._current_type = self._current_type, "i"
        try:
            return FTPHandler.ftp_SIZE(self, path)
        finally:
            self._current_type = kept


Handler.authorizer = DummyAuthorizer()
Handler.authorizer.add_user(user, password, images, perm="elr")
FTPServer(("127.0.0.1", port), Handler).serve_forever()
