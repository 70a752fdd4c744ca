/*
 * Code-behind that only loads the XAML layout of the instructions control.
 */
using System.Windows.Controls;

namespace Intel.Widi.MediaShare.Client.Views
{
    public partial class InstructionsViewUserControl : UserControl
    {
        public InstructionsViewUserControl()
        {
            InitializeComponent();
        }
    }
}
