/*
 * Sends one protobuf message to the server as an HTTP POST on a new background thread and hands
 * the reply stream to a callback. Either constructor stores the type, body and callback and then
 * starts that thread at once, so the object is already sending when construction returns. PostData
 * adds the opcode and player headers, writes the body and begins an asynchronous wait that ends in
 * ResponseCallback. Write or response failures set the shared failure flags on HttpNetManager and
 * close the connecting indicator for this type. Clear removes the callback so a late reply is not
 * delivered.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using PBMessage;
using UnityEngine;
using ProtoBuf;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

public class HttpMsgPost
{
    public byte[] data;
    public ResponseCallbackDelegate Response;
    public MsgType Type;
    public delegate void ResponseCallbackDelegate(Stream stream, int length);

    /// <summary>
    /// Serializes obj before the thread starts, so data is ready when PostData reads it.
    /// </summary>
    public HttpMsgPost(MsgType type, IExtensible obj, ResponseCallbackDelegate reponse)
    {
        Type = type;
        data = PBMessageUtility.Instance().Serialize<IExtensible>(obj);
        Response = reponse;
        Thread thr = new Thread(PostData);
        thr.Start();
    }

    public HttpMsgPost(MsgType type, byte[] data, ResponseCallbackDelegate reponse)
    {
        Type = type;
        this.data = data;
        Response = reponse;
        Thread thr = new Thread(PostData);
        thr.Start();
    }

    public void PostData()
    {
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(new Uri(HttpNetManager.URL));
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded;charset=utf8";
        // The header carries the numeric MsgType value, not its name.
        request.Headers.Set("opcode", ((int) Type).ToString());

        if (DriverManager.PlayerId != string.Empty)
        {
            request.Headers.Set("playerId", DriverManager.PlayerId);
        }
        // Without a player id, only SignUp and the two record reads are sent. Any other type
        // returns here with no failure flag, no callback and no close of the connecting indicator.
        if ((DriverManager.PlayerId == null || DriverManager.PlayerId == string.Empty)
            && Type != MsgType.SignUp
            && (int) Type != (int) MsgType.ReadRecordWithDeviceId
            && Type != MsgType.ReadRecordWithFacebook)
        {
            return;
        }
        request.ContentLength = data.Length;
        // Timeout is in milliseconds, so 5000 is five seconds.
        request.Timeout = 5000;

        Stream requestStream = null;
        try
        {
            requestStream = request.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            if (requestStream != null) requestStream.Close();
        }
        catch (Exception e)
        {
            HttpNetManager.Instance.NetConnectionFailed = true;
            Utility.CloseConnecting(Type);
            request.Abort();
            if (requestStream != null) requestStream.Close();
            HttpNetManager.NetworkConnectionError = true;
            Debug.LogError("Http Exception:::::" + e.Message);
            return;
        }

        // ResponseCallback runs on a thread-pool thread, not on Unity's main thread.
        request.BeginGetResponse(ResponseCallback, request);
    }

    private void ResponseCallback(IAsyncResult ar)
    {
        HttpWebRequest request = ar.AsyncState as HttpWebRequest;
        if (request == null) return;
        HttpWebResponse response;
        try
        {
            response = request.EndGetResponse(ar) as HttpWebResponse;
        }
        catch (Exception e)
        {
            HttpNetManager.Instance.NetConnectionFailed = true;
            Utility.CloseConnecting(Type);
            request.Abort();
            HttpNetManager.NetworkConnectionError = true;
            Debug.LogError("Http Exception:::::" + e.Message);
            return;
        }
        // A non-OK status ends quietly, with no callback and no failure flags.
        if (response.StatusCode != HttpStatusCode.OK)
        {
            response.Close();
            request.Abort();
            return;
        }
        using (Stream Stream = response.GetResponseStream())
        {
            // The local copy keeps a concurrent Clear from nulling the delegate between the check
            // and the call. The stream is disposed when the callback returns, so the callback must
            // read it before then.
            ResponseCallbackDelegate callback = Response;
            if (callback != null)
            {
                // ContentLength is -1 when the server gives no length, and that value is passed on
                // as is.
                callback(Stream, (int) response.ContentLength);
            }
        }
    }

    public void Clear()
    {
        Response = null;
    }
}
