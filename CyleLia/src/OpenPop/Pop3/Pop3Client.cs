// Part of the POP3/MIME library whose other pieces stand in this folder: the POP3 client that
// HBThread uses to read mailboxes (RFC 1939 over TCP, optional SSL; APOP when the greeting
// carries a timestamp, USER/PASS otherwise).
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using OpenPop.Common;
using OpenPop.Mime;
using OpenPop.Pop3.Exceptions;

namespace OpenPop.Pop3
{
    /// <summary>
    /// Connect must be called first, then Authenticate, then the mailbox commands, and Disconnect
    /// or Dispose ends the session; every command goes through SendCommand, which writes one line
    /// and reads one status line back.
    /// </summary>
    public class Pop3Client : Disposable
    {
        private TcpClient tcp;
        /// <summary>
        /// The socket's network stream, or the SslStream wrapped around it once the handshake has
        /// succeeded; all reads and writes use this field.
        /// </summary>
        private Stream stream;
        /// <summary>
        /// The greeting's timestamp with both brackets, or null, which makes Authenticate send USER
        /// and PASS instead of APOP.
        /// </summary>
        private string apopTimestamp;

        public bool Connected { get; private set; }

        public void Connect(string hostname, int port, bool useSsl)
        {
            AssertDisposed();
            try
            {
                tcp = new TcpClient(hostname, port);
                stream = tcp.GetStream();
                if (useSsl)
                {
                    SslStream ssl = new SslStream(stream, false, (s, c, ch, e) => true);
                    ssl.AuthenticateAsClient(hostname);
                    stream = ssl;
                }
            }
            catch (Exception e)
            {
                // Any failure while connecting or during the handshake becomes this exception,
                // with the original kept as the inner exception.
                throw new PopServerNotFoundException("Server not found", e);
            }
            string greeting = ReadLine();
            if (!greeting.StartsWith("+OK"))
                throw new PopServerNotAvailableException("Server not ready: " + greeting, null);
            // Math.Max keeps IndexOf's start at zero when there is no '<', so the second search
            // cannot get a negative start; for "+OK <a.b@c>" lt is 4, gt is 10 and the timestamp
            // is "<a.b@c>".
            int lt = greeting.IndexOf('<'), gt = greeting.IndexOf('>', Math.Max(lt, 0));
            apopTimestamp = lt >= 0 && gt > lt ? greeting.Substring(lt, gt - lt + 1) : null;
            Connected = true;
        }

        public void Authenticate(string username, string password)
        {
            AssertConnected();
            try
            {
                if (apopTimestamp != null)
                    SendCommand("APOP " + username + " " + Apop.ComputeDigest(password, apopTimestamp));
                else
                {
                    SendCommand("USER " + username);
                    // Reached only when USER succeeded, since SendCommand throws on any reply not
                    // starting with "+OK".
                    SendCommand("PASS " + password);
                }
            }
            catch (PopServerException e)
            {
                // A server reply mentioning "[IN-USE]" or "lock", in any case, means a locked
                // mailbox and any other reply means a failed login; network errors are not caught
                // here and pass through.
                if (e.Message.IndexOf("[IN-USE]", StringComparison.OrdinalIgnoreCase) >= 0 || e.Message.IndexOf("lock", StringComparison.OrdinalIgnoreCase) >= 0)
                    throw new PopServerLockedException(e);
                throw new InvalidLoginException(e);
            }
        }

        public int GetMessageCount()
        {
            AssertConnected();
            // A reply of "+OK 2 320" splits into three parts and yields 2.
            string[] parts = SendCommand("STAT").Split(' ');
            return int.Parse(parts[1]);
        }

        public Message GetMessage(int messageNumber)
        {
            AssertConnected();
            SendCommand("RETR " + messageNumber);
            MemoryStream ms = new MemoryStream();
            while (true)
            {
                byte[] line = StreamUtility.ReadLineAsBytes(stream);
                if (line == null)
                    throw new PopServerException("Connection closed while reading message " + messageNumber);
                if (line.Length == 1 && line[0] == '.')
                    break;
                // Strips the dot the server puts before a line that starts with a dot, so "..x" is
                // stored as ".x"; a lone "." has already ended the loop above.
                int start = line.Length > 1 && line[0] == '.' ? 1 : 0;
                ms.Write(line, start, line.Length - start);
                ms.WriteByte((byte)'\r');
                ms.WriteByte((byte)'\n');
            }
            // An empty reply gives null rather than a Message.
            return ms.Length == 0 ? null : new Message(ms.ToArray());
        }

        public void DeleteMessage(int messageNumber)
        {
            AssertConnected();
            SendCommand("DELE " + messageNumber);
        }

        public void Disconnect()
        {
            if (!Connected)
                return;
            try
            {
                SendCommand("QUIT");
            }
            finally
            {
                // Runs even when QUIT fails or the server has gone, so Connected is cleared and
                // the streams are closed then as well.
                Connected = false;
                stream.Close();
                tcp.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose sends QUIT; a finalizer call, with disposing false, leaves
            // the streams alone.
            if (disposing && Connected)
                Disconnect();
            base.Dispose(disposing);
        }

        private void AssertConnected()
        {
            AssertDisposed();
            if (!Connected)
                throw new InvalidOperationException("The client is not connected to a server");
        }

        private string SendCommand(string command)
        {
            // Encoding.ASCII turns any non-ASCII character of a command, such as one in a
            // password, into '?'.
            byte[] b = Encoding.ASCII.GetBytes(command + "\r\n");
            stream.Write(b, 0, b.Length);
            stream.Flush();
            string response = ReadLine();
            // A reply such as "-ERR ..." throws with the whole reply as the message, which
            // Authenticate then inspects.
            if (!response.StartsWith("+OK"))
                throw new PopServerException(response);
            return response;
        }

        private string ReadLine()
        {
            string line = StreamUtility.ReadLineAsAscii(stream);
            if (line == null)
                throw new PopServerException("Server closed the connection");
            return line;
        }
    }
}
