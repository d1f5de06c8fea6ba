/*
 * Converts bytes to and from uppercase hex text, renders CRLF-broken text as HTML with <BR> and
 * &nbsp;, and hashes strings to Base64 SHA-1.
 */
using System;
using System.Security.Cryptography ;
namespace Semantics.Base.Config
{
	/// <summary> 数据转换工具
	/// </summary>
	public class iConvert
	{
		private static char[] htoatable = {'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};

		private static char[] atohtable ={ '\x0000', '\x0001', '\x0002', '\x0003', '\x0004', '\x0005', '\x0006', '\x0007', '\x0008', '\x0009',
										 '\x0000', '\x0000', '\x0000', '\x0000', '\x0000', '\x0000', '\x0000', '\x000A', '\x000B', '\x000C', '\x000D',
										 '\x000E', '\x000F'
									  };

		public iConvert()
		{
		}


		/// <summary>
		/// Returns the high nibble's hex digit in the low byte and the low nibble's digit in the
		/// high byte, so 0xA7 gives 'A' low and '7' high.
		/// </summary>
		public static ushort bytetochar2(byte b)
		{
			ushort ret =(ushort)b;
			ret &= (ushort)0x0F;
			ret = htoatable[ret];
			ret <<= 8;
			b>>= 4;
			b = (byte)htoatable[b];
			ret |= (ushort)b;
			return ret;
		}
		public static string BytesToString(byte[] bytes) 
		{
			return bytesToString(bytes ,bytes.Length ) ;
		}
		
		/// <summary>
		/// The low byte of each packed pair is written first, so every byte is spelled high nibble
		/// first: { 0xA7, 0x05 } with length 2 gives "A705".
		/// </summary>
		public static string bytesToString(byte[] bytes,int length)
		{
			// Two chars for each byte.
			char []chars =new char[length*2];
			int i=0;
			byte b;
			ushort c2 ;
			for(;i<length;i++)
			{
				b = (byte )bytes[i];
				c2 =(ushort) bytetochar2(b);
				chars[i*2] =(char) (c2&0xFF);
				chars[i*2+1] =(char) (c2>>8);
			}
			string str = new string(chars);
			str =str.Substring(0,i*2);
			return str;
		}

		/// <summary>
		/// Reverses bytetochar2: the low byte's char, folded to upper case, is looked up in
		/// atohtable as the high nibble, and the high byte's char as the low nibble.
		/// </summary>
		public static byte char2tobyte(ushort c2)
		{
			byte c = (byte)c2 ;
			if(c>=97)c &= 95;
			c-=48;
			c =(byte) atohtable[c] ;
			c <<= 4;

			byte ch = (byte)(c2>>8) ;
			if(ch>=97) ch &= 95;
			ch -= 48 ;
			ch = (byte)atohtable[ch];
			return (byte)(ch |c);
		}

		/// <summary>
		/// Throws on any non-hex character, returns null for odd lengths or more than 512 chars,
		/// and takes the first char of each pair as the high nibble, so "a705" gives { 0xA7, 0x05
		/// }.
		/// </summary>
		public static byte[] StringTobytes(string s)
		{
			s=s.ToUpper();
			int i=0;
			char c;
			while(i<s.Length) 
			{
				c = s[i];
				if( (c>='0'&&c<='9') ||(c>='A'&&c<='F'))
				{

				}
				else throw new Exception("iConvert.StringTobytes异常，无效的输入字符串！");
				i++;
			}
			int l = s.Length;
			if(l>512) return null ;
			if(l%2 ==1) 
			{
				return null ;
			}
			l /=2 ;
			
			byte []bts = new byte[l];

			for(i=0;i<l;i++)
			{
				ushort  cc2 =(ushort )(s[i*2+1]<<8);
				cc2 |= (ushort)(s[i*2]&0xFF);
				byte cc = char2tobyte(cc2) ;
				bts[i] = cc ;
			}
			return bts;	
		}


		/// <summary>
		/// Each CRLF-separated segment runs through FillSpace and the segments are joined with
		/// "&lt;BR&gt;"; an empty string returns "".
		/// </summary>
		public static string HttpEncode(string ascii)
		{
			string html = "" ;
			int start = 0 ;
			do
			{
				int length = ascii.IndexOf("\r\n",start );
				if(length != -1)
				{
					length-=start ;
					string ss = ascii.Substring(start,length);
					string ss_ = FillSpace(ss);
					html = html + ss_ + "<BR>" ;
					start = start+length+2 ;
				}
				else
				{
					string ss = ascii.Substring(start,ascii.Length-start);
					string ss_ = FillSpace(ss);
					html += ss_ ;
					break ;
				}
			} while(true) ;
			return html;
		}
		/// <summary>
		/// Spaces become &amp;nbsp;, but text from '&lt;' to the next '&gt;' is copied as is and i
		/// jumps past it, which keeps spaces inside tags; an unclosed '&lt;' copies the rest of the
		/// line.
		/// </summary>
		public static string FillSpace(string line)
		{
			string fill = "" ;
			int length = line.Length ;
			for(int i=0;i<length ;i++)
			{
				char c = line[i];
				switch(c)
				{
					case ' ':
						fill+="&nbsp;" ;
						break ;
					case '<':
						for(int m=i;m<length;m++)
						{
							fill += line[m] ;
							i=m ;
							if(line[m] =='>') 
							{
								i=m ;
								break ;
							}
						}
						break ;
					default:
						fill+=c ;
						break ;
				}
			}
			return fill ;
		}

		/// <summary>
		/// The result is the Base64 form of the 20-byte SHA-1 digest of the UTF-8 bytes, always 28
		/// characters.
		/// </summary>
		public static string HashString(string textToHash)
		{
			SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();

			byte[] data = System.Text.Encoding.UTF8.GetBytes(textToHash);

			byte[] result = sha.ComputeHash(data);
	
			sha.Clear();

			return Convert.ToBase64String(result);
		}


	}
}
