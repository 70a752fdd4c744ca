namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// The file extensions, with the dot, that the folder view lists as videos, music and pictures.
    /// </summary>
    public static class MediaFilePathExtensions
    {
        public static readonly string[] VIDEO_EXTENSIONS = { ".mp4", ".wmv", ".avi", ".mov", ".mpg", ".m4v" };

        public static readonly string[] MUSIC_EXTENSIONS = { ".mp3", ".wma", ".wav", ".m4a" };

        // ".tif" also finds ".tiff" files, so the longer one is not listed.
        public static readonly string[] PICTURE_EXTENSIONS = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif" };
    }
}
