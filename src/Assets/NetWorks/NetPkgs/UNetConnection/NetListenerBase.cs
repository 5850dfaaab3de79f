namespace UNetPkg
{
    // A listener of the socket connection (IUNetConnection.AddListener)
    public abstract class NetListenerBase
    {
    }
}
