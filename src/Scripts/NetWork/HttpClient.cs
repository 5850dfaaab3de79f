/*
 * Speaks HTTP/1.0 over a SocketClient. Connect splits a URL into a host and port for the socket, a
 * request path and a Host header. Send builds one GET or POST request from the stored headers and
 * the given body, and Receive parses the reply's status line and headers and returns its body.
 * Send and Receive refuse to run until Connect succeeds. Close clears headers, path and state so
 * the object can connect again.
 */
using System;
using System.Collections;
using System.Text;

namespace UNetPkg
{
	internal sealed class HttpClient : IUNetClient, IUNetLog
	{
		public delegate void PROCESS_STATE_CODE(int code, string info);

		private static string URL_HTTP_TAG = "http://";
		private static char[] URL_RESP_SPLIT_SPACE = new char[] { ' ' };
		/// <summary>
		/// Static, so the one processor set through SetHttpStateCodeProcessor gets the non-200
		/// statuses of every instance.
		/// </summary>
		private static PROCESS_STATE_CODE sProcessStateCode = null;

		private SocketClient mSC;
		private SortedList mHeader;
		private SortedList mRecHeader;
		private string mContext;
		private bool isPost;
		private byte[] mContent;
		private bool mInvalued = true;

		public HttpClient() : this(false)
		{
		}

		public HttpClient(bool ispost)
		{
			mSC = new SocketClient();
			mHeader = new SortedList();
			mRecHeader = new SortedList();
			mContext = string.Empty;
			isPost = ispost;
			mContent = null;
			mInvalued = true;
		}

		public bool IsConnected
		{
			get{ return !mInvalued; }
		}

		public bool Connect(string address, int sendTimeOut, int recvTimeOut)
		{
			if(!mInvalued)
				return true;

			if(address == null || address.Length == 0)
			{
				Warning("URL is null or empty");
				return false;
			}

			string hostAndPort = address;
			string host = string.Empty;
			int index = -1;

			if((index = hostAndPort.IndexOf(URL_HTTP_TAG)) >= 0)
				hostAndPort = hostAndPort.Substring(index + URL_HTTP_TAG.Length);

			if((index = hostAndPort.IndexOf('/')) > 0)
			{
				mContext = hostAndPort.Substring(index);
				hostAndPort = hostAndPort.Substring(0, index);
			}
			else
			{
				mContext = "/";
			}

			if((index = hostAndPort.IndexOf(':')) >= 0)
				host = hostAndPort.Substring(0, index);
			else
				host = hostAndPort;

			if(mSC.Connect(hostAndPort, sendTimeOut, recvTimeOut))
			{
				mInvalued = false;
				// Added only after the socket connects; adding "Host" again before Close throws,
				// because SortedList rejects duplicate keys.
				AddHeader("Host", host);
				return true;
			}

			Close();
			return false;
		}

		public bool Send(byte[] msg)
		{
			if(mInvalued)
			{
				Warning("HTTP is invalued, Plz use Connect function first.");
				return false;
			}

			mContent = msg;
			ByteStreamWriter bsw = new ByteStreamWriter();
			try
			{
				if(isPost)
					bsw.WriteUTF8("POST ");
				else
					bsw.WriteUTF8("GET ");

				bsw.WriteUTF8(mContext + " HTTP/1.0");
				// SortedList yields headers in key order, not insertion order; each header line
				// ends with "\n" only.
				for(int i = 0; i < mHeader.Count; ++i)
				{
					string key = (string)mHeader.GetKey(i);
					string value = (string)mHeader.GetByIndex(i);
					bsw.WriteUTF8("\n" + key + ": " + value);
				}
				bsw.WriteUTF8("\nContent-Length: " + msg.Length);
				bsw.WriteUTF8("\nConnection: close\n\n");
				bsw.WriteBytes(msg);
				return mSC.Send(bsw.GetBuffer());
			}
			catch
			{
				Close();
				return false;
			}
			finally
			{
				bsw.Dispose();
			}
		}

		public bool Receive(ref byte[] data)
		{
			if(mInvalued)
			{
				Warning("HTTP is invalued, Plz use Connect function first.");
				return false;
			}

			byte[] received = null;
			bool ok = mSC.Receive(ref received);
			if(!ok)
			{
				Close();
				Warning("Receive : Receive failed");
				return false;
			}

			if(received == null)
			{
				Warning("Receive string is null.");
				return true;
			}

			mRecHeader.Clear();
			string[] lines = AnalyzeData(received);
			// A status line such as "HTTP/1.0 200 OK" gives status[1] = "200" and status[2] =
			// "OK"; only the first word of the reason is kept.
			string[] status = lines[0].Split(URL_RESP_SPLIT_SPACE, StringSplitOptions.RemoveEmptyEntries);
			int code = int.Parse(status[1]);
			string info = status[2];

			if(code != 200)
			{
				Warning("Server is out of service");
				if(sProcessStateCode != null)
					sProcessStateCode(code, info);
				return false;
			}

			int contentLength = 0;
			for(int i = 1; i < lines.Length; ++i)
			{
				if(lines[i].IndexOf("Content-Length: ") != -1)
				{
					contentLength = int.Parse(lines[i].Substring("Content-Length: ".Length));
					break;
				}
			}
			// The body is taken as the last contentLength bytes of the reply: 120 bytes received
			// with Content-Length 20 copies bytes 100 to 119; without the header an empty array
			// results.
			if(contentLength < 0 || contentLength > received.Length)
			{
				Warning("Receive : Content-Length out of range");
				return false;
			}
			data = new byte[contentLength];
			Array.Copy(received, received.Length - contentLength, data, 0, contentLength);
			return true;
		}

		public void Close()
		{
			mHeader.Clear();
			mRecHeader.Clear();
			mContext = string.Empty;
			mContent = null;
			mSC.Close();
			mInvalued = true;
		}

		/// <summary>
		/// Cuts lines at each CR LF pair and decodes them as UTF-8, stopping at the first empty
		/// line that ends the headers, so body bytes are never decoded; empty entries are then
		/// dropped.
		/// </summary>
		private string[] AnalyzeData(byte[] data)
		{
			ArrayList lines = new ArrayList();
			int pos = 0;
			int lineStart = 0;
			int lineLength = 0;

			for(; pos < data.Length - 1; ++pos)
			{
				if(data[pos] == 13 && data[pos + 1] == 10)
				{
					string line = Encoding.UTF8.GetString(data, lineStart, lineLength);
					lines.Add(line);
					++pos;
					lineStart = pos + 1;
					lineLength = 0;
					if(line.Length == 0)
						break;
				}
				else
				{
					++lineLength;
				}
			}

			for(int i = lines.Count - 1; i >= 0; --i)
			{
				if(string.IsNullOrEmpty((string)lines[i]))
					lines.RemoveAt(i);
			}

			return (string[])lines.ToArray(typeof(string));
		}

		public void AddHeader(string hkey, string hvalue)
		{
			mHeader.Add(hkey, hvalue);
		}

		public static void SetHttpStateCodeProcessor(PROCESS_STATE_CODE processor)
		{
			sProcessStateCode = processor;
		}

		public void Log(string logStr)
		{
			UNetUtility.Log("HTTP Log : " + logStr);
		}

		public void Warning(string warningStr)
		{
			UNetUtility.LogWarning("HTTP warning : " + warningStr);
		}

		public void Error(string errorStr)
		{
			UNetUtility.LogError("HTTP Err : " + errorStr);
		}
	}
}
