/*
 * Code-behind for the audio view; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows;

namespace Intel.Widi.MediaShare.Client.Views
{
    /// <summary>
    /// Interaction logic for AudioView.xaml
    /// </summary>
    public partial class AudioView : UserControl
    {
        public AudioView()
        {
            InitializeComponent();
        }
    }
}
