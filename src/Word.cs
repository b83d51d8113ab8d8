/*
 * Recognises a file by the same 8-byte header the Powerpoint check uses plus a 4-byte signature at
 * offset 512. The file is reported as protected when the byte at offset 526 is non-zero.
 */
using System.IO;

namespace CryptoSearch {
	internal class Word : IDeterminable {
		private readonly byte[][] _idSignatures = new[] {
			new byte[] {0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1},
			new byte[] {0xEC, 0xA5, 0xC1, 0x00}
		};

		private long offset1 = 0;
		private long offset2 = 512;
		private long offset3 = 526;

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
				// Bytes 512 to 515 hold the second signature, so a file shorter than 516 bytes is
				// rejected.
				Util.AppendData(ref data, stream, offset2 + 3);

				if(data.LongLength < (offset2 + 4)) {
					return FileType.None;
				}

				byte[] sig2 = Util.GetBytes(data, offset2, 4);

				if(Util.CompareBytes(sig2, _idSignatures[1])) {
					return FileType.Word;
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

			// Only 0x00 means unprotected; any other value, such as 0x01, returns true.
			if(check != 0x00) {
				return true;
			}

			return false;
		}
	}
}
