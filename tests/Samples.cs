using System;
using System.IO;
using System.Text;

namespace CryptoSearch.Tests {
	/// <summary>
	/// Makes the test files: length zero bytes with each part written at its offset, cut at length.
	/// </summary>
	internal static class Samples {
		internal static readonly byte[] Ole = {0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1};
		internal static readonly byte[] WordRecord = {0xEC, 0xA5, 0xC1, 0x00};

		internal static byte[] Make(int length, params (int Offset, object Bytes)[] parts) {
			var data = new byte[length];
			foreach(var part in parts) {
				byte[] bytes = part.Bytes as byte[] ?? Encoding.ASCII.GetBytes((string) part.Bytes);
				Array.Copy(bytes, 0, data, part.Offset, Math.Min(bytes.Length, length - part.Offset));
			}
			return data;
		}

		internal static string NewFolder() {
			string folder = Path.Combine(Path.GetTempPath(), "CryptoSearch.Tests", Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
