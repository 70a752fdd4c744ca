/*
 * Declares only four of the player's control members.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace WMPLib
{
    [Guid("74C09E02-F828-11D2-A74B-00A0C905F36E")]
    [ComImport]
    public interface IWMPControls
    {
        double currentPosition
        {
            [DispId(56)]
            get;
            [DispId(56)]
            [param: In]
            set;
        }

        [DispId(51)]
        void play();

        [DispId(53)]
        void pause();

        [DispId(52)]
        void stop();
    }
}
