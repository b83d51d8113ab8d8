/*
 * Recognises a database file by a 20-byte signature at its start, then judges whether it is
 * protected from a version byte and fixed header bytes. The type check needs the first 20 bytes,
 * and the protection check extends the same buffer through byte 105.
 */
using System.IO;

namespace CryptoSearch {
	internal class Access : IDeterminable {
		private readonly byte[][] _idSignatures = new[] {
			new byte[] {0x00, 0x01, 0x00, 0x00, 0x4A, 0x65, 0x74, 0x20, 0x53, 0x79, 0x73, 0x74, 0x65, 0x6D, 0x20, 0x44,
						0x42, 0x20, 0x20, 0x00},
			new byte[] {0x00, 0x01, 0x00, 0x00, 0x53, 0x74, 0x61, 0x6E, 0x64, 0x61, 0x72, 0x64, 0x20, 0x4A, 0x65, 0x74,
						0x20, 0x44, 0x42, 0x00}
		};

		private long offset1 = 0;

		public FileType DetermineType(ref byte[] data, FileStream stream) {
			// A stream shorter than 20 bytes fails the length check below.
			Util.AppendData(ref data, stream, offset1 + 19);

			if(data == null) {
				return FileType.None;
			}
			if(data.LongLength < (offset1 + 20)) {
				return FileType.None;
			}

			byte[] signature = Util.GetBytes(data, offset1, 20);

			if(Util.CompareBytes(signature, _idSignatures[0]) || Util.CompareBytes(signature, _idSignatures[1])) {
				return FileType.Access;
			}

			return FileType.None;
		}

		public bool DetermineProtected(ref byte[] data, FileStream stream) {
			Util.AppendData(ref data, stream, 105);

			if(data.LongLength < (105 + 1)) {
				return false;
			}

			byte jetVersion = Util.GetBytes(data, 20, 1)[0];
			byte sig1 = Util.GetBytes(data, 66, 1)[0];

			// Version 0 is unprotected only when byte 66 is exactly 0x86. Version 1 uses the XOR
			// test below, and any other version is reported as unprotected.
			if(jetVersion == 0) {
				if(sig1 != 0x86) {
					return true;
				}
				return false;
			} else if(jetVersion == 1) {
				byte[] sig2 = Util.GetBytes(data, 67, 3);
				byte[] sig3 = Util.GetBytes(data, 102, 4);

				// Bytes 66..69 and 102..105 are each read big-endian, so 0x12 0x34 0x56 0x78 gives
				// 0x12345678. A first byte of 0x80 or more makes the int negative, and the XOR and
				// comparison then work on the raw bit pattern.
				int check1 = (sig1 << 24) | (sig2[0] << 16) | (sig2[1] << 8) | sig2[2];
				int check2 = (sig3[0] << 24) | (sig3[1] << 16) | (sig3[2] << 8) | sig3[3];
				int check = check1 ^ check2;

				if(check != 340693021) {
					return true;
				}
				return false;
			} else {
				return false;
			}
		}
	}
}
