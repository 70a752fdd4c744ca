/*
 * Other comes first, so default(WindowsVersion) is Other.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    public enum WindowsVersion
    {
        Other, WinXP, Win7, Win8, Win81
    }
}
