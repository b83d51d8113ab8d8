using System.IO;

namespace CryptoSearch {
	/// <summary>
	/// One type check. Both methods share data, the bytes read so far from stream.
	/// </summary>
	internal interface IDeterminable {
		FileType DetermineType(ref byte[] data, FileStream stream);

		bool DetermineProtected(ref byte[] data, FileStream stream);
	}
}
