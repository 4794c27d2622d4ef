#!/usr/bin/python3
"""Stand-in for the measuring device's digital message server (DMTP, TCP port 3491).

Usage: dmtp.py PORT ROOT      serves 127.0.0.1:PORT from the files in ROOT/var/dmtp
       dmtp.py --init ROOT    writes those files afresh (the device as delivered)

Files: eeprom.bin (512 bytes), ds2438.bin (8 pages of 8 bytes), ds2431.id (the ID, decimal),
ds18b20.temp (degrees Celsius), key.bin (the last key uploaded).
Framing (as the program's DigitalMessages codec): request [0xD7, command, length (2 bytes LE),
payload]; reply [0xD7, command | 0x80, status (0 = OK), length (2 bytes LE), payload], sent in
one write. An EEPROM data request needs the read (or write) request before it on the same
connection, a key upload its size first.
"""
import os
import socketserver
import struct
import sys

MAGIC = 0xD7
EEPROM_SIZE = 512


def files(root):
    d = os.path.join(root, "var", "dmtp")
    return {n: os.path.join(d, n) for n in ("eeprom.bin", "ds2438.bin", "ds2431.id", "ds18b20.temp", "key.bin")}


def init(root):
    f = files(root)
    os.makedirs(os.path.dirname(f["eeprom.bin"]), exist_ok=True)
    e = bytearray(EEPROM_SIZE)
    # identity: signature, layout 1, PCB nr and device nr (big-endian), PCB id, issue, batch, month, year
    e[0:22] = b"R\x01" + struct.pack(">ii", 12, 4711) + struct.pack(">q", 123456789012) + bytes([2, 3, 5, 24])
    e[32:42] = bytes([16]) + b"".join(struct.pack("<i", v)[:3] for v in (120, 5400, 37))  # statistics
    floats = struct.pack("<14f", *[1.0 + i / 100 for i in range(14)])
    e[48:117] = bytes([17]) + floats + struct.pack(">HH", 300, 310) + struct.pack("<ii", 1735689600, 1767225600)
    e[143:159] = bytes([75, 0x01, 0x00, 0x10]) + bytes(12)  # key bits 0 and 20 set
    e[287:292] = bytes([17]) + struct.pack("<f", 0.5)  # mixer
    e[303:364] = bytes([17]) + floats + struct.pack(">HH", 200, 210)  # amplifiers
    pages = bytearray(64)
    pages[24:31] = struct.pack("<IBH", 880011, 2, 2600)  # page 3: battery serial, version, capacity
    with open(f["eeprom.bin"], "wb") as out:
        out.write(e)
    with open(f["ds2438.bin"], "wb") as out:
        out.write(pages)
    with open(f["ds2431.id"], "w") as out:
        out.write("%d\n" % 0x2D0000ABCDEF0114)
    with open(f["ds18b20.temp"], "w") as out:
        out.write("23.5\n")


def read(path, offset, length):
    with open(path, "rb") as f:
        f.seek(offset)
        return f.read(length)


def write(path, offset, data):
    with open(path, "r+b") as f:
        f.seek(offset)
        f.write(data)


class Handler(socketserver.BaseRequestHandler):
    def recv(self, n):
        data = b""
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                raise EOFError
            data += chunk
        return data

    def handle(self):
        f = files(self.server.root)
        armed = None
        key_size = None
        try:
            while True:
                magic, command, length = struct.unpack("<BBH", self.recv(4))
                payload = self.recv(length)
                status, reply = 0, b""
                if magic != MAGIC:
                    return
                if command in (0x01, 0x03):  # EEPROM read / write request
                    armed = command
                elif command in (0x02, 0x04):  # EEPROM data read / write
                    address, size = struct.unpack("<HH", payload[:4])
                    if armed != command - 1 or address + size > EEPROM_SIZE:
                        status = 1
                    elif command == 0x02:
                        reply = read(f["eeprom.bin"], address, size)
                    elif len(payload) != 4 + size:
                        status = 2
                    else:
                        write(f["eeprom.bin"], address, payload[4:])
                    armed = None
                elif command == 0x05:  # DS2431 ID
                    reply = struct.pack("<q", int(open(f["ds2431.id"]).read()))
                elif command in (0x06, 0x07):  # DS2438 page write / read
                    page = payload[0]
                    if page > 7 or (command == 0x06 and len(payload) != 9):
                        status = 1
                    elif command == 0x06:
                        write(f["ds2438.bin"], page * 8, payload[1:])
                    else:
                        reply = read(f["ds2438.bin"], page * 8, 8)
                elif command == 0x08:  # key size
                    key_size = struct.unpack("<i", payload)[0]
                elif command == 0x09:  # key
                    if len(payload) != key_size or not payload:
                        status, reply = 1, struct.pack("<i", 1) + b"Key size does not match"
                    else:
                        with open(f["key.bin"], "wb") as out:
                            out.write(payload)
                        reply = struct.pack("<i", 0) + b"Key stored (%d bytes)" % len(payload)
                    key_size = None
                elif command == 0x0A:  # DS18B20 temperature
                    reply = struct.pack("<f", float(open(f["ds18b20.temp"]).read()))
                else:
                    status = 0x7F
                self.request.sendall(struct.pack("<BBBH", MAGIC, command | 0x80, status, len(reply)) + reply)
        except (EOFError, ConnectionError):
            pass


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    if sys.argv[1] == "--init":
        init(sys.argv[2])
    else:
        server = Server(("127.0.0.1", int(sys.argv[1])), Handler)
        server.root = sys.argv[2]
        server.serve_forever()
