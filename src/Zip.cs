/*
 * Recognises a ZIP archive by the four-byte signature at the start of its first local file header
 * and reads that header's general-purpose flags to decide protection.
 */
using System.Text;
using System.IO;

namespace CryptoSearch
{
    class Zip : IDeterminable
    {
        private byte[][] _idSignatures = new byte[][] {
            new byte[] {0x50, 0x4b, 0x03, 0x04},
        };

        private long offset1 = 0;
        private long offset2 = 6;

        public FileType DetermineType(ref byte[] data, FileStream stream)
        {
            Util.AppendData(ref data, stream, offset1 + 3);
            if( data == null )
            {
                return FileType.None;
            }
            if( data.LongLength < offset1 + 4)
            {
                return FileType.None;
            }
            if( !Util.CompareBytes( Util.GetBytes(data, offset1, 4), _idSignatures[0] ) )
            {
                return FileType.None;
            }

            return FileType.Zip;
        }

        public bool DetermineProtected(ref byte[] data, FileStream stream)
        {
            // Loads through byte 6, the low byte of the little-endian flag field; a file of six
            // bytes or fewer counts as unprotected.
            Util.AppendData(ref data, stream, offset2);

            if( data.LongLength < offset2 + 1 )
            {
                return false;
            }

            byte protectedFlag;

            protectedFlag = Util.GetBytes(data, offset2, 1)[0];
            
            // Bit 0 of the flags marks an encrypted entry in the ZIP format; only the first entry
            // is inspected.
            if( (protectedFlag & 1) == 1)
            {
                return true;
            }

            return false;
        }
    }
}
