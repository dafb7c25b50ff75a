#!/usr/bin/env python3
# Stand-in for SQL Server: speaks only the part of TDS that Mono's SqlClient uses for
# Mytest01's insert, and hands the statement to SQLite, which keeps the rows in pic.db.
import os, socket, sqlite3, struct, sys, threading

if not os.path.exists('pic.db'):
	sqlite3.connect('pic.db').executescript(open(sys.argv[1]).read())


def reply(conn, data):
	conn.sendall(struct.pack('>BBHHBB', 4, 1, len(data) + 8, 0, 1, 0) + data)


def done(status, count):
	return b'\xfd' + struct.pack('<HHQ', status, 0, count)


def serve(conn):
	db = sqlite3.connect('pic.db')
	f = conn.makefile('rb')
	while True:
		data, status = b'', 0
		while not status & 1:
			head = f.read(8)
			if len(head) < 8:
				return
			kind, status, size = struct.unpack('>BBH', head[:4])
			data += f.read(size - 8)
		if kind == 0x12:
			reply(conn, struct.pack('>BHHBHHB', 0, 11, 6, 1, 17, 1, 0xFF) + bytes(6) + b'\x02')
		elif kind == 0x10:
			name = 'sqlite'.encode('utf-16-le')
			ack = b'\x01' + struct.pack('>I', 0x74000004) + bytes([len(name) // 2]) + name + bytes(4)
			envchange = b'\xe3' + struct.pack('<HBB', 8, 7, 5) + bytes.fromhex('0904d00034') + b'\x00'
			reply(conn, b'\xad' + struct.pack('<H', len(ack)) + ack + envchange + done(0, 0))
		elif kind == 3:
			pos = struct.unpack('<I', data[:4])[0] + 6
			params = []
			while pos < len(data):
				n = data[pos] * 2
				name = data[pos + 1:pos + 1 + n].decode('utf-16-le')
				pos += n + 10
				size = struct.unpack('<H', data[pos:pos + 2])[0]
				params.append((name, data[pos + 2:pos + 2 + size].decode('utf-16-le')))
				pos += 2 + size
			with db:
				count = db.execute(params[0][1], {n[1:]: v for n, v in params[2:]}).rowcount
			reply(conn, done(0x10, count))


server = socket.create_server(('127.0.0.1', 1433))
while True:
	threading.Thread(target=serve, args=(server.accept()[0],), daemon=True).start()
