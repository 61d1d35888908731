namespace Magicka.Audio
{
    /// <summary>The sound banks cues are played from.</summary>
    public enum Banks
    {
        UI
    }
}
