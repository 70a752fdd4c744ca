namespace Intel.Widi.MediaShare.Client.Model
{
    public static class FileUtiles
    {
        /// <summary>
        /// The file shown on the second screen, or null.
        /// </summary>
        public static MediaFile SelectedItem { get; set; }
    }
}
