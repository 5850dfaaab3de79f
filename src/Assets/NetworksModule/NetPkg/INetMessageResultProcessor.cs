/*
 * Describes a two-step handler: SaveServerData takes raw server bytes, then ProcessResult acts on
 * them.
 */
namespace UNetPkg
{
    public interface INetMessageResultProcessor
    {
        void SaveServerData(byte[] data);
        void ProcessResult();
    }
}
