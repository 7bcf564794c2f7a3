#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, which can't be had on this machine.

It speaks the part of TDS 7.4 that System.Data.SqlClient uses here: PRELOGIN (encryption not
supported), LOGIN7, SQL batches and RPC sp_executesql calls with their parameters. The statements
run on one SQLite file, made on first start from the site's T-SQL schema file.
Usage: sqlserver.py --schema site/App_Data/appdata.sql --db run/appdata.sqlite3 [--port 1433]
"""
import argparse
import os
import re
import socket
import sqlite3
import struct
import threading

PRELOGIN, SQL_BATCH, RPC, LOGIN7, REPLY = 0x12, 0x01, 0x03, 0x10, 0x04
DONE, DONEPROC, DONEINPROC = 0xFD, 0xFE, 0xFF
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # Latin1_General, case-insensitive
CURCMD = {"select": 0xC1, "insert": 0xC3, "delete": 0xC4, "update": 0xC5}
SP_EXECUTESQL = 10


def sqlite_schema(tsql):
    """The T-SQL schema in SQLite's words: identity keys become SQLite's own."""
    return re.sub(r"\b(?:big)?int\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(?:\s+not\s+null)?(?:\s+primary\s+key)?",
                  "integer primary key autoincrement", tsql, flags=re.I)


def statements(sql):
    """Splits a batch into whole statements."""
    done, part = [], ""
    for piece in sql.split(";"):
        part += piece + ";"
        if sqlite3.complete_statement(part):
            if part.strip(" \t\r\n;"):
                done.append(part)
            part = ""
    if part.strip(" \t\r\n;"):
        done.append(part)
    return done


def b_varchar(text):
    data = text.encode("utf-16-le")
    return bytes([len(text)]) + data


def us_varchar(text):
    return struct.pack("<H", len(text)) + text.encode("utf-16-le")


def done(token, status, curcmd=0, count=0):
    return struct.pack("<BHHQ", token, status, curcmd, count)


def error(message, number=50000):
    body = struct.pack("<iBB", number, 1, 16) + us_varchar(message) + b_varchar("") + b_varchar("") + struct.pack("<i", 1)
    return struct.pack("<BH", 0xAA, len(body)) + body


def result_set(names, rows):
    """COLMETADATA and ROW tokens; a column of integers as bigint, any other as nvarchar(max)."""
    ints = [any(r[i] is not None for r in rows) and all(r[i] is None or isinstance(r[i], int) for r in rows)
            for i in range(len(names))]
    out = bytearray(struct.pack("<BH", 0x81, len(names)))
    for name, is_int in zip(names, ints):
        out += struct.pack("<IH", 0, 0x0001)
        out += b"\x26\x08" if is_int else b"\xe7\xff\xff" + COLLATION
        out += b_varchar(name)
    for row in rows:
        out.append(0xD1)
        for value, is_int in zip(row, ints):
            if is_int:
                out += b"\x00" if value is None else b"\x08" + struct.pack("<q", value)
            elif value is None:
                out += b"\xff" * 8
            else:
                data = str(value).encode("utf-16-le")
                out += struct.pack("<Q", len(data))
                if data:
                    out += struct.pack("<I", len(data)) + data
                out += struct.pack("<I", 0)
    return bytes(out)


class Reader:
    def __init__(self, data):
        self.data, self.pos = data, 0

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        if len(chunk) < n:
            raise ValueError("request ends early")
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def ucs2(self, chars):
        return self.take(chars * 2).decode("utf-16-le")

    def plp(self):
        total = self.unpack("<Q")
        if total == 0xFFFFFFFFFFFFFFFF:
            return None
        data = bytearray()
        while True:
            size = self.unpack("<I")
            if size == 0:
                return bytes(data)
            data += self.take(size)

    def value(self):
        """One NVARCHAR TYPE_INFO and its value, the only parameter type the site sends."""
        kind = self.unpack("<B")
        if kind != 0xE7:
            raise ValueError("parameter type 0x%02x is not supported by the stand-in" % kind)
        maxlen = self.unpack("<H")
        self.take(5)
        if maxlen == 0xFFFF:
            data = self.plp()
        else:
            size = self.unpack("<H")
            data = None if size == 0xFFFF else self.take(size)
        return None if data is None else data.decode("utf-16-le")


class Server:
    def __init__(self, db):
        self.db = sqlite3.connect(db, check_same_thread=False, isolation_level=None)
        self.lock = threading.Lock()

    def run(self, sql, params):
        """Runs the statements of one batch: a (tokens, DONE status, command, row count) for each."""
        results = []
        with self.lock:
            for text in statements(sql):
                curcmd = CURCMD.get(text.split(None, 1)[0].lower(), 0)
                try:
                    cursor = self.db.execute(text, params)
                except (sqlite3.Error, ValueError) as e:
                    results.append((error(str(e)), DONE_ERROR, curcmd, 0))
                    break
                if cursor.description:
                    rows = cursor.fetchall()
                    results.append((result_set([d[0] for d in cursor.description], rows), DONE_COUNT, curcmd, len(rows)))
                elif cursor.rowcount >= 0:
                    results.append((b"", DONE_COUNT, curcmd, cursor.rowcount))
                else:
                    results.append((b"", 0, curcmd, 0))
        return results


class Connection(threading.Thread):
    def __init__(self, server, sock):
        super().__init__(daemon=True)
        self.server, self.sock, self.packet_size = server, sock, 4096

    def receive(self):
        kind, payload = None, bytearray()
        while True:
            header = self.recv_exact(8)
            if header is None:
                return None, None
            kind, status, length = struct.unpack(">BBH", header[:4])
            payload += self.recv_exact(length - 8) or b""
            if status & 0x01:
                return kind, bytes(payload)

    def recv_exact(self, n):
        data = b""
        while len(data) < n:
            chunk = self.sock.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, payload):
        room = self.packet_size - 8
        chunks = [payload[i:i + room] for i in range(0, len(payload), room)] or [b""]
        for number, chunk in enumerate(chunks, 1):
            last = 0x01 if number == len(chunks) else 0x00
            self.sock.sendall(struct.pack(">BBHHBB", REPLY, last, len(chunk) + 8, 0, number % 256, 0) + chunk)

    def run(self):
        try:
            while True:
                kind, payload = self.receive()
                if kind is None:
                    return
                if kind == PRELOGIN:
                    self.send(self.prelogin())
                elif kind == LOGIN7:
                    self.send(self.login(payload))
                elif kind == SQL_BATCH:
                    self.send(self.batch(payload))
                elif kind == RPC:
                    self.send(self.rpc(payload))
                else:
                    self.send(error("packet type 0x%02x is not supported by the stand-in" % kind) + done(DONE, DONE_ERROR))
        except (OSError, ValueError):
            pass
        finally:
            self.sock.close()

    @staticmethod
    def prelogin():
        options = [(0x00, bytes([15, 0, 0x07, 0xD0, 0, 0])), (0x01, b"\x02"), (0x02, b"\x00"), (0x03, b""), (0x04, b"\x00")]
        offset, head, body = 5 * len(options) + 1, b"", b""
        for token, data in options:
            head += struct.pack(">BHH", token, offset + len(body), len(data))
            body += data
        return head + b"\xff" + body

    def login(self, payload):
        size = struct.unpack_from("<I", payload, 8)[0]
        self.packet_size = size if 512 <= size <= 32767 else 4096
        offset, chars = struct.unpack_from("<HH", payload, 68)
        database = payload[offset:offset + chars * 2].decode("utf-16-le") or "master"

        def envchange(kind, new, old):
            body = bytes([kind]) + new + old
            return struct.pack("<BH", 0xE3, len(body)) + body
        ack = b"\x01" + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar("Microsoft SQL Server") + bytes([15, 0, 0x07, 0xD0])
        return (envchange(1, b_varchar(database), b_varchar("master"))
                + envchange(7, bytes([5]) + COLLATION, b"\x00")
                + envchange(4, b_varchar(str(self.packet_size)), b_varchar("4096"))
                + struct.pack("<BH", 0xAD, len(ack)) + ack
                + done(DONE, 0))

    def batch(self, payload):
        headers = struct.unpack_from("<I", payload, 0)[0]
        sql = payload[headers:].decode("utf-16-le")
        results = self.server.run(sql, {}) or [(b"", 0, 0, 0)]
        last = len(results) - 1
        return b"".join(tokens + done(DONE, status | (DONE_MORE if i < last else 0), cmd, count)
                        for i, (tokens, status, cmd, count) in enumerate(results))

    def rpc(self, payload):
        r = Reader(payload)
        r.take(r.unpack("<I") - 4)
        name_length = r.unpack("<H")
        proc = r.unpack("<H") if name_length == 0xFFFF else r.ucs2(name_length).lower()
        r.take(2)
        values, named = [], {}
        while r.pos < len(r.data):
            name = r.ucs2(r.unpack("<B"))
            r.take(1)
            try:
                value = r.value()
            except ValueError as e:
                return error(str(e)) + done(DONEPROC, DONE_ERROR)
            values.append(value)
            if name and len(values) > 2:
                named[name.lstrip("@")] = value
        if proc not in (SP_EXECUTESQL, "sp_executesql") or not values:
            return error("only sp_executesql is served by the stand-in") + done(DONEPROC, DONE_ERROR)
        results = self.server.run(values[0], named)
        failed = any(status & DONE_ERROR for _, status, _, _ in results)
        return (b"".join(tokens + done(DONEINPROC, status | DONE_MORE, cmd, count) for tokens, status, cmd, count in results)
                + struct.pack("<Bi", 0x79, 0) + done(DONEPROC, DONE_ERROR if failed else 0))


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--schema", required=True)
    parser.add_argument("--db", required=True)
    parser.add_argument("--port", type=int, default=1433)
    args = parser.parse_args()
    if not os.path.exists(args.db):
        with open(args.schema, encoding="utf-8") as f:
            schema = sqlite_schema(f.read())
        db = sqlite3.connect(args.db)
        db.executescript(schema)
        db.close()
    server = Server(args.db)
    listener = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    listener.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    listener.bind(("127.0.0.1", args.port))
    listener.listen(64)
    print("SQL Server stand-in on 127.0.0.1:%d, data in %s" % (args.port, args.db), flush=True)
    while True:
        sock, _ = listener.accept()
        Connection(server, sock).start()


if __name__ == "__main__":
    main()
