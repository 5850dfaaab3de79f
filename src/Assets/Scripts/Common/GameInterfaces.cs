using System;

public interface IMsgReponseCallBack
{
    void ReponseCallBack(IAsyncResult result);
}

public interface ISerializeFactory
{
    DataSerialize CreateSerialize();
}
