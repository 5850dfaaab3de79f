namespace UNetPkg
{
    // A message of the socket connection (IUNetConnection.AddMessage)
    public abstract class NetMessageBase
    {
    }
}
