/*
 * Talks to a POP3 server over one TCP connection. Connect opens the socket, can wrap it in SSL,
 * and checks the greeting. Authenticate sends USER and then PASS. Disconnect sends QUIT and
 * releases the connection. The tcp, stream and reader fields are shared by every call; only
 * Connect sets them and only Close clears them, so Authenticate needs a successful Connect first.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace OpenPOP.POP3
{
	/// <summary>
	/// POP3 client (RFC 1939 over TCP, optional SSL) that the mail settings pages use to test an
	/// account: connect, sign in with USER/PASS, quit. Failures raise this namespace's exceptions.
	/// </summary>
	public class POPClient
	{
		private TcpClient tcp;
		private Stream stream;
		private StreamReader reader;
		private bool connected;

		public bool Connected { get { return connected; } }

		public void Connect(string strHost, int nPort, bool bSSL)
		{
			try
			{
				tcp = new TcpClient(strHost, nPort);
				stream = tcp.GetStream();
				if (bSSL)
				{
					SslStream ssl = new SslStream(stream, false, (s, c, ch, e) => true);
					ssl.AuthenticateAsClient(strHost);
					stream = ssl;
				}
				reader = new StreamReader(stream, Encoding.ASCII);
			}
			catch (Exception)
			{
				Close();
				throw new PopServerNotFoundException();
			}
			// A POP3 reply starts with +OK on success, so a missing or different greeting closes
			// the connection and counts as the server being unavailable.
			string strGreeting = reader.ReadLine();
			if (strGreeting == null || !strGreeting.StartsWith("+OK"))
			{
				Close();
				throw new PopServerNotAvailableException();
			}
			connected = true;
		}

		public void Authenticate(string strUser, string strPass)
		{
			if (!connected)
				throw new PopServerNotAvailableException();
			if (!SendCommand("USER " + strUser).StartsWith("+OK"))
				throw new InvalidLoginException();
			string strResp = SendCommand("PASS " + strPass);
			if (!strResp.StartsWith("+OK"))
			{
				// A refused PASS whose text mentions lock or [IN-USE] is reported as a mailbox
				// lock; any other refusal is reported as a wrong password.
				if (strResp.IndexOf("lock", StringComparison.OrdinalIgnoreCase) >= 0 || strResp.IndexOf("[IN-USE]", StringComparison.OrdinalIgnoreCase) >= 0)
					throw new PopServerLockException();
				throw new InvalidPasswordException();
			}
		}

		public void Disconnect()
		{
			if (connected)
			{
				try { SendCommand("QUIT"); }
				catch (Exception) { }
			}
			Close();
		}

		private string SendCommand(string strCmd)
		{
			byte[] b = Encoding.ASCII.GetBytes(strCmd + "\r\n");
			stream.Write(b, 0, b.Length);
			stream.Flush();
			// Returns an empty string when the server has closed the stream, so the StartsWith
			// checks treat it as a failed reply instead of throwing.
			return reader.ReadLine() ?? "";
		}

		private void Close()
		{
			connected = false;
			if (reader != null) reader.Dispose();
			if (stream != null) stream.Dispose();
			// Close nulls every field after disposing it, so Disconnect can run again, or after a
			// failed Connect, without error.
			if (tcp != null) tcp.Close();
			reader = null;
			stream = null;
			tcp = null;
		}
	}
}
