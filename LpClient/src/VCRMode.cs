/// <summary>
/// VCR modes: input playback, recording, video playback or none.
/// </summary>
public enum VCRMode
{
    InputPlayback,
    Recording,
    VideoPlayback,
    None,
}
