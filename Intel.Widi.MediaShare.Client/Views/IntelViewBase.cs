/*
 * Base user control exposing its data context as an IntelViewModelBase, or null otherwise.
 */
using System.Windows.Controls;
using Intel.Widi.MediaShare.Client.ViewModel;

namespace Intel.Widi.MediaShare.Client.Views
{
    public class IntelViewBase : UserControl
    {
        public IntelViewModelBase ViewModel => DataContext as IntelViewModelBase;
    }
}
