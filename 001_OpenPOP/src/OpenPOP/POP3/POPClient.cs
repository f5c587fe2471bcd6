using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace OpenPOP.POP3
{
    /// <summary>
    /// POP3 client: connects (plain or SSL), signs in with USER/PASS and quits. Failures are the
    /// exceptions declared beside it.
    /// </summary>
    public class POPClient
    {
        private TcpClient clientSocket;
        private StreamReader reader;
        private Stream stream;

        public bool Connected { get { return clientSocket != null && clientSocket.Connected; } }

        public void Connect(string strHost, int intPort, bool bSSL)
        {
            Disconnect();
            try
            {
                clientSocket = new TcpClient();
                clientSocket.ReceiveTimeout = 60000;
                clientSocket.SendTimeout = 60000;
                clientSocket.Connect(strHost, intPort);
            }
            catch (Exception)
            {
                Close();
                throw new PopServerNotFoundException();
            }

            try
            {
                stream = clientSocket.GetStream();
                if (bSSL)
                {
                    SslStream ssl = new SslStream(stream, false);
                    ssl.AuthenticateAsClient(strHost);
                    stream = ssl;
                }
                reader = new StreamReader(stream, Encoding.ASCII);
                if (!IsOkResponse(reader.ReadLine()))
                {
                    throw new PopServerNotAvailableException();
                }
            }
            catch (PopServerNotAvailableException)
            {
                Close();
                throw;
            }
            catch (Exception)
            {
                Close();
                throw new PopServerNotAvailableException();
            }
        }

        public void Authenticate(string strUser, string strPass)
        {
            string strResp = SendCommand("USER " + strUser);
            if (!IsOkResponse(strResp))
            {
                throw new InvalidLoginException();
            }
            strResp = SendCommand("PASS " + strPass);
            if (!IsOkResponse(strResp))
            {
                if (strResp != null && strResp.ToLower().IndexOf("lock") >= 0)
                {
                    throw new PopServerLockException();
                }
                throw new InvalidPasswordException();
            }
        }

        public void Disconnect()
        {
            if (Connected && stream != null)
            {
                try { SendCommand("QUIT"); } catch (Exception) { }
            }
            Close();
        }

        private string SendCommand(string strCommand)
        {
            byte[] data = Encoding.ASCII.GetBytes(strCommand + "\r\n");
            stream.Write(data, 0, data.Length);
            stream.Flush();
            return reader.ReadLine();
        }

        private static bool IsOkResponse(string strResponse)
        {
            return strResponse != null && strResponse.StartsWith("+OK");
        }

        private void Close()
        {
            if (reader != null) { reader.Dispose(); reader = null; }
            if (stream != null) { stream.Dispose(); stream = null; }
            if (clientSocket != null) { clientSocket.Close(); clientSocket = null; }
        }
    }
}
