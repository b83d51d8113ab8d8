using System.IO;

namespace CryptoSearch {
	internal class Outlook : IDeterminable {
		private readonly byte[][] _idSignatures = new[] {
			new byte[] {0x21, 0x42, 0x44, 0x4E}
		};

		private long offset1 = 0;
		private long offset2 = 10;
		private long offset3 = 461;
		private long offset4 = 513;

		public FileType DetermineType(ref byte[] data, FileStream stream) {
			Util.AppendData(ref data, stream, offset1 + 3);

			if(data == null) {
				return FileType.None;
			}
			if(data.LongLength < (offset1 + 4)) {
				return FileType.None;
			}

			byte[] signature = Util.GetBytes(data, offset1, 4);

			if(Util.CompareBytes(signature, _idSignatures[0])) {
				return FileType.Outlook;
			}

			return FileType.None;
		}

		/// <summary>
		/// The 2-byte little-endian version at offset 10 picks the layout: 23 or more is Unicode,
		/// with the crypt method byte at 513, else ANSI, with it at 461. Any nonzero value means
		/// encrypted, and files too short to hold it are reported as unprotected.
		/// </summary>
		public bool DetermineProtected(ref byte[] data, FileStream stream) {
			Util.AppendData(ref data, stream, offset2 + 1);

			if(data.LongLength < (offset2 + 2)) {
				return false;
			}

			byte[] version = Util.GetBytes(data, offset2, 2);
			long offset = (version[0] | (version[1] << 8)) >= 23 ? offset4 : offset3;

			Util.AppendData(ref data, stream, offset);

			if(data.LongLength < (offset + 1)) {
				return false;
			}

			byte cryptMethod = Util.GetBytes(data, offset, 1)[0];

			if(cryptMethod != 0x00) {
				return true;
			}

			return false;
		}
	}
}
