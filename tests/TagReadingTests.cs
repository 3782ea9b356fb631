/*
 * Builds small tag headers in memory and checks that MDExtract reads the name, artist and album
 * from them. Id3Header and M4aHeader assemble the bytes field by field. IsValidHeader is given the
 * same bytes turned into a string through ISO-8859-1, which maps each byte to one character. The
 * tests cover ID3 v2.2 and v2.3 frames, M4A atoms, the band frame taking the artist's place, and
 * untagged input, where the two readers report absent names differently.
 */
using System;
using System.Collections.Generic;
using System.Text;
using was.iRenew.mdextract;
using Xunit;

namespace Tests
{
    public class TagReadingTests
    {
        /// <summary>An ID3v2.2 or v2.3 header holding the given text frames (ISO-8859-1 text).</summary>
        internal static byte[] Id3Header(int version, params string[] idAndText)
        {
            // This is the ten-byte ID3v2 header: "ID3", the major version, revision 0, flags 0,
            // then the four size bytes 0, 0, 2, 0. The size uses seven bits per byte, so the 2
            // declares a 256-byte tag body.
            List<byte> bytes = new List<byte>(Encoding.ASCII.GetBytes("ID3"));
            bytes.AddRange(new byte[] { (byte)version, 0, 0, 0, 0, 2, 0 });
            for (int i = 0; i < idAndText.Length; i += 2)
            {
                byte[] text = Encoding.GetEncoding("iso-8859-1").GetBytes(idAndText[i + 1]);
                // A frame's size counts the encoding byte as well as the text, so the text "x"
                // gives a size of 2.
                int size = text.Length + 1;
                bytes.AddRange(Encoding.ASCII.GetBytes(idAndText[i]));
                // A v2.3 frame header is a four-character ID, a four-byte big-endian size and two
                // flag bytes, while v2.2 uses a three-character ID and a three-byte size. Only the
                // low 16 bits of the size are written.
                if (version >= 3)
                    bytes.AddRange(new byte[] { 0, 0, (byte)(size >> 8), (byte)size, 0, 0 });
                else
                    bytes.AddRange(new byte[] { 0, (byte)(size >> 8), (byte)size });
                // Encoding byte 0 marks the frame text as ISO-8859-1, which matches how the text
                // bytes were produced.
                bytes.Add(0);
                bytes.AddRange(text);
            }
            // Zero padding after the last frame, as ID3 allows before the audio.
            bytes.AddRange(new byte[64]);
            return bytes.ToArray();
        }

        /// <summary>An M4A header: ftyp atom, then ©nam, ©ART and ©alb atoms with data atoms.</summary>
        internal static byte[] M4aHeader(string name, string artist, string album)
        {
            Encoding latin = Encoding.GetEncoding("iso-8859-1");
            List<byte> bytes = new List<byte>();
            // The ftyp atom is 0x14 = 20 bytes: the four size bytes, "ftyp", the brand "M4A ", a
            // zero minor version and one compatible brand, four bytes each.
            bytes.AddRange(new byte[] { 0, 0, 0, 0x14 });
            bytes.AddRange(latin.GetBytes("ftypM4A \0\0\0\0M4A "));
            foreach (string[] atom in new[] { new[] { "nam", name }, new[] { "ART", artist }, new[] { "alb", album } })
            {
                // Each tag atom is 8 bytes of size and name wrapped around a data atom of 16 bytes
                // plus the UTF-8 text; for "a", that makes a 25-byte tag atom holding a 17-byte
                // data atom.
                byte[] text = Encoding.UTF8.GetBytes(atom[1]);
                bytes.AddRange(_bigEndian(24 + text.Length));
                // In ISO-8859-1 the © sign is the single byte 0xA9, so the atom name stays four
                // bytes long.
                bytes.AddRange(latin.GetBytes("\u00a9" + atom[0]));
                bytes.AddRange(_bigEndian(16 + text.Length));
                bytes.AddRange(latin.GetBytes("data"));
                // Data atom version and flags, where type 1 marks UTF-8 text, followed by four
                // zero bytes.
                bytes.AddRange(new byte[] { 0, 0, 0, 1, 0, 0, 0, 0 });
                bytes.AddRange(text);
            }
            return bytes.ToArray();
        }

