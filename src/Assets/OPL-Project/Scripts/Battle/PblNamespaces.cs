// Namespaces the battle data file imports; none of their types is used
namespace PblConfig { }
namespace PblTable { }
