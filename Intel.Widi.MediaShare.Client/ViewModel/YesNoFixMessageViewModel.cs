namespace Intel.Widi.MediaShare.Client.ViewModel
{
    /// <summary>
    /// The question whether to fix the display topology; its Yes applies the fix.
    /// </summary>
    public class YesNoFixMessageViewModel : YesNoMessageViewModel
    {
        public YesNoFixMessageViewModel(string title, string message)
            : base(title, message)
        {
        }
    }
}
