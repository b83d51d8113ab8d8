/*
 * Recognises Excel workbooks and judges their protection by reading fixed offsets from the shared
 * buffer. DetermineType needs the first signature in bytes 0–7 and then either four bytes at 512
 * matching the second signature or five bytes there matching the third. DetermineProtected, which
 * Determinator calls only after a match, reads byte 532 and, for one value, the four bytes at 520.
 */
using System.Text;
using System.IO;

namespace CryptoSearch
{
    class Excel : IDeterminable
    {
        private byte[][] _idSignatures = new byte[][] {
            new byte[] {0xd0, 0xcf, 0x11, 0xe0, 0xa1, 0xb1, 0x1a, 0xe1}, // Word, Excel, Powerpoint
            new byte[] {0x09, 0x08, 0x10, 0x00}, // Excel
            new byte[] {0xfd, 0xff, 0xff, 0xff, 0x0a}, // Excel >= Excel5
            new byte[] {0xfe, 0xff, 0xff, 0xff} // Excel >= Excel5
        };

        private long offset1 = 0;
        private long offset2 = 512;
        private long offset3 = 532;
        private long offset4 = 520;

        public FileType DetermineType(ref byte[] data, FileStream stream)
        {
            Util.AppendData(ref data, stream, offset1 + 7);
            if( data == null )
            {
                return FileType.None;
            }
            if( data.LongLength < offset1 + 8)
            {
                return FileType.None;
            }
            if( !Util.CompareBytes( Util.GetBytes(data, offset1, 8), _idSignatures[0] ) )
            {
                return FileType.None;
            }
            // Loads through byte 516, so a file must be at least 517 bytes long even when only the
            // 4-byte signature would match.
            Util.AppendData(ref data, stream, offset2 + 4);
            if( data.LongLength < offset2 + 5)
            {
                return FileType.None;
            }

            byte[] shortArray = Util.GetBytes(data, offset2, 4);

            byte[] longArray = Util.GetBytes(data, offset2, 5);

            if( Util.CompareBytes( shortArray, _idSignatures[1] ) || Util.CompareBytes( longArray, _idSignatures[2] ) )
            {
                    return FileType.Excel;
            }

            return FileType.None;
        }

        public bool DetermineProtected(ref byte[] data, FileStream stream)
        {
            // Loads through byte 532; a file too short to reach it counts as unprotected.
            Util.AppendData(ref data, stream, offset3);

            if( data.LongLength < offset3 + 1 )
            {
                return false;
            }

            byte protectionByte;

            protectionByte = Util.GetBytes(data, offset3, 1)[0];

            if( protectionByte == 225 )
            {
                return false;
            }

            // The value 6 means protected only when bytes 520–523 match the fourth signature;
            // every value other than 225 and 6 counts as protected.
            if( protectionByte == 6 )
            {
                if( !Util.CompareBytes( Util.GetBytes(data, offset4, 4), _idSignatures[3] ) )
                {
                    return false;
                }
            }
                
            return true;
        }
    }
}
