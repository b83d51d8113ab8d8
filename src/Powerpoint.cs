/*
 * Recognises a file in two stages: an 8-byte header at offset 0, then a 9-byte block at offset 512
 * that must match one of two patterns. The Word check uses the same header, so the second stage is
 * what tells the two apart. Protection is judged from the single byte at offset 60.
 */
using System.IO;

namespace CryptoSearch {
	internal class Powerpoint : IDeterminable {
		private readonly byte[][] _idSignatures = new[] {
			new byte[] {0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1},
			new byte[] {0xFD, 0xFF, 0xFF, 0xFF, 0x0F, 0x00, 0x00, 0x00, 0x03},
			new byte[] {0xFD, 0xFF, 0xFF, 0xFF, 0x06, 0x00, 0x00, 0x00, 0xFE}
		};

		private long offset1 = 0;
		private long offset2 = 512;
		private long offset3 = 60;

		public FileType DetermineType(ref byte[] data, FileStream stream) {
			Util.AppendData(ref data, stream, offset1 + 7);

			if(data == null) {
				return FileType.None;
			}
			if(data.LongLength < (offset1 + 8)) {
				return FileType.None;
			}

			byte[] sig1 = Util.GetBytes(data, offset1, 8);

			if(Util.CompareBytes(sig1, _idSignatures[0])) {
				// The buffer is asked to reach byte 520 only after the header matches, and a file
				// shorter than 521 bytes is then rejected.
				Util.AppendData(ref data, stream, offset2 + 8);

				if(data.LongLength < (offset2 + 9)) {
					return FileType.None;
				}

				byte[] sig2 = Util.GetBytes(data, offset2, 9);

				if(Util.CompareBytes(sig2, _idSignatures[1]) || Util.CompareBytes(sig2, _idSignatures[2])) {
					return FileType.Powerpoint;
				}

				return FileType.None;
			}

			return FileType.None;
		}

		public bool DetermineProtected(ref byte[] data, FileStream stream) {
			Util.AppendData(ref data, stream, offset3);

			if(data.LongLength < (offset3 + 1)) {
				return false;
			}

			byte check = Util.GetBytes(data, offset3, 1)[0];

			// Any value other than 0x0B, including 0x00, is reported as protected.
			if(check != 0x0B) {
				return true;
			}

			return false;
		}
	}
}
