/*
 * Kinds of browsed entry, with Folder alongside the three media kinds.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    public enum FileTypes
    {
        Audio,
        Video,
        Image,
        Folder
    }
}
