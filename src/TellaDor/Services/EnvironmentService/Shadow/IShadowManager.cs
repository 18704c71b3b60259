namespace TellaDor.Services.EnvironmentService.Shadow
{
    public interface IShadowManager
    {
        /// <summary>
        /// At a tunnel's mouth: the tunnel's shadow distance going in, the open road's coming out.
        /// </summary>
        void ToggleTunnelDistance();

        void OutOfTunnel();
    }
}
