/*
 * Declares only the volume and setMode members.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace WMPLib
{
    [Guid("9104D1AB-80C9-4FED-ABF0-2E6417A6DF14")]
    [ComImport]
    public interface IWMPSettings
    {
        int volume
        {
            [DispId(107)]
            get;
            [DispId(107)]
            [param: In]
            set;
        }

        [DispId(111)]
        void setMode([MarshalAs(UnmanagedType.BStr), In] string bstrMode, [In] bool varfMode);
    }
}
