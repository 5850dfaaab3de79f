// Stand-in for plug-in namespaces the scripts only name in `using` (LitJson, LuaInterface, Fyber, MarchingBytes, DOTween's inner namespaces): a namespace exists in metadata only through a type, so each holds one placeholder.
namespace LitJson
{
    public class LitJsonNamespace { }
}

namespace LuaInterface
{
    public class LuaInterfaceNamespace { }
}

namespace Fyber
{
    public class FyberNamespace { }
}

namespace MarchingBytes
{
    public class MarchingBytesNamespace { }
}

namespace DG.Tweening.Core
{
    public class DOTweenCoreNamespace { }
}

namespace DG.Tweening.Core.Enums
{
    public class DOTweenCoreEnumsNamespace { }
}

namespace DG.Tweening.Plugins.Core
{
    public class DOTweenPluginsCoreNamespace { }
}
