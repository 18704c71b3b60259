/*
 * Parameterless void delegate type for the OnNodeToRenderPathEvent callback.
 */
namespace RouteCreator
{
    public delegate void OnNodeToRenderPathEvent();
}
