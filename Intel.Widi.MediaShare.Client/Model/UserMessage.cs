namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// A message for the user, sent through the messenger and shown as a modal by MainViewModel.
    /// </summary>
    public class UserMessage
    {
        public string Title { get; set; }

        public string Message { get; set; }
    }
}
