/*
 * Static helpers that hex-encode and decode byte arrays by packing two characters into a ushort,
 * turn plain text into HTML line breaks and non-breaking spaces, and hash text to Base64.
 */
using System;
using System.Message;

namespace Semantics.Config
{
	public class iConvert
	{
		public iConvert()
		{
		}

		static private char[] htoatable=new char[]{'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};
		static private char[] atohtable=new char[]{
			(char)0,(char)1,(char)2,(char)3,(char)4,(char)5,(char)6,(char)7,(char)8,(char)9,(char)0,(char)0,(char)0,(char)0,(char)0,(char)0,(char)0,
			(char)10,(char)11,(char)12,(char)13,(char)14,(char)15
		};

		/// <summary>
		/// The low nibble's digit goes in the high byte and the high nibble's digit in the low
		/// byte. For example, 0x3A gives ('A'&lt;&lt;8)|'3'.
		/// </summary>
		static public ushort bytetochar2(byte b)
		{
			ushort c=b;
			c&=15;
			c=(ushort)htoatable[c];
			c<<=8;

			b>>=4;
			b=(byte)htoatable[b];
			c|=b;
			return c;
		}

		static public string BytesToString(byte[] bytes)
		{
			return bytesToString(bytes, bytes.Length);
		}

		/// <summary>
		/// Two hex characters for each byte.
		/// </summary>
		static public string bytesToString(byte[] bytes,int length)
		{
			// The low byte is written first, so 0x3A becomes "3A". Length must not exceed
			// bytes.Length.
			char[] cc=new char[length*2];
			int i=0;
			for(;i<length;i++)
			{
				byte b=bytes[i];
				ushort c=bytetochar2(b);
				cc[i*2]=(char)(c&255);
				cc[i*2+1]=(char)(c>>8);
			}
	
			string s=new string(cc);
			s=s.Substring(0,i*2);
			return s;
		}

		static public byte char2tobyte(ushort c2)
		{
			// The low byte holds the first character, which becomes the high nibble. Lowercase
			// letters are masked to uppercase, then offset from '0' to index atohtable.
			byte c=(byte)c2;
			if(c>=97)
				c&=95;
			c-=48;
			c=(byte)atohtable[c];
			c<<=4;
			byte d=(byte)(c2>>8);
			if(d>=97)
				d&=95;
			d-=48;
			d=(byte)atohtable[d];
			return (byte)(d | c);
		}

		static public byte[] StringTobytes(string s)
		{
			s=s.ToUpper();
			int i=0;
			// check this string is legal
			char c;
			// Validation runs before the length checks, so a bad character throws even when the
			// string is too long or odd.
			for(;i<s.Length;i++)
			{
				c=s[i];
				if(!(c>=48 && c<=57 || c>=65 && c<=70))
				throw new Exception("iConvert.StringTobytes异常，无效的输入字符串！");
			}
			int len=s.Length;
			if(len>512)
				return null;		// longer than 512 characters unsupported currently!
			if(len % 2 == 1)
			{
				return null;		// odd length!
			}
			else
			{
				len /= 2;
				byte[] b=new byte[len];
				for(i=0;i<len;i++)
				{
					// The second character goes in the high byte, matching the layout that
					// bytetochar2 produces and char2tobyte expects.
					ushort s2=s[i*2+1];
					s2 <<= 8;
					s2 |= (ushort)(s[i*2] & 255);
					byte by=char2tobyte(s2);
					b[i]=by;
				}
				return b;
			}
		}

		public static string HttpEncode(string ascii)
		{
			string sb="";
			int i=0;
			do
			{
				// Each "\r\n" becomes "<BR>". A trailing "\r\n" leaves an empty last line, and
				// empty input returns "".
				int j=ascii.IndexOf("\r\n",i);
				if(j!=-1)
				{
					int len=j-i;
					string line=ascii.Substring(i,len);
					line=FillSpace(line);
					sb=sb+line+"<BR>";
					i+=len+2;
					continue;
				}
				else
				{
					string line=ascii.Substring(i,ascii.Length-i);
					line=FillSpace(line);
					sb+=line;
					break;
				}
			}while(true);
			return sb;
		}

		public static string FillSpace(string line)
		{
			string ret="";

			int n=line.Length;

			for(int i=0;i<n;i++)
			{
				char c=line[i];
				switch(c)
				{
					case ' ':
						ret+="&nbsp;";
						break;
					case '<':
						// A tag is copied unchanged up to '>', so spaces inside it are not turned
						// into &nbsp;.
						for(int j=i;j<n;j++)
						{
							ret+=line[j];
							i=j;
							if(line[j]=='>')
							{
								i=j;
								break;
							}
						}
						break;
					default:
						ret+=c;
						break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns a Base64-encoded string of the SHA-1 hash of the text parameter.
		/// </summary>
		/// <param name="textToHash">Data to hash.</param>
		/// <returns>A Base64-encoded string hash value.</returns>
		public static string HashString(string textToHash)
		{
  
			System.Security.Cryptography.SHA1CryptoServiceProvider cryptoTransformSHA1 =
				new System.Security.Cryptography.SHA1CryptoServiceProvider();
    
			// Compute the hash.
			byte[] Value = System.Text.Encoding.UTF8.GetBytes(textToHash);
  
			byte[] Result = cryptoTransformSHA1.ComputeHash(Value);
  
             // Releases the provider's resources once the hash has been computed.
             cryptoTransformSHA1.Clear();
			// Convert byte array to Base64 string
  
			return Convert.ToBase64String(Result);
		}
	}
}
