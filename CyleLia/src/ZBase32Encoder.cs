// z-base-32 encoding (human-oriented base-32 alphabet, no padding) used by LSDKey to write and
// read the licence key text.
using System;
using System.Text;

public class ZBase32Encoder
{
    private const string Alphabet = "ybndrfg8ejkmcpqxot1uwisza345h769";

    /// <summary>
    /// Bits are taken five at a time from the most significant end, and a leftover group is padded
    /// with zero bits, so the single byte 0xFF gives two characters, for the values 31 and 28.
    /// </summary>
    public string Encode(byte[] data)
    {
        StringBuilder sb = new StringBuilder();
        int buffer = 0, bits = 0;
        foreach (byte b in data)
        {
            // Only the low bits are ever read, so bits shifting out of the top of the int do no
            // harm.
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                sb.Append(Alphabet[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0)
            sb.Append(Alphabet[(buffer << (5 - bits)) & 31]);
        return sb.ToString();
    }

    public byte[] Decode(string data)
    {
        // Each character carries five bits and leftover bits short of a byte are dropped, so two
        // characters give one byte.
        byte[] result = new byte[data.Length * 5 / 8];
        int buffer = 0, bits = 0, n = 0;
        foreach (char c in data)
        {
            int v = Alphabet.IndexOf(c);
            if (v < 0)
                throw new ArgumentException("Invalid z-base-32 character: " + c);
            buffer = (buffer << 5) | v;
            bits += 5;
            if (bits >= 8)
            {
                if (n < result.Length)
                    result[n++] = (byte)(buffer >> (bits - 8));
                bits -= 8;
            }
        }
        return result;
    }
}
