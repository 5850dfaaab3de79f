/*
 * Describes a callback that takes the IAsyncResult of an asynchronous response.
 */
using System;

public interface IMsgReponseCallBack
{
    void ReponseCallBack(IAsyncResult result);
}
