/*
 * Pulls title, artist and album text out of a file's leading bytes. ExtractMetaData stores the
 * bytes and an ISO-8859-1 string of them in static fields, then either searches that string for
 * M4A keys or passes the bytes to ID3Reader. The M4A helper reads those fields, so each call
 * overwrites what the previous call stored. IsValidHeader separately checks a header string
 * against the expected file type.
 */
using System;
using System.Text;
using was.id3reader;
namespace was.iRenew.mdextract
{
    public enum EFileTypes
    {
        UNKNOWN = 0,
        M4A = 1,
        MP3 = 2,
        ALOSSLESS = 3,
        WAV = 5,
    }
    public class MDExtract
    {
        private static byte[] _headerBytes;
        private static String _headerISO;
        public static FileMetaData ExtractMetaData(ref byte[] headerBytes, EFileTypes ftype)
        {
            FileMetaData fmd = new FileMetaData();
            _headerBytes = headerBytes;
            // ISO-8859-1 maps each byte to exactly one char, so an index found in _headerISO is
            // also the matching index in _headerBytes.
            Encoding ISO = Encoding.GetEncoding("iso-8859-1"); //Only & only works
            _headerISO = ISO.GetString(_headerBytes);
            switch (ftype)
            {
                case EFileTypes.M4A:
                    fmd.Name = _extractAtom_M4A("nam");
                    fmd.Artist = _extractAtom_M4A(@"ART");
                    fmd.Album = _extractAtom_M4A("alb");
                    break;
                case EFileTypes.MP3:
                    fmd = _extractFMDFromMP3();
                    break;
                // UNKNOWN, ALOSSLESS and WAV all take the ID3 path.
                default:
                    fmd = _extractFMDFromMP3();
                    break;
            }
            return fmd;
        }
        private static FileMetaData _extractFMDFromMP3()
        {
            FileMetaData fmd = new FileMetaData();
            was.id3reader.ID3Reader mp3 = new ID3Reader(ref _headerBytes);
            if (mp3.ReadMinimumTags())
            {
                // Trim('\0') strips null padding from the tag text.
                fmd.Name = mp3.Name.Trim('\0');
                fmd.Artist = mp3.Artist.Trim('\0');
                fmd.Album = mp3.Album.Trim('\0');
            }
            return fmd;
        }
        private static String _extractAtom_M4A(String key)
        {
            int indx = 0;
            String actualkey;
            String returnVal = "";
            UInt32 actualVal;
            try
            {
                indx = 0;
                actualkey = "©" + key;
                // A match at index 0 is treated as absent, the same as -1.
                if ((indx = _headerISO.IndexOf(actualkey)) > 0) //Exists
                {
                    UTF8Encoding utf8 = new UTF8Encoding();
                    // Skips the four-char key. The next 4 bytes are read as a big-endian length,
                    // then 12 more bytes are skipped and 16 is subtracted from the length. For a
                    // length of 21 at key position p, 5 text bytes are read from p+20 to p+24.
                    indx += 4;
                    actualVal = _byteArrayToUInt(new byte[] { _headerBytes[indx++], _headerBytes[indx++], 
                        _headerBytes[indx++], _headerBytes[indx++] });
                    // Only lengths from 1 to 255 are read; anything else, including the 0 that
                    // _byteArrayToUInt returns for a bad array, gives "".
                    if (actualVal <= 0 || actualVal > 255)
                    {
                        return ""; //Can only store till 255 chars for sayin, in-that-case we won't
                    }
                    indx += 12;
                    actualVal -= 16;
                    byte[] textBytes = new byte[actualVal];
                    int k = 0;
                    for (int i = indx; i < indx + actualVal; i++)
                    {
                        textBytes[k++] = _headerBytes[i];
                    }
                    returnVal = utf8.GetString(textBytes);
                }
                else
                {
                    returnVal = "";
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as indexing past the end of _headerBytes, is printed and the
                // key yields "".
                Console.WriteLine(ex.ToString());
                returnVal = "";
            }
            return returnVal;
        }
        public static bool IsValidHeader(String header, EFileTypes ftype)
        {
            if (header == null)
            {
                return false;
            }
            // The M4A marker may appear anywhere in the header, but the MP3 marker must be at the
            // start.
            if (ftype == EFileTypes.M4A && header.Contains("ftypM4A"))
            {
                return true;
            }
            else if (ftype == EFileTypes.MP3 && header.StartsWith("ID3"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Combines the bytes big-endian: bytes 00 00 01 02 give 258.
        /// </summary>
        private static UInt32 _byteArrayToUInt(byte[] input)
        {
            if (input.Length != 4)
            {
                return 0;
            }
            UInt32 retval = 0;
            retval = ((UInt32)input[0]) << 24;
            retval += (UInt32)input[1] << 16;
            retval += (UInt32)input[2] << 8;
            retval += (UInt32)input[3];
            return retval;
        }
    }
    
    /// <summary>
    /// For MP3 input these fields stay null if the tags are not read, while the M4A path sets ""
    /// for each missing key.
    /// </summary>
    public class FileMetaData
    {
        public String Name;
        public String Artist;
        public String Album;
    }
}
