/*
 * Holds the title and message text for a centred yes/no dialog. Both are set once by the
 * constructor and exposed as change-notifying properties for binding.
 */
namespace Intel.Widi.MediaShare.Client.ViewModel
{
    /// <summary>
    /// Custom Message ViewModal based on CustomDialog MessageBox position: Center only
    /// </summary>
    public class YesNoMessageViewModel : IntelViewModelBase
    {
        private string _title;
        private string _message;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public YesNoMessageViewModel(string title, string message)
        {
            Title = title;
            Message = message;
        }
    }
}
