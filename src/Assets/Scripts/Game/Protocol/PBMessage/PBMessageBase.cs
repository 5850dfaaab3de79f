using ProtoBuf;

namespace PBMessage
{
    /// <summary>
    /// Base of the protocol messages: keeps the fields protobuf-net does not know (IExtensible)
    /// </summary>
    public abstract class PBMessageBase : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
