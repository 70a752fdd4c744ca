/*
 * Two enums: ReasonCode with implicit values from 0, and SM with explicit values 0 to 5.
 */
using System;
using System.Runtime.InteropServices;


namespace NorvaZa
{
    #region interface

          
    /// <summary>
    /// The implicit numbering from zero has to match the native SDK's codes, so members cannot be
    /// reordered.
    /// </summary>
    [ Guid( "F6B3E34B-93E3-4F43-A8BD-2BE59164C29D" ) ]
    public enum ReasonCode
    {
        RC_SUCCESS,
        RC_UNKNOWN,
        RC_ADAPTER_NOT_FOUND,
        RC_CONNECTION_CANCELLED,
        RC_USER_DISCONNECTED,
        RC_CONNECTION_DROPPED,
        RC_WIDI_APP_NOT_FOUND,
        RC_WIDI_FAILED_TO_START,
        RC_WIDI_FAILED_TO_CONNECT,
        RC_WIDI_FAILED_TO_DISCONNECT,
        RC_ALREADY_CONNECTED,
        RC_NOT_CONNECTED,
        RC_SCAN_IN_PROGRESS,
        RC_UNABLE_TO_START_SCAN,
        RC_NO_DEFAULT_ADAPTER,
        RC_WIDI_APPLICATION_ERROR,
        RC_CONNECT_CANCELLED_SCAN,
        RC_INTERNAL_ERROR,
        RC_AUTH_FAILED,
        RC_AUTH_FAILED_WRONG_PIN,
        RC_WIFI_OFF,
        RC_EULA_NOT_AGREED,
    };


    public enum SM
    {
        Default = 0,
        LocalOnly =1,
        Clone = 2,
        Extended = 3,
        ExternalOnly =4,
        Invalid = 5,
    };
    #endregion
}
