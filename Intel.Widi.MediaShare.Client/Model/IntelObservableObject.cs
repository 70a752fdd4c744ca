using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;

namespace Intel.Widi.MediaShare.Client.Model
{
    /// <summary>
    /// Base of the model objects the views bind to.
    /// </summary>
    public class IntelObservableObject : ObservableObject
    {
        /// <summary>
        /// Stores the value and raises PropertyChanged; false when the value was already there.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return Set(ref field, value, propertyName);
        }
    }
}
