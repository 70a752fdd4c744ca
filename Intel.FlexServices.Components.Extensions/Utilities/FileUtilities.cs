using System.Reflection;

namespace Intel.FlexServices.Components.Utilities
{
    public static class FileUtilities
    {
        /// <summary>
        /// The version of the running program, taken from its entry assembly.
        /// </summary>
        public static string GetApplicationVersion()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return assembly.GetName().Version.ToString();
        }
    }
}
