namespace HouseScene
{
    /// <summary>
    /// A timed player action (crowbar, blow torch, alarm hack) that can be cancelled.
    /// </summary>
    public interface IAction
    {
        void Stop();
    }
}
