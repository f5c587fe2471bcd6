using System;
using System.IO;
using System.Text;

namespace OpenPop.Common
{
    /// <summary>
    ///   Contains utility methods to deal with streams easier
    /// </summary>
    internal static class StreamUtility
    {
        /// <summary>
        ///   Reads from a stream until it hits a CRLF aka. \r\n.
        /// </summary>
        /// <param name="stream">The stream to read data from</param>
        /// <returns>Bytes read from the stream</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="stream" /> is null</exception>
        public static byte[] ReadLineAsBytes(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            using (var byteArray = new MemoryStream())
            {
                int readValue;
                char c;
                do
                {
                    readValue = stream.ReadByte();
                    if (readValue == -1 && byteArray.Length > 0)
                    {
                        // The loop has stopped even though we have read one byte or more from the stream.
                        // This is due to the connection to the email client has been dropped.
                        break;
                    }

                    if (readValue == -1 && byteArray.Length == 0)
                    {
                        // Stream has no more bytes and no more read into the stream
                        // This means the stream has ended
                        return null;
                    }

                    // c is garbage if readValue is -1
                    c = (char)readValue;
                    if (c != '\r' && c != '\n')
                    {
                        // Do not include CR or LF characters
                        byteArray.WriteByte((byte)readValue);
                    }
                }
                while (c != '\n');

                return byteArray.ToArray();
            }
        }


        /// <summary>
        ///   Reads from a stream until it hits a CRLF aka. \r\n.
        ///   Decodes the read data from ASCII encoding.
        /// </summary>
        /// <param name="stream">The stream to read data from</param>
        /// <returns>The message read from the stream</returns>
        public static string ReadLineAsAscii(Stream stream)
        {
            byte[] bytes = ReadLineAsBytes(stream);

            if (bytes == null)
            {
                // The ReadLine returned null meaning that the stream ended.
                // This should be the preferred method of determining the end of a stream.
                return null;
            }

            return Encoding.ASCII.GetString(bytes);
        }
    }
}
