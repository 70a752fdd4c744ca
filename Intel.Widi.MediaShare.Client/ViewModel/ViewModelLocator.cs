using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace Intel.Widi.MediaShare.Client.ViewModel
{
    
    /// <summary>
    /// This class contains static references to all the view model in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// The static constructor runs once before first use, so both view models are registered
        /// before any binding asks for them.
        /// </summary>
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<SecondaryViewModel>();
        }

        public MainViewModel Main
        {
            get { return GetMain(); }
        }

        public SecondaryViewModel Secondary
        {
            get { return GetSecondary(); }
        }

        public static MainViewModel GetMain()
        {
            // SimpleIoc returns one shared instance per type by default, so Main and GetMain give
            // the same object.
            return ServiceLocator.Current.GetInstance<MainViewModel>();
        }

        public static SecondaryViewModel GetSecondary()
        {
            return ServiceLocator.Current.GetInstance<SecondaryViewModel>();
        }

        public static void Cleanup()
        {
        }
    }
}
