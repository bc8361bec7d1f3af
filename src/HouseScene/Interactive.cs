namespace HouseScene
{
    /// <summary>
    /// An object that reacts to the player entering or leaving its interactive area.
    /// </summary>
    public interface Interactive
    {
        void OnPlayerEntersInteractiveArea();
        void OnPlayerExitsInteractiveArea();
    }
}
