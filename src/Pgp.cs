/*
 * Recognises a file by matching its first two bytes against six accepted pairs, and treats every
 * file recognised this way as protected without reading any further.
 */
using System.IO;

namespace CryptoSearch {
	internal class Pgp : IDeterminable {
		private readonly byte[][] _idSignatures = new[] {
			new byte[] {0x99, 0x00},
			new byte[] {0x99, 0x01},
			new byte[] {0x95, 0x00},
			new byte[] {0x95, 0x01},
			new byte[] {0x95, 0x03},
			new byte[] {0xA6, 0x00}
		};

		private long offset1 = 0;

		public FileType DetermineType(ref byte[] data, FileStream stream) {
			// Only bytes 0 and 1 are needed, so an empty or one-byte file fails the length check
			// below.
			Util.AppendData(ref data, stream, offset1 + 1);

			if(data == null) {
				return FileType.None;
			}
			if(data.LongLength < (offset1 + 2)) {
				return FileType.None;
			}

			byte[] signature = Util.GetBytes(data, offset1, 2);

			if(Util.CompareBytes(signature, _idSignatures[0]) || Util.CompareBytes(signature, _idSignatures[1]) ||
			   Util.CompareBytes(signature, _idSignatures[2]) || Util.CompareBytes(signature, _idSignatures[3]) ||
			   Util.CompareBytes(signature, _idSignatures[4]) || Util.CompareBytes(signature, _idSignatures[5])) {
				return FileType.Pgp;
			}

			return FileType.None;
		}

		public bool DetermineProtected(ref byte[] data, FileStream stream) {
			// No header byte is inspected, so the result is the same for every file.
			return true;
		}
	}
}
