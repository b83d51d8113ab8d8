/*
 * Recognises a RAR archive by its four-byte leading signature and reads a flag byte at a fixed
 * offset to decide whether it is password protected. Both methods work on the buffer shared across
 * detectors, extending it only as far as each check needs.
 */
using System.Text;
using System.IO;

namespace CryptoSearch
{
    class Rar : IDeterminable
    {
        private byte[][] _idSignatures = new byte[][] {
            new byte[] {0x52, 0x61, 0x72, 0x21},
        };

        private long offset1 = 0;
        private long offset2 = 23;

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

            return FileType.Rar;
        }

        public bool DetermineProtected(ref byte[] data, FileStream stream)
        {
            // Loads through byte 24 so both flag bytes at 23 and 24 exist; a file of 24 bytes or
            // fewer is reported unprotected.
            Util.AppendData(ref data, stream, offset2 + 1);

            if( data.LongLength < offset2 + 2 )
            {
                return false;
            }

            byte[] protectedFlag;

            protectedFlag = Util.GetBytes(data, offset2, 2);
            
            // The file header's flags are little-endian at offset 23; bit 0x04 of the low byte marks
            // a file encrypted with a password.
            if( (protectedFlag[0] & 0x04) != 0 )
            {
                return true;
            }

            return false;
        }
    }
}
