// Stand-in for the vehicle physics package of the third-party studio: the namespace of its library that the environment installer imports.
namespace Edy3rdPartyStudio.Software.Lib
{
}
