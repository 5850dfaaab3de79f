/// <summary>
/// Creates a DataSerialize; each factory shown returns a new Soap, Xml or binary serializer.
/// </summary>
public interface ISerializeFactory
{
    DataSerialize CreateSerialize();
}
