using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace WMPLib
{
    /// <summary>
    /// COM type declaring only duration. The DispId has to match the player's type
    /// library.
    /// </summary>
    [Guid("94D55E95-3FAC-11D3-B155-00C04F79FAA6")]
    [ComImport]
    public interface IWMPMedia
    {
        double duration
        {
            [DispId(757)]
            get;
        }
    }
}
