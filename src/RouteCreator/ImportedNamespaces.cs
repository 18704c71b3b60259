// Namespaces the route files import.
namespace TmPath
{
}

namespace TellaDor.Scripting
{
}

namespace TellaDor.Graphics.AWS
{
}

namespace TellaDor.TrainingManager
{
}

namespace TrainingManagementPanel
{
}

namespace TrainingTrackScenario.Scripts.AddTrainingTrackItemSystems.Controller.Core
{
}

namespace PanicBuilder
{
}

namespace LS.Extensions
{
}

namespace RouteCreator.UI
{
}

namespace RouteCreator.FreeRoutes
{
}

namespace TellaDor.Services.TrainingManager.UI
{
}
