# Raw \005SummaryInformation property set (one section), as Utility.Get/SetSummaryProperty read it.
import struct, base64, uuid
FMTID = uuid.UUID('F29F85E0-4FF9-1068-AB91-08002B27B3D9').bytes_le
ft = 116444736000000000 + 1262304000 * 10000000  # 2010-01-01
props = [(1, 2, 1252), (2, 30, "Installation Database"), (3, 30, "Product"), (4, 30, "Manufacturer"),
         (5, 30, "Installer,MSI,Database"), (6, 30, "This installer database contains the logic and data required to install the product."),
         (7, 30, "Intel;1033"), (8, 30, "Manufacturer"), (9, 30, "{00000000-0000-0000-0000-000000000000}"),
         (11, 64, ft), (12, 64, ft), (13, 64, ft), (14, 3, 200), (15, 3, 2), (16, 3, 0), (18, 30, "Cylerio ObleNix 4"), (19, 3, 2)]
def val(t, v):
    if t == 30:
        b = v.encode('ascii') + b'\0'
        b += b'\0' * ((4 - len(b) % 4) % 4)
        return struct.pack('<ii', 30, len(v) + 1) + b
    if t == 64: return struct.pack('<iq', 64, v)
    return struct.pack('<ii', t, v)
vals = [val(t, v) for (_, t, v) in props]
off = 8 + 8 * len(props)
idx = b''
for (pid, _, _), b in zip(props, vals):
    idx += struct.pack('<ii', pid, off); off += len(b)
section = struct.pack('<ii', off, len(props)) + idx + b''.join(vals)
head = struct.pack('<HHI', 0xFFFE, 0, 0x00020005) + b'\0' * 16 + struct.pack('<i', 1) + FMTID + struct.pack('<i', 48)
open('summary.b64', 'w').write(base64.b64encode(head + section).decode())
