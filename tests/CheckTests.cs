/*
 * Table-driven checks of each type detector through Determinator, one type at a time, against
 * small files built in memory. Cases pairs a check with a file and what the list would show. The
 * theory writes each file to a temporary path, runs the detector on it, and compares the
 * recognised flag, the type and the protection. Two facts cover an OLE file cut short before its
 * 4-byte record, and reading single bytes out of a Base64 string.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using static CryptoSearch.Tests.Samples;

namespace CryptoSearch.Tests {
	public class CheckTests {
		/// <summary>
		/// 20 bytes, with the two bytes 0 and 1 at offset 0 and the ASCII text at offset 4; later
		/// Access cases lay further bytes over this header.
		/// </summary>
		private static readonly byte[] JetDb = Make(20, (0, new byte[] {0, 1}), (4, "Standard Jet DB"));
		private static readonly byte[] PptRecord = {0xFD, 0xFF, 0xFF, 0xFF, 0x0F, 0x00, 0x00, 0x00, 0x03};
		private static readonly byte[] ExcelRecord = {0x09, 0x08, 0x10, 0x00};

		/// <summary>
		/// The check, the file, and what the list would show: protected or not, or null where the
		/// file is not recognised.
		/// </summary>
		public static IEnumerable<object[]> Cases() {
			// Packs one case as the theory's three arguments, so each yield below reads as check,
			// bytes, expectation.
			object[] Case(FileType type, byte[] data, bool? isProtected) => new object[] {type, data, isProtected};

			yield return Case(FileType.Access, Make(106, (0, JetDb), (66, new byte[] {0x86})), false);
			yield return Case(FileType.Access, Make(106, (0, JetDb)), true);
			yield return Case(FileType.Access, Make(106, (0, JetDb), (20, new byte[] {1}), (66, new byte[] {0x14, 0x4E, 0x90, 0x1D})), false);
			yield return Case(FileType.Access, Make(106, (0, JetDb), (20, new byte[] {1})), true);
			// Make cuts the 20-byte header to 19 bytes, so the file is too short to be recognised
			// at all.
			yield return Case(FileType.Access, Make(19, (0, JetDb)), null);

			yield return Case(FileType.Excel, Make(533, (0, Ole), (512, ExcelRecord), (532, new byte[] {225})), false);
			yield return Case(FileType.Excel, Make(533, (0, Ole), (512, ExcelRecord)), true);
			yield return Case(FileType.Excel, Make(533, (0, Ole), (512, ExcelRecord), (532, new byte[] {6})), false);
			yield return Case(FileType.Excel, Make(533, (0, Ole), (512, ExcelRecord), (520, new byte[] {0xFE, 0xFF, 0xFF, 0xFF}), (532, new byte[] {6})), true);
			// Seven bytes hold only part of the 8-byte Ole signature.
			yield return Case(FileType.Excel, Make(7, (0, Ole)), null);

			// The ANSI layout keeps the crypt method at 461, the Unicode one at 513; the other offset
			// is set too, so reading the wrong one fails.
			yield return Case(FileType.Outlook, Make(514, (0, "!BDN"), (10, new byte[] {14}), (513, new byte[] {1})), false);
			// Version byte 15 is below 23, so the ANSI offset 461 is read and its 1 means
			// protected.
			yield return Case(FileType.Outlook, Make(514, (0, "!BDN"), (10, new byte[] {15}), (461, new byte[] {1})), true);
			// Version 23 selects offset 513, which is zero here, so the 1 at 461 must be ignored.
			yield return Case(FileType.Outlook, Make(514, (0, "!BDN"), (10, new byte[] {23}), (461, new byte[] {1})), false);
			yield return Case(FileType.Outlook, Make(514, (0, "!BDN"), (10, new byte[] {36}), (513, new byte[] {0x10})), true);
			// At 513 bytes the file ends just before the Unicode crypt byte at 513, so
			// DetermineProtected reports unprotected even though 461 is set.
			yield return Case(FileType.Outlook, Make(513, (0, "!BDN"), (10, new byte[] {23}), (461, new byte[] {1})), false);
			// Three bytes are one short of the 4-byte "!BDN" signature, so DetermineType returns
			// None.
			yield return Case(FileType.Outlook, Make(3, (0, "!BDN")), null);

			yield return Case(FileType.Pdf, Make(100, (0, "%PDF-1.4"), (70, "trailer << /Encrypt 5 0 R >>")), true);
			yield return Case(FileType.Pdf, Make(100, (0, "%PDF-1.4"), (70, "trailer << /Root 1 0 R >>")), false);
			yield return Case(FileType.Pdf, Make(3, (0, "%PDF")), null);

			yield return Case(FileType.Pgp, Make(10, (0, new byte[] {0x99, 0x01})), true);
			// A lone first byte is too short for the check to recognise.
			yield return Case(FileType.Pgp, Make(1, (0, new byte[] {0x99})), null);

			yield return Case(FileType.Powerpoint, Make(521, (0, Ole), (60, new byte[] {0x0B}), (512, PptRecord)), false);
			yield return Case(FileType.Powerpoint, Make(521, (0, Ole), (512, PptRecord)), true);
			yield return Case(FileType.Powerpoint, Make(7, (0, Ole)), null);

			yield return Case(FileType.Rar, Make(25, (0, "Rar!"), (23, new byte[] {0xC4, 0x90})), true);
			yield return Case(FileType.Rar, Make(25, (0, "Rar!"), (23, new byte[] {0x20, 0x94})), false);
			yield return Case(FileType.Rar, Make(3, (0, "Rar!")), null);

			yield return Case(FileType.Word, Make(527, (0, Ole), (512, WordRecord), (526, new byte[] {1})), true);
			yield return Case(FileType.Word, Make(527, (0, Ole), (512, WordRecord)), false);
			yield return Case(FileType.Word, Make(7, (0, Ole)), null);

			yield return Case(FileType.Zip, Make(30, (0, "PK\x03\x04"), (6, new byte[] {0x09})), true);
			yield return Case(FileType.Zip, Make(30, (0, "PK\x03\x04"), (6, new byte[] {0x08})), false);
			yield return Case(FileType.Zip, Make(3, (0, "PK\x03\x04")), null);
		}

		[Theory]
		[MemberData(nameof(Cases))]
		public void EachCheckTellsItsTypeAndWhetherItIsProtected(FileType type, byte[] data, bool? expected) {
			// The file is deleted before the asserts, so a failing assert does not leave it
			// behind.
			string path = Path.GetTempFileName();
			File.WriteAllBytes(path, data);
			FileType fileType = FileType.None;
			bool isProtected = false;

			bool recognised = new Determinator(type).DetermineFile(new FileInfo(path), ref fileType, ref isProtected);
			File.Delete(path);

			// An unrecognised file (null) must leave fileType at None and isProtected at false.
			Assert.Equal(expected.HasValue, recognised);
			Assert.Equal(expected.HasValue ? type : FileType.None, fileType);
			Assert.Equal(expected ?? false, isProtected);
		}

		[Fact]
		public void CompoundFilesCutBeforeTheirRecordAreNoOfficeType() {
			string path = Path.GetTempFileName();
			// 515 bytes keep only 3 of WordRecord's 4 bytes at offset 512, so the record is cut.
			File.WriteAllBytes(path, Make(515, (0, Ole), (512, WordRecord)));

			foreach(IDeterminable check in new IDeterminable[] {new Excel(), new Powerpoint(), new Word()}) {
				// Each check starts from null data and its own stream, so no check sees bytes
				// another one read.
				byte[] data = null;
				using(FileStream stream = File.OpenRead(path)) {
					Assert.Equal(FileType.None, check.DetermineType(ref data, stream));
				}
			}
			File.Delete(path);
		}

		[Fact]
		public void EachByteOfABase64StringIsReadInPlace() {
			// Index i of the decoded bytes must match byte i read straight from the Base64 text.
			byte[] bytes = {0x99, 0x01, 0xA2, 0xFF, 0x10, 0x7E};
			string base64 = System.Convert.ToBase64String(bytes);

			for(int i = 0; i < bytes.Length; i++) {
				Assert.Equal(bytes[i], Util.GetByteFromBase64(base64, i));
			}
		}
	}
}
