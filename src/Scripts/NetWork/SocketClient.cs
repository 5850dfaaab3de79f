/*
 * Wraps one TcpClient for a single exchange: Connect splits "host:port", uses port 80 when there
 * is no colon, applies both timeouts and connects; Send writes all the bytes; Receive reads until
 * the server ends the stream. Each of the three catches its own exception, logs a warning and
 * returns false, and only a failed Connect also closes the client. Connect must succeed first:
 * otherwise Send and Receive hit a null mClient and return false.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace UNetPkg
{
    // TCP connection of HttpClient: connects to "host:port", sends bytes, receives until the server closes
    internal sealed class SocketClient
    {
        private TcpClient mClient;

        public bool Connect(string hostAndPort, int sendTimeOut, int recvTimeOut)
        {
            int index = hostAndPort.IndexOf(':');
            string host = index >= 0 ? hostAndPort.Substring(0, index) : hostAndPort;
            // "srv:8080" splits into srv and 8080. This parse runs before the try, so a
            // non-numeric port throws to the caller instead of returning false.
            int port = index >= 0 ? int.Parse(hostAndPort.Substring(index + 1)) : 80;
            try
            {
                mClient = new TcpClient();
                // Both timeouts are in milliseconds and apply to each blocking write or read; 0
                // means no limit.
                mClient.SendTimeout = sendTimeOut;
                mClient.ReceiveTimeout = recvTimeOut;
                mClient.Connect(host, port);
                return true;
            }
            catch (Exception e)
            {
                UNetUtility.LogWarning("Socket connect failed : " + e.Message);
                Close();
                return false;
            }
        }

        public bool Send(byte[] data)
        {
            try
            {
                mClient.GetStream().Write(data, 0, data.Length);
                return true;
            }
            catch (Exception e)
            {
                UNetUtility.LogWarning("Socket send failed : " + e.Message);
                return false;
            }
        }

        public bool Receive(ref byte[] data)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // CopyTo returns only when the server closes its side, so the whole reply is
                    // buffered. A timeout before then throws, and data keeps its old value.
                    mClient.GetStream().CopyTo(stream);
                    data = stream.ToArray();
                }
                return true;
            }
            catch (Exception e)
            {
                UNetUtility.LogWarning("Socket receive failed : " + e.Message);
                return false;
            }
        }

        public void Close()
        {
            if (mClient != null)
            {
                mClient.Close();
                // Setting mClient to null makes a second Close do nothing.
                mClient = null;
            }
        }
    }
}
