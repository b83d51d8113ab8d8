using System.Text;
using System.IO;

namespace CryptoSearch
{
    /// <summary>
    /// Recognises RAR archives by their first four bytes.
    /// </summary>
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
            // Index 24 is requested so both flag bytes at 23 and 24 are loaded.
            Util.AppendData(ref data, stream, offset2 + 1);

            if( data.LongLength < offset2 + 2 )
            {
                return false;
            }

            byte[] protectedFlag;

            protectedFlag = Util.GetBytes(data, offset2, 2);
            
            // Only this exact two-byte pair at offset 23 is reported as protected; any other value
            // is reported as unprotected.
            if( protectedFlag[0] == 0x24 && protectedFlag[1] == 0x94)
            {
                return true;
            }

            return false;
        }
    }
}
