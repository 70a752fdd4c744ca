/*
 * Code-behind that only loads the XAML layout of the connection message control.
 */
using System.Windows.Controls;

namespace Intel.Widi.MediaShare.Client.Views
{
    public partial class ConnectionMessageUserControl : UserControl
    {
        public ConnectionMessageUserControl()
        {
            InitializeComponent();
        }
    }
}
