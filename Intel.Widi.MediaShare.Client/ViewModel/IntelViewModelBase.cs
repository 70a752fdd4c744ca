using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    /// <summary>
    /// Base of the application's view models.
    /// </summary>
    public class IntelViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Stores the value and raises PropertyChanged; false when the value was already there.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return Set(ref field, value, propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