        private static byte[] _bigEndian(int value)
        {
            // The most significant byte comes first, so 25 gives 00 00 00 19.
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        [Fact]
        public void ExtractMetaData_ReadsNameArtistAlbumFromId3v23_AccentedIso88591TextUnchanged()
        {
            // The album frame is 200 bytes long, its size 00 00 00 C8.
            string album = "\u00c4rger" + new string('!', 194);
            // The accented letters are single ISO-8859-1 bytes, so the reader must decode the
            // frames as Latin-1 to get them back unchanged.
            byte[] header = Id3Header(3, "TIT2", "Caf\u00e9 Noir", "TPE1", "Bj\u00f6rk Ensemble", "TALB", album);

            FileMetaData fmd = MDExtract.ExtractMetaData(ref header, EFileTypes.MP3);

            Assert.Equal("Caf\u00e9 Noir", fmd.Name);
            Assert.Equal("Bj\u00f6rk Ensemble", fmd.Artist);
            Assert.Equal(album, fmd.Album);
        }

        [Fact]
        public void ExtractMetaData_ReadsNameArtistAlbumFromM4aAtoms()
        {
            byte[] header = M4aHeader("Evening Tune", "Other Artist", "Second Album");

            FileMetaData fmd = MDExtract.ExtractMetaData(ref header, EFileTypes.M4A);

            Assert.Equal("Evening Tune", fmd.Name);
            Assert.Equal("Other Artist", fmd.Artist);
            Assert.Equal("Second Album", fmd.Album);
        }

        [Fact]
        public void IsValidHeader_ChecksTheHeaderOfItsOwnType()
        {
            // The bytes become a string with one character per byte, the form IsValidHeader takes;
            // each header must pass only for its own file type, and null must be rejected rather
            // than throw.
            string id3 = Encoding.GetEncoding("iso-8859-1").GetString(Id3Header(3, "TIT2", "x"));
            string m4a = Encoding.GetEncoding("iso-8859-1").GetString(M4aHeader("a", "b", "c"));

            Assert.True(MDExtract.IsValidHeader(id3, EFileTypes.MP3));
            Assert.True(MDExtract.IsValidHeader(m4a, EFileTypes.M4A));
            Assert.False(MDExtract.IsValidHeader(id3, EFileTypes.M4A));
            Assert.False(MDExtract.IsValidHeader(m4a, EFileTypes.MP3));
            Assert.False(MDExtract.IsValidHeader(null, EFileTypes.MP3));
        }

        [Fact]
        public void ExtractMetaData_ReadsId3v22Frames()
        {
            byte[] header = Id3Header(2, "TT2", "Old Song", "TP1", "Old Band", "TAL", "Old Album");

            // Passed as UNKNOWN, so the reader has to recognise the v2.2 tag from its bytes rather
            // than from the file type.
            FileMetaData fmd = MDExtract.ExtractMetaData(ref header, EFileTypes.UNKNOWN);

            Assert.Equal("Old Song", fmd.Name);
            Assert.Equal("Old Band", fmd.Artist);
            Assert.Equal("Old Album", fmd.Album);
        }

        [Fact]
        public void ExtractMetaData_TakesTheBandWithoutAnArtist_AndAnEmptyAlbumWithoutOne()
        {
            // With no TPE1 frame, the TPE2 band frame fills Artist, and the absent TALB leaves
            // Album as an empty string rather than null.
            byte[] header = Id3Header(3, "TIT2", "Solo", "TPE2", "Band Leader");

            FileMetaData fmd = MDExtract.ExtractMetaData(ref header, EFileTypes.MP3);

            Assert.Equal("Solo", fmd.Name);
            Assert.Equal("Band Leader", fmd.Artist);
            Assert.Equal("", fmd.Album);
        }

        [Fact]
        public void ExtractMetaData_OfAHeaderWithoutTags_GivesNoNames()
        {
            byte[] header = Encoding.ASCII.GetBytes("plain sound data with no tag in front of it");

            // The same untagged bytes give null names from the MP3 reader but empty strings from
            // the M4A reader.
            FileMetaData mp3 = MDExtract.ExtractMetaData(ref header, EFileTypes.MP3);
            FileMetaData m4a = MDExtract.ExtractMetaData(ref header, EFileTypes.M4A);

            Assert.Null(mp3.Name);
            Assert.Null(mp3.Artist);
            Assert.Equal("", m4a.Name);
            Assert.Equal("", m4a.Album);
        }
    }
}
