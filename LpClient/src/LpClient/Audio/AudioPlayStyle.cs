/*
 * Ways a sound can play: once, looped, or as overlapping instances.
 */
namespace LpClient.Audio
{
    public enum AudioPlayStyle
    {
        Once,
        OnceAtATime,
        LoopContinuously,
        Multiple,
        MultipleAtATime
    }
}
