namespace CryptoSearch {
	/// <summary>
	/// The types the checks recognise; None is a check's miss.
	/// </summary>
	public enum FileType {
		None,
		Access,
		Excel,
		Outlook,
		Pdf,
		Pgp,
		Powerpoint,
		Rar,
		Word,
		Zip
	}
}
