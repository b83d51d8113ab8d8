using System;
using System.Collections.Generic;
using System.IO;

namespace CryptoSearch
{
    /// <summary>
    /// Byte helpers shared by the type checks.
    /// </summary>
    class Util
    {
        /// <summary>
        /// Arrays of different lengths never compare equal. A null argument throws.
        /// </summary>
        internal static bool CompareBytes(byte[] array1, byte[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Extracts one decoded byte from a base64 string without decoding the whole string, by
        /// locating the two characters whose 6-bit values span that byte.
        /// </summary>
        internal static byte GetByteFromBase64(string base64Str, long byteOffset)
        {
            byteOffset++;
            // The bit position (byteOffset+1)*8 picks the character index; the remainder 0, 2 or 4
            // selects which bit split applies.
            int loffset = (int)((byteOffset * 8) / 6);
            byte roffset = (byte)((byteOffset * 8) % 6);
            char[] chars = new char[2];

            if(roffset == 0)
            {
                loffset--;
            }
            // The byte ends in character loffset, so it starts in the one before.
            base64Str.CopyTo(loffset - 1, chars, 0, 2);

            // A character padded to a group of four decodes with its 6 bits at the top of a byte.
            byte[] values = new byte[2];
            values[0] = (byte)(Convert.FromBase64String(chars[0] + "AAA")[0] >> 2);
            values[1] = (byte)(Convert.FromBase64String(chars[1] + "AAA")[0] >> 2);

            // Each branch shifts the first character's bits high and the second's low so the two
            // parts join into 8 bits.
            if( roffset == 0 )
            {
                return (byte)((values[0] << 6) + values[1]);
            }
            else if( roffset == 2 )
            {
                return (byte)((values[0] << 2) + (values[1] >> 4));
            }
            else if( roffset == 4 )
            {
                return (byte)((values[0] << 4) + (values[1] >> 2));
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads 4 bytes little-endian, e.g. 01 00 00 00 gives 1.
        /// </summary>
        internal static ulong GetULong(byte[] data, ulong offset)
        {
            return (ulong)(uint)((data[offset + 3] << 24) + (data[offset + 2] << 16) + (data[offset + 1] << 8) + (data[offset + 0]));
        }

        /// <summary>
        /// Grows data so that it holds indexes 0..offset, reading only the missing tail from the
        /// stream. It stops early when the file is too short, so callers must check the length
        /// themselves.
        /// </summary>
        internal static void AppendData(ref byte[] data, FileStream stream, long offset)
        {
            // The first call seeds the buffer with byte 0; an empty file leaves data null.
            if( data == null || data.LongLength == 0 )
            {
                if( stream.Length > 0 )
                {
                    if( stream.Position != 0 )
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                    }
                    data = new byte[] { (byte)stream.ReadByte() };
                } 
            }

            // Empty file was passed to data
            if( stream.Length == 0 )
            {
                return;
            }
            // if we have data allready return
            if( data.LongLength - 1 >= offset )
            {
                return;
            }

            // if the file is already read, return
            if( stream.Length <= offset )
            {
                return;
            }

            // calculate length of data to append
            long length = offset + 1 - data.LongLength;

            // if the data stream is not already where the unread data starts, jump
            if( stream.Position != data.LongLength )
            {
                stream.Seek(data.LongLength, SeekOrigin.Begin);
            }
            // make array containing all missing data
            byte[] bufferArray = new byte[length];
            // The read count assumes the gap fits in an int; a short read
            // leaves zero bytes in the buffer.
            stream.Read(bufferArray, 0, (int)length);

            // create new array
            byte[] newArray = new byte[data.LongLength + length];

            // copy existing into new
            for( long i = 0; i < data.LongLength; i++ )
            {
                newArray[i] = data[i];
            }
            // copy buffer into new
            for( long i = data.LongLength; i < newArray.LongLength; i++ )
            {
                newArray[i] = bufferArray[i - data.LongLength];
            }
            // set the existing array to the new
            data = newArray;
        }

        /// <summary>
        /// Copies length bytes from start. The caller must ensure the range lies inside the array,
        /// or an IndexOutOfRangeException is thrown.
        /// </summary>
        internal static byte[] GetBytes(byte[] array, long start, long length)
        {
            byte[] preArray;
            preArray = new byte[length];
            for( long i = 0; i < length; i++ )
            {
                preArray[i] = array[i + start];
            }
            return preArray;
        }
    }
}
