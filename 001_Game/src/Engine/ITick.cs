namespace Engine
{
    /// <summary>
    /// Something that TickManager calls once a frame with the frame's delta time in seconds.
    /// </summary>
    public interface ITick
    {
        void OnTick(float dt);
    }
}
