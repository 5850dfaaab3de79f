// Namespaces that the scripts name only in using directives
namespace DataClasses { }
namespace Welretix.FSM { }
namespace FSM { }
namespace Common.Interface { }
namespace Common.Utils { }
namespace com.game.vo { }
namespace Translation { }
namespace HotFix { }
namespace com.dorvovan.Framework.AudioSystem { }
namespace UGameTools { }
namespace Proto { }
namespace HeroDataContainer { }
namespace Game.Battle { }
namespace DataAnalysis { }
namespace Consts { }
namespace Config { }
