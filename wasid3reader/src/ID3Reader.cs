using System;
using System.IO;
using System.Text;
using System.Collections;

namespace was.id3reader
{
	// ID3v1 (128 bytes)
	//         Offset    Length    Contents
	//          0           3      the string "TAG" ("ID3" in ID3v2)

	//          3          30      the title of the file
	//        33          30      the artist of the file
	//        63          30      the album of the file
	//        93           4      the year of the file
	//        97          28      comment (session information for recordings)

	// ID3v2
	// <Header for 'Tag version 2'>
	// ID3v2/file identifier   "ID3"
	// ID3v2 version           $03 00
	// ID3v2 flags             %abc00000
	// ID3v2 size              4 * %0xxxxxxx
	// 
	// <Optional padding>
	//
	//
	// <Frame>
	// Frame ID      $xx xx xx xx  (four characters)
	// Size          $xx xx xx xx
	// <per frame>
	// Encoding        $xx  
	// TextColumns

	//                   ISO-8859-1         UTF-16           UTF-16BE           UTF-8
	//
	//Targeted system       global         Windows          macintosh        global
	//Reference            ISO-8859-1   I S O / I E C 1 0 6 4 6 (ASCII + special chars)     [Unicode]  [UTF-8]
	//Aliases              ISO Latin 1  [Unicode]         [Unicode]        [Unicode]
	//BOM                  no           yes               yes              optional         ( BOM: U+FEFF )
	//Byteorder            n/a          little endian     n/a              n/a
	//Termination          $00          $00 00            $00 00           $00
	//Used for             All inform.  Titles/entr       Titles/entr      All inform.
	//Characterset    ISO 8859-1 set    UCS-2             UTF-16 BE coded  UTF-16 BE encoded UCS Transf format
	//Reference        http://www.iso.org/iso/en/CatalogueDetailPage.CatalogueDetail?CSNUMBER=28245&ICS1=35&ICS2=40&ICS3=

	public class ID3Reader
	{
		string _headerStringUTF8;
		byte[] _headerBytes;
		int ID3VersionMajor;
		int ID3VersionMinor;

		Hashtable _hashData;

		public ID3Reader(ref byte[] headerBytes)
		{
			// The caller's array is kept by reference, so later changes to it affect reads.
			_headerBytes = headerBytes;
			// This decoded copy is used only to test whether markers are present, never for
			// offsets.
			_headerStringUTF8 = Encoding.UTF8.GetString(_headerBytes);
			_hashData = new Hashtable();
		}

		#region Properties

		public string Name
		{
			get
			{
				if(_hashData != null)
				{
					if(ID3VersionMajor >= 3)
					{
						if(_hashData.ContainsKey("TIT2"))
							return (string)_hashData["TIT2"];
						if(_hashData.ContainsKey("TIT1"))
							return (string)_hashData["TIT1"];
					}
					else
					{
						if(_hashData.ContainsKey("TT2"))
							return (string)_hashData["TT2"];
						if(_hashData.ContainsKey("TT2"))
							return (string)_hashData["TT2"];
					}
				}

				return "";
			}

		}

		public string Artist
		{
			get
			{
				if(_hashData != null)
				{
					if(ID3VersionMajor >= 3)
					{
						// Prefers TPE2 when both keys exist; ReadMinimumTags stores at most one of
						// them.
						if(_hashData.ContainsKey("TPE2"))
							return (string)_hashData["TPE2"];
						if(_hashData.ContainsKey("TPE1"))
							return (string)_hashData["TPE1"];
					}
					else
					{
						if(_hashData.ContainsKey("TP1"))
							return (string)_hashData["TP1"];
						if(_hashData.ContainsKey("TP2"))
							return (string)_hashData["TP2"];
					}
				}
				
				return "";
			}
		}

		public string Album
		{
			get
			{
				if(_hashData != null)
				{
					if(ID3VersionMajor >= 3)
					{
						if(_hashData.ContainsKey("TALB"))
							return (string)_hashData["TALB"];
					}
					else
					{
						if(_hashData.ContainsKey("TAL"))
							return (string)_hashData["TAL"];
					}
				}
				
				return "";
			}
		}

		#endregion


		#region Public methods

		public bool ReadMinimumTags()
		{
			// Without the "ID3" marker nothing is read and the previous table contents remain.
			if(!_headerStringUTF8.StartsWith("ID3"))
				return false;

			ID3VersionMajor = _readVersion();
			// Hashtable.Add throws on a duplicate key, so the table must be emptied before a
			// second read.
			_hashData.Clear();

			if(ID3VersionMajor >= 3)
			{
				if(_headerStringUTF8.IndexOf("TIT2") > 0)
					_hashData.Add("TIT2", _readFrame("TIT2"));
				// Only one artist frame is stored, with TPE1 checked first.
				if(_headerStringUTF8.IndexOf("TPE1") > 0)
					_hashData.Add("TPE1", _readFrame("TPE1"));
				else if(_headerStringUTF8.IndexOf("TPE2") > 0)
					_hashData.Add("TPE2", _readFrame("TPE2"));
				// The album key is always added, holding empty text when the frame is absent.
				_hashData.Add("TALB", _readFrame("TALB"));
			}
			else
			{
				if(_headerStringUTF8.IndexOf("TT2") > 0)
					_hashData.Add("TT2", _readFrame("TT2"));
				if(_headerStringUTF8.IndexOf("TP1") > 0)
					_hashData.Add("TP1", _readFrame("TP1"));
				else if(_headerStringUTF8.IndexOf("TP2") > 0)
					_hashData.Add("TP2", _readFrame("TP2"));
				_hashData.Add("TAL", _readFrame("TAL"));
			}

			return true;
		}
		#endregion
		
