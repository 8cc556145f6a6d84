# Blank placeholder images: a 16x16 icon, a 16x16 bitmap and a 16x16 PNG, all white/transparent.
import struct, zlib, sys, os
out = sys.argv[1]
w = h = 16
# BMP (24 bit, white)
row = b'\xff' * (w * 3)
pix = row * h
bmp = b'BM' + struct.pack('<IHHI', 54 + len(pix), 0, 0, 54) + struct.pack('<IiiHHIIiiII', 40, w, h, 1, 24, 0, len(pix), 2835, 2835, 0, 0) + pix
open(os.path.join(out, 'blank.bmp'), 'wb').write(bmp)
# ICO (32 bit, fully transparent, with AND mask)
xor = b'\0\0\0\0' * (w * h)
andm = b'\0\0\0\0' * h  # 16 bits per row padded to 32
dib = struct.pack('<IiiHHIIiiII', 40, w, h * 2, 1, 32, 0, len(xor) + len(andm), 0, 0, 0, 0) + xor + andm
ico = struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', w, h, 0, 0, 1, 32, len(dib), 22) + dib
open(os.path.join(out, 'blank.ico'), 'wb').write(ico)
# PNG (RGBA, transparent)
raw = b''.join(b'\0' + b'\0\0\0\0' * w for _ in range(h))
def chunk(t, d): return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
png = b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0)) + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b'')
open(os.path.join(out, 'blank.png'), 'wb').write(png)
