/*
 * Decodes MIME encoded words of the form =?charset?Q-or-B?text?= inside header text. Decode finds
 * each word and DecodeOne splits it and picks Q or Base64 decoding. GetByteArray turns Q text into
 * bytes, and the named charset then turns those bytes into a string. Text outside encoded words
 * passes through unchanged.
 */
using System;

namespace OpenPOP.MIMEParser
{
	public class QuotedCoding
	{
		/// <summary>
		/// Each input character yields at most one byte, so a buffer of s.Length is enough and is
		/// trimmed to count. For example, a_=3D gives 'a', 32 and 0x3D.
		/// </summary>
		public static byte[] GetByteArray(string s)
		{
			byte[] inputbytes=new byte[s.Length];
			int count=0;
			int i;

			if (s.Length > 0)
			{
                for(i=0;i<s.Length;i++)
                {
                    if(s[i]=='=')
                    {
                        // A soft line break writes nothing, because this decrement cancels the
                        // count++ below.
                        if (s[i+1]=='\r' && s[i + 2] == '\n')
                        {
                            count--;
                        }
                        else
                        {
                            inputbytes[count] = Convert.ToByte(s.Substring(i + 1, 2), 16);
                        }
                        // Skips the two characters after '=', and the loop's i++ then moves past
                        // them.
                        i = i + 2;
                    }
                    else if (s[i] == '_')
                    {
                        inputbytes[count] = 32;
                    }
                    else
                    {
                        inputbytes[count] = (byte)s[i];
                    }
                    count++;
                }
			} 
			else 
			{
				return inputbytes;
			}
               
			byte[] final=new byte[count];
			Array.Copy(inputbytes,final,count);
			return final;
		}

		public static string DecodeOne(string s)
		{
            char[] tt = { '?' };
            // For =?ISO-8859-1?Q?a_b?= the split gives "=", the charset, "Q", "a_b" and "=".
            string[] start = s.Split(tt);
			if (!start[0].Equals("="))
            {
                return s;
            }

			byte[] result;
			if (start[2].ToUpper()=="Q") 
			{
				result=GetByteArray(start[3]);
			}
			else if (start[2].ToUpper() == "B")
			{
				result=Convert.FromBase64String(start[3]);
			}
			else
			{
				return s;
			}
            
			System.Text.Encoding enc=System.Text.Encoding.GetEncoding(start[1]);

			return enc.GetString(result);
		}

		public static string Decode(string s)
		{
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            int start = 0;
            int pos = 0;
            while (true)
            {
                 pos = s.IndexOf("=?", pos);
                if (pos == -1)
                {
                    st.Append(s, start, s.Length - start);
                    return st.ToString();
                }

                // textpos is the '?' after the encoding letter. If the charset '?' is missing,
                // textpos falls before pos+2, so the end search starts at pos+2.
                int textpos = s.IndexOf('?', s.IndexOf('?', pos + 2) + 1);
                int endpos = s.IndexOf("?=", textpos < pos + 2 ? pos + 2 : textpos + 1);
                // An encoded word with no closing ?= makes the whole input come back undecoded.
                if (endpos == -1)
                {
                    return s;
                }
                st.Append(s, start, pos - start);
                st.Append(DecodeOne(s.Substring(pos, endpos - pos + 2)));
                pos = endpos + 2;
                start = endpos + 2;
            }
		}
	}
}
