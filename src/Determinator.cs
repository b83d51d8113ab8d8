/*
 * Identifies a file's type and protection by asking detectors in turn. The constructor builds one
 * detector per requested FileType in the given order, which is also the checking order.
 * DetermineFile opens the file read-only and passes every detector the same stream and one growing
 * byte buffer, so bytes loaded by one detector are reused by the next. The first detector whose
 * DetermineType returns something other than None decides the protection flag and ends the search.
 */
using System;
using System.IO;

namespace CryptoSearch
{
    class Determinator
    {
        private IDeterminable[] _determinables;

        public Determinator(params FileType[] fileTypes)
        {
            _determinables = new IDeterminable[fileTypes.Length];

            for( int i = 0; i < fileTypes.Length; i++ )
            {
                switch( fileTypes[i] )
                {
                    case FileType.Access:
                        _determinables[i] = new Access();
                        break;
                    case FileType.Excel:
                        _determinables[i] = new Excel();
                        break;
                    case FileType.Outlook:
                        _determinables[i] = new Outlook();
                        break;
                    case FileType.Pdf:
                        _determinables[i] = new Pdf();
                        break;
                    case FileType.Pgp:
                        _determinables[i] = new Pgp();
                        break;
                    case FileType.Powerpoint:
                        _determinables[i] = new Powerpoint();
                        break;
                    case FileType.Rar:
                        _determinables[i] = new Rar();
                        break;
                    case FileType.Word:
                        _determinables[i] = new Word();
                        break;
                    case FileType.Zip:
                        _determinables[i] = new Zip();
                        break;
                    default:
                        _determinables[i] = null;
                        break;
                }
            }
        }

        public bool DetermineFile(FileInfo file, ref FileType fileType, ref bool isProtected)
        {
            if( file == null )
            {
                throw new ArgumentNullException("file", "FileInfo must not be null");
            }

            FileStream fileStream = null;

            try
            {
                fileStream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read);

                // Starts null; Util.AppendData loads the first byte on the first call and extends
                // the buffer from there, and passing it by ref lets each detector see what earlier
                // ones loaded.
                byte[] fileData = null;

                foreach( IDeterminable determinable in _determinables )
                {
                    // fileType is overwritten by every detector tried, so when nothing matches it
                    // is left holding the last result, None.
                    if( (fileType = determinable.DetermineType(ref fileData, fileStream)) != FileType.None )
                    {
                        isProtected = determinable.DetermineProtected(ref fileData, fileStream);

                        fileStream.Close();
                        fileStream = null;

                        return true;
                    }
                }

                fileStream.Close();
                fileStream = null;
                return false;
            }
            catch
            {
                // Any exception from opening, reading or a detector is swallowed and reported as
                // false, the same answer as no match.
                if(fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
                
                return false;
            }
        }
    }
}
