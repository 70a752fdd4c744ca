/*
 * Playback commands plus Rotate, numbered 0 to 3 as declared.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    public enum MediaControlMessage
    {
        Play,
        Pause, 
        Stop, 
        Rotate
    }
}
