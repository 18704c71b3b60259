/*
 * Kinds of network failure, named by the subsystem that failed.
 */
namespace TellaDor
{
    public enum NetError
    {
        TRAFFIC,
        ENVIRONMENT,
        TRAFFIC_ENTITIES,
        SPAWN
    }
}