		string _readFrame(string FrameID)
		{
			try
			{
				// A match at offset 0 would be the "ID3" header itself, so only later positions
				// count as a frame.
				if(_headerStringUTF8.IndexOf(FrameID) <= 0)
					return "";

				MemoryStream ms = new MemoryStream(_headerBytes);
				// ASCII decoding yields one char per byte, so IndexOf on this string is the
				// frame's byte offset in the stream; the UTF-8 string cannot be used for
				// positions.
				string s = System.Text.Encoding.ASCII.GetString(_headerBytes);

				// find frame
				int frameOffset = s.IndexOf(FrameID);
				ms.Position = frameOffset;

				int b = 0;

				// check first null byte offset
				int nullByteOffset = 0;
				b = ms.ReadByte();
				// A zero byte where the frame ID should start yields empty text after skipping the
				// run of zeros.
				if(b == 0)
				{
					nullByteOffset = 1;
					b = ms.ReadByte();
					while(b == 0)
					{
						nullByteOffset++;
						b = ms.ReadByte();
					}
					return "";
				}


				string frameName = "";

				// xxxx................
				frameName += (char)b;
				frameName += (char)ms.ReadByte();
				frameName += (char)ms.ReadByte();
				// Version 2 frame IDs are three characters, version 3 and later four.
				if(ID3VersionMajor >= 3)
					frameName += (char)ms.ReadByte();

				// fetch frame data

				// frame size 4bytes
				int frameSize = 0; 
				int readByte = 0;

				if(ID3VersionMajor >= 3)
				{
					for(int i = 0; i < 4; ++i)
					{
						if(frameSize == -1)
							break;

						// Version 3 sizes are plain big-endian, e.g. 00 00 02 01 gives 2*256+1 = 513.
						// In version 4 each of the 4 size bytes contributes 7 bits, so the same
						// bytes give 2*128+1 = 257, and a byte with its top bit set makes the size -1.
						frameSize *= ID3VersionMajor == 3 ? 256 : 128;

						readByte = ms.ReadByte();	// 1111...
						if(ID3VersionMajor > 3 && (readByte&128)!= 0)
						{
							frameSize = -1;	// error
						}
						else
						{
							frameSize += readByte;
						}
					}

				}
				else
				{
					byte [] sizeBytes = new byte[3];
					ms.Read(sizeBytes, 0, 3);

					// Version 2 frames use a 3-byte big-endian size, e.g. 00 01 02 gives 256+2 =
					// 258.
					frameSize = sizeBytes[0]<<16;
					frameSize += sizeBytes[1]<<8;
					frameSize += sizeBytes[2];
				}

				// read flags 
				if(ID3VersionMajor >= 3)
				{
					// Only version 3 and later frames carry two flag bytes before the encoding
					// byte.
					ms.ReadByte();
					ms.ReadByte();
				}

				// encode flag
				//
				// 0 = ISO-8W-LATIN-1
				// 1 = Unicode
				// 2 = UTF-16-BE
				// 3 = UTF-8
				//
				int encodeFlag = ms.ReadByte();
				string frameValue = "";

				// データの読み込み
				byte[] bytes = new byte[frameSize - 1];
				ms.Read(bytes, 0, frameSize -1);

				// 文字コードセットの選択
				Encoding byteEncoding;
				switch(encodeFlag)
				{
					case 0:
						// try ISO8859-1
						if(_isISO8859(ref bytes))
							byteEncoding = Encoding.GetEncoding("iso-8859-1");
						else
							byteEncoding = Encoding.GetEncoding("SJIS");
						break;
					case 1:
						// The byte order mark FE FF marks big-endian text, FF FE little-endian.
						byteEncoding = Encoding.GetEncoding(bytes.Length > 1 && bytes[0] == 0xFE ? "UTF-16BE" : "UTF-16");
						break;
					case 2:
						byteEncoding = Encoding.GetEncoding("UTF-16BE");
						break;
					case 3:
						byteEncoding = new System.Text.UTF8Encoding();
						break;
					default:
						byteEncoding = Encoding.GetEncoding("UTF-16");
						break;
				}

				if(frameValue == "")
					frameValue = byteEncoding.GetString(bytes).TrimStart('\uFEFF').Trim();

				return frameValue;
			}
			catch(Exception ex)
			{
				// Any failure while parsing yields "Unknown" rather than empty text, so callers
				// can tell a broken frame from an absent one.
				Console.WriteLine(ex.ToString());
				return "Unknown";
			}
		}

		bool _isISO8859(ref byte[] frameBytes)
		{
			foreach(byte chr in frameBytes)
			{
				int c = chr;

				// A byte is never above 255, so only the lower bound and the 127-159 range reject.
				if(c < 32 || c > 255)
					return false;

				if(c > 126 && c < 160 )
					return false;
			}

			return true;
		}

		int _readVersion()
		{
			MemoryStream ms = new MemoryStream(_headerBytes);
			ms.Position = 3;

			// The major version is at byte 3 and the minor at byte 4, right after "ID3".
			ID3VersionMajor = ms.ReadByte();
			ID3VersionMinor = ms.ReadByte();

			return ID3VersionMajor;
		}

		#region メソッド

		static uint _byteArrayToUInt(byte[] input)
		{
			// Any length other than 4 yields 0; 00 00 01 00 gives 256.
			if(input.Length != 4)
				return 0;

			uint result = 0;
			result = (uint)input[0]<<24;
			result += (uint)input[1]<<16;
			result += (uint)input[2]<<8;
			result += input[3];

			return result;
		}

		#endregion

	}

}
