// Namespaces the audio scripts import with nothing called from them: the utilities they call
// (MathUtils, the null checks) are global and the configuration is TellaDor.Configuration.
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
