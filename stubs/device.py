#!/usr/bin/env python3
"""Stand-in for the handheld instrument and its two links, which this machine doesn't have.

The USB serial adapter is a pty, registered in Mono's registry (under $MONO_REGISTRY_PATH) as a
present port of the adapter's VID/PID; the infrared link is a loopback TCP port, which the
IrDAComm stand-in connects to. On either link it answers the instrument's protocol: RC with
the model, EN with the rewrite permission, WU/W8 with ACK and 'R', then its loader takes
ADDR / DATA / END frames and writes what it received to the image file. It prints a line for
each frame it gets. Standard library only; the model and VID/PID come from the caller.
"""
import argparse
import os
import pty
import select
import shutil
import signal
import socket
import sys
import time
import tty
from xml.sax.saxutils import escape, quoteattr

STX, EOT, ACK = 0x02, 0x04, 0x06
LOADER_FRAMES = {b'ADDR': 9, b'DATA': 261, b'END ': 5}


def text_frame(command):
    """STX, "0001", the command, ETX, then minus the sum of those as two hex digits, and EOT."""
    body = b'\x020001' + command + b'\x03'
    return body + b'%02X' % (-sum(body) & 0xFF) + b'\x04'


class Instrument:
    """The instrument as one link sees it: the text protocol, or its loader after WU/W8."""

    def __init__(self, args, link):
        self.args = args
        self.link = link
        self.loader = False
        self.buffer = b''
        self.address = 0
        self.image = []

    def log(self, text):
        print('%s: %s' % (self.link, text), flush=True)

    def receive(self, data, send):
        self.buffer += data
        while self.buffer:
            if self.buffer[0] == STX:
                end = self.buffer.find(bytes([EOT]))
                if end < 0:
                    return
                frame, self.buffer = self.buffer[:end + 1], self.buffer[end + 1:]
                self.text(frame, send)
            elif self.loader and (len(self.buffer) < 4 or self.buffer[:4] in LOADER_FRAMES):
                length = LOADER_FRAMES.get(self.buffer[:4], 4)
                if len(self.buffer) < length:
                    return
                frame, self.buffer = self.buffer[:length], self.buffer[length:]
                send(self.load(frame))
            else:
                self.log('unknown byte %02X' % self.buffer[0])
                self.buffer = self.buffer[1:]

    def text(self, frame, send):
        command = frame[5:-4]
        if self.loader:
            self.log('text query in the loader: N')
            send(b'N')
        elif text_frame(command) != frame:
            self.log('bad text frame %r' % frame)
        else:
            self.log(command.decode('ascii', 'replace'))
            name = command[:5]
            if name == b'RC,R,':
                send(text_frame(name + self.args.model.encode()))
            elif name == b'EN,R,':
                send(text_frame(name + self.args.en.encode('latin-1')))
            elif name in (b'WU,W,', b'W8,W,'):
                send(text_frame(name + bytes([ACK])))
                time.sleep(0.2)  # the loader starting up
                if not self.args.silent_loader:
                    send(b'R')
                self.loader = True

    def load(self, frame):
        """Checks a loader frame's sum (all its bytes add up to zero) and answers it."""
        name = frame[:4]
        if sum(frame) & 0xFF:
            self.log('%s bad checksum: N' % name.decode())
            return b'N'
        if name == b'ADDR':
            self.address = int.from_bytes(frame[4:8], 'big')
            self.image = []
            self.log('ADDR %08X' % self.address)
        elif name == b'DATA':
            self.image.append((self.address, frame[4:-1]))
            self.address += len(frame) - 5
            self.log('DATA %d' % len(self.image))
        else:
            with open(self.args.image, 'w') as image:
                for address, data in self.image:
                    image.write('%08X %s\n' % (address, data.hex().upper()))
            self.loader = False
            self.log('END')
        return b'A'


def register(root, vidpid, port):
    """Records the port as Windows records a present USB serial port; returns what to remove."""
    machine = os.path.join(root, 'LocalMachine')
    present = os.path.join(machine, 'hardware', 'devicemap', 'serialcomm')
    adapter = os.path.join(machine, 'system', 'currentcontrolset', 'enum', 'usb', vidpid.lower(), 'standin')
    for key, name in ((present, 'StandIn0'), (os.path.join(adapter, 'device parameters'), 'PortName')):
        os.makedirs(key, exist_ok=True)
        with open(os.path.join(key, 'values.xml'), 'w') as values:
            values.write('<values><value name=%s type="string">%s</value></values>' % (quoteattr(name), escape(port)))
    return [os.path.join(present, 'values.xml'), adapter]


def main():
    parser = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    parser.add_argument('--vidpid', required=True, help='the adapter, e.g. VID_xxxx&PID_xxxx')
    parser.add_argument('--model', required=True, help='the model name that RC answers')
    parser.add_argument('--irda-port', type=int, required=True, help='loopback TCP port; 0 picks one')
    parser.add_argument('--image', required=True, help='file that END writes the received data to')
    parser.add_argument('--en', default='0', help="the byte that EN answers; '0' allows rewriting")
    parser.add_argument('--silent-loader', action='store_true', help="the loader starts without sending 'R'")
    args = parser.parse_args()
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))

    # The stand-in keeps the slave open too, so the master never hangs up between the
    # program's opens of the port.
    master, slave = pty.openpty()
    tty.setraw(slave)
    port = os.ttyname(slave)
    created = register(os.environ['MONO_REGISTRY_PATH'], args.vidpid, port)
    try:
        listener = socket.create_server(('localhost', args.irda_port))
        print('serial %s irda %d' % (port, listener.getsockname()[1]), flush=True)
        serial, infrared, client = Instrument(args, 'serial'), Instrument(args, 'irda'), None
        while True:
            ready = select.select([master, listener] + ([client] if client else []), [], [])[0]
            if master in ready:
                serial.receive(os.read(master, 4096), lambda data: os.write(master, data))
            # A link that ended is let go before a new one is taken, so a look (a connection
            # closed at once) that is followed by a connection doesn't refuse that connection.
            if client in ready:
                try:
                    data = client.recv(4096)
                except OSError:
                    data = b''
                if data:
                    infrared.receive(data, client.sendall)
                else:
                    client.close()
                    client = None
            if listener in ready:
                connection = listener.accept()[0]
                if client:
                    connection.close()
                else:
                    client, infrared.buffer = connection, b''
    finally:
        os.remove(created[0])
        shutil.rmtree(created[1])


if __name__ == '__main__':
    main()
