/*
 * Values MainWindow receives through Messenger to open or close the secondary window.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    public enum ViewModelMessage
    {
        ShowSecondaryWindow,
        CloseSecondaryWindow
    }
}
