// Namespaces the pallet step and smart pallet import.
namespace TellaDor.Preloader
{
}

namespace TellaDor.Tagging
{
}

namespace TellaDor.Triggers
{
}

namespace TellaDor.Messaging.Services
{
}

namespace TellaDorAPI.UserInterface
{
}

namespace TellaDorAPI.SmartObjects.Attributes
{
}
