// Namespaces that scripts import with nothing called from them: the utilities they call
// (MathUtils, the null checks, the data bus) are global or in TellaDor, the configuration is TellaDor.Configuration.
namespace CommonUtils
{
}

namespace TellaDor.Utils.CommonUtils
{
}

namespace TellaDor.Services.Audio.Config
{
}

namespace Configuration
{
}

namespace TellaDor.FSM.Global
{
}

namespace TellaDor.DataBus
{
}

namespace TellaDor.Systems.Datasource
{
}

namespace TellaDor.Common.Data
{
}

namespace TellaDor.Environment.Weather
{
}

namespace TellaDor.Models
{
}

namespace Dependencies.Sirenix.OdinInspector
{
}

namespace TellaDor.Services.Keyboard
{
}

namespace TellaDor.Extensions
{
}

namespace TellaDor.Event
{
}

namespace TellaDor.Singleton.Utils
{
}

namespace TellaDor.Services.Recording.Storage
{
}

namespace TellaDor.Services.Orchestrator.UI
{
}

namespace StandardServer
{
}

namespace Hs.UI
{
}

namespace DynamicTraffic
{
}

namespace Tools
{
}
