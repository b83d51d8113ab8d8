/*
 * Recognises a PDF by its four-byte leading signature and judges protection from the file's tail
 * rather than from the shared buffer.
 */
using System;
using System.Text;
using System.IO;

namespace CryptoSearch
{
    class Pdf : IDeterminable
    {
        byte[][] _idSignatures = new byte[][] {
          new byte[] {0x25, 0x50, 0x44, 0x46}  
        };

        private long offset1 = 0;

        public FileType DetermineType(ref byte[] data, FileStream stream)
        {
            Util.AppendData(ref data, stream, offset1 + 3);
            if (data == null)
            {
                return FileType.None;
            }
            // AppendData loads through index 3, so a file under four bytes leaves the buffer short
            // and is rejected.
            if (data.LongLength < offset1 + 4)
            {
                return FileType.None;
            }

            if( !Util.CompareBytes( Util.GetBytes(data, offset1, 4), _idSignatures[0] ) )
            {
                return FileType.None;
            }

            return FileType.Pdf;
        }

        public bool DetermineProtected(ref byte[] data, FileStream stream)
        {
            byte[] buffer = new byte[64];
            // Reads the last 64 bytes straight from the stream, ignoring data; lowercasing makes
            // any casing of "encrypt" count.
            stream.Seek(-64, SeekOrigin.End);
            stream.Read(buffer, 0, 64);

            string bufferString = Encoding.ASCII.GetString(buffer);

            return bufferString.ToLower().Contains("encrypt");
        }
    }
}
