namespace Intel.Widi.MediaShare.Client.Model
{
    using Intel.FlexServices.Components.Extensions;
    using Intel.Widi.MediaShare.Client.Lang;
    using NorvaZa;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Console = System.Console;

    /// <summary>
    /// Class allows validating, initializing, using session for Intel WiDi framework.
    /// </summary>
    public class WiDi
    {
        /// <summary>
        /// Result codes that GetWiDiResult matches against COMException.ErrorCode. Only 0 and 1 are
        /// non-negative; every other code is a failure. WIDI_RES_ALREADY_INITIALIZED and
        /// WIDI_RES_ALREADY_INITIALIZED2 both map to the same text.
        /// </summary>
        private const int WIDI_RES_OK = 0;
        private const int WIDI_RES_ALREADY_INITIALIZED = 1;
        private const int WIDI_RES_NOT_INITIALIZED = -2147184639;
        private const int WIDI_RES_AGENT_NOT_FOUND = -2147184638;
        private const int WIDI_RES_NOT_CONNECTED = -2147184637;
        private const int WIDI_RES_ADAPTER_NOT_FOUND = -2147184636;
        private const int WIDI_RES_INTERNAL_ERROR = -2147184635;
        private const int WIDI_RES_INVALID_PARAMETER = -2147184634;
        private const int WIDI_RES_CONNECTED = -2147184633;
        private const int WIDI_RES_KEY_NOT_SUPPORTED = -2147184632;
        private const int WIDI_RES_NOT_IMPLEMENTED = -2147184631;
        private const int WIDI_RES_NO_SCAN_WHILE_CONNECTED = -2147184630;
        private const int WIDI_RES_MUST_SCAN = -2147184629;
        private const int WIDI_RES_ALREADY_INITIALIZED2 = -2147184628;
        private const int WIDI_RES_INVALID_VERSION_CODE = -2147184627;
        private const int WIDI_RES_SCAN_IN_PROGRESS = -2147184626;
        private const int WIDI_RES_UNABLE_TO_START_SCAN = -2147184625;
        private const int WIDI_RES_NO_DEFAULT_ADAPTER = -2147184624;
        private const int WIDI_RES_WIDI_APPLICATION_ERROR = -2147184623;
        private const int WIDI_RES_INITIALIZING = -2147184622;
        private const int WIDI_RES_ADAPTER_TYPE = -2147184621;
        private const int WIDI_RES_INVALID_DISPLAY_TOPOLOGY = -2147184620;

        /// <summary>
        /// Every call goes through this one COM object. It is created once in the constructor and
        /// never replaced, so a failed construction leaves no instance to use.
        /// </summary>
        private readonly WiDiExtensions _widi;

        /// <summary>
        /// Minimum supported WiDi application version.
        /// </summary>
        public static double MINIMUM_WIDI_APPLICATION_VERSION = 2.1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="WiDiFatalException">Encapsulated exception is <see cref="COMException"/> instance if Intel WiDi not installed on the system;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public WiDi()
        {
            // A COMException here becomes a WiDiFatalException carrying ready-made user text and
            // no inner exception, so callers can show userMessage directly. Any other error
            // becomes a plain WiDiException that keeps the original as its inner exception.
            try
            {
                _widi = new WiDiExtensions();
            }
            catch (COMException)
            {
                throw new WiDiFatalException(MainResources.WelNotInstalledExeptionMessage,
                    MainResources.WelNotFoundExceptionMessage, null);
            }
            catch (Exception exception)
            {
                throw new WiDiException(MainResources.WiDiUnknownErrorExceptionMessage, exception);
            }
        }

        /// <summary>
        /// Returns if the OS and processor type support the Windows WiDi Extension API.
        /// 
        /// </summary>
        public static bool IsPlatformHasWiDiExtensionEnabled()
        {
            // Both lookups run on every call. The result is true for Windows 7 and 8 on any
            // processor, and for 8.1 only when the processor maps to SandyBridge. Every other
            // combination is false.
            WindowsVersion version = EnvironmentVars.GetWindowsVersion();
            ArchitectureName name = EnvironmentVars.GetArchitectureName();
            return version == WindowsVersion.Win7 ||
                (version == WindowsVersion.Win8 || (version == WindowsVersion.Win81 && name == ArchitectureName.SandyBridge));
        }

        /// <summary>
        /// Gets Win API version.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public string ApiVerison
        {
            get
            {
                // The wrappers below share one pattern. A COM failure becomes a WiDiException
                // naming the call and the translated result code; any other error becomes a
                // WiDiException with a generic message. In both cases the original is kept as the
                // inner exception.
                try
                {
                    string version;
                    _widi.GetAPIVersion(out version);
                    return version;
                }
                catch (COMException exception)
                {
                    string message = CreateFailedMessage("GetAPIVersion()", exception.ErrorCode);
                    throw new WiDiException(message, exception);
                }
                catch (Exception exception)
                {
                    string message = CreateUnknownErrorMessage("GetAPIVersion()");
                    throw new WiDiException(message, exception);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether WiDi is supported.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public bool IsWidiSupported
        {
            get
            {
                try
                {
                    string supported;
                    _widi.GetHostCapability("WiDiSupported", out supported);
                    // Only the exact, case-sensitive string "Yes" counts as supported. Null, empty
                    // or any other text yields false.
                    return supported == "Yes";
                }
                catch (COMException exception)
                {
                    string message = CreateFailedMessage("GetHostCapability('WiDiSupported')", exception.ErrorCode);
                    throw new WiDiException(message, exception);
                }
                catch (Exception exception)
                {
                    string message = CreateUnknownErrorMessage("GetHostCapability('WiDiSupported')");
                    throw new WiDiException(message, exception);
                }
            }
        }

        /// <summary>
        /// Gets WiDi application version.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public string WidiVersion
        {
            get
            {
                try
                {
                    string version;
                    _widi.GetHostCapability("WiDiVersion", out version);
                    return version;
                }
                catch (COMException exception)
                {
                    string message = CreateFailedMessage("GetHostCapability('WiDiVersion')", exception.ErrorCode);
                    throw new WiDiException(message, exception);
                }
                catch (Exception exception)
                {
                    string message = CreateUnknownErrorMessage("GetHostCapability('WiDiVersion')");
                    throw new WiDiException(message, exception);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether WiDi connection in use.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public bool IsConnected
        {
            get
            {
                try
                {
                    string inUse;
                    _widi.GetHostStatus("WiDiConnectionInUse", out inUse);
                    // As with IsWidiSupported, only an exact "Yes" means in use.
                    return inUse == "Yes";
                }
                catch (COMException exception)
                {
                    string message = CreateFailedMessage("GetHostStatus('WiDiConnectionInUse')", exception.ErrorCode);
                    throw new WiDiException(message, exception);
                }
                catch (Exception exception)
                {
                    string message = CreateUnknownErrorMessage("GetHostStatus('WiDiConnectionInUse')");
                    throw new WiDiException(message, exception);
                }
            }
        }

        /// <summary>
        /// Gets connected adapter identifier.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public string ConnectedAdapterID
        {
            get
            {
                try
                {
                    string id;
                    _widi.GetHostStatus("ConnectedAdapterID", out id);
                    return id;
                }
                catch (COMException exception)
                {
                    string message = CreateFailedMessage("GetHostStatus('ConnectedAdapterID')", exception.ErrorCode);
                    throw new WiDiException(message, exception);
                }
                catch (Exception exception)
                {
                    string message = CreateUnknownErrorMessage("GetHostStatus('ConnectedAdapterID')");
                    throw new WiDiException(message, exception);
                }
            }
        }

        /// <summary>
        /// Validates if there is device with WiDi enabled on the local host.
        /// </summary>
        /// <exception cref="WiDiNoWelException">Exception which is thrown if WiDi application is not installed.</exception>
        /// <exception cref="WiDiNoAppException"> Exception which is thrown if device not support WiDi application.</exception>
        public void ValidateWiDi()
        {
            // Check that widi is installed.
            if (ApiVerison == null)
            {
                // The checks run in a fixed order: installed, then supported, then version. A null
                // API version is read as not installed. Exceptions from the property getters are
                // not caught here and reach the caller unchanged.
                throw new WiDiNoWelException(MainResources.WelNotInstalledExeptionMessage);
            }

            // Check that device support widi.
            if (!IsWidiSupported)
            {
                throw new WiDiNoAppException(MainResources.WiDiNotDetectedExceptionMessage);
            }

            // Check application version.
            double currentWidiApplicationVersion = 0;
            // appVersion keeps the raw text for the error message. The numeric version starts at
            // 0, so text that cannot be parsed always fails the minimum check below.
            string appVersion = WidiVersion;

            if (string.IsNullOrEmpty(appVersion))
            {
                appVersion = MainResources.UnknownText;
            }
            else
            {
                var versionParts = appVersion.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                // If any part is not numeric, the version stays 0 and the raw text is reported.
                if (versionParts.All(item => IsNumeric(item, NumberStyles.Number)))
                {
                    if (versionParts.Length >= 2)
                    {
                        currentWidiApplicationVersion =
                            Convert.ToDouble(string.Format("{0}.{1}", versionParts[0], versionParts[1]),
                                CultureInfo.InvariantCulture);
                    }
                    else if (versionParts.Length == 1)
                    {
                        currentWidiApplicationVersion = Convert.ToDouble(versionParts[0], CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Text made only of dots splits into no parts. All() is true on an empty
                        // sequence, so that case lands here and reports the unknown text.
                        appVersion = MainResources.UnknownText;
                    }
                }
            }

            // The threshold is a public static field, so changing it affects every instance. For
            // example, 2.0 is below 2.1 and throws, while 2.1 passes.
            if (currentWidiApplicationVersion < MINIMUM_WIDI_APPLICATION_VERSION)
            {
                throw new WiDiFatalException(
                    string.Format(MainResources.InvalidWiDiVersionExceptionMessage, appVersion),
                    MainResources.WiDiNotDetectedExceptionMessage);
            }
        }

        /// <summary>
        /// Initializes the instance of WiDi application framework which provides a communication end-point in addition (or otherwise) to the user interface.
        /// </summary>
        /// <param name="callbackHandle">The handle of the caller's window to which Windows messages are sent by the WiDi extensions API (optional).</param>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public void Initialize(uint? callbackHandle)
        {
            try
            {
                // Platform with WiDi enabled.
                if (IsPlatformHasWiDiExtensionEnabled())
                {
                    // A null handle is passed as 0. On platforms without the extension API this
                    // method does nothing and throws nothing.
                    _widi.Initialize(callbackHandle ?? 0);
                }
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage("Initialize()", exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage("Initialize()");
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Shuts down the WiDi framework when it is called on the WiDi interface that was used to initialize it.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public void ShutDown()
        {
            try
            {
                string isLoaded;
                // Shutdown is called only when the agent reports exactly "Yes" for AgentLoaded. A
                // failing status query is reported under the Shutdown() name.
                _widi.GetHostStatus("AgentLoaded", out isLoaded);
                if (isLoaded == "Yes")
                {
                    _widi.Shutdown();
                }
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage("Shutdown()", exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage("Shutdown()");
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Starts to scan for WiDi adapter using WiDi framework.
        /// </summary>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public void StartScanForAdapters()
        {
            try
            {
                _widi.StartScanForAdapters();
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage("StartScanForAdapters()", exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage("StartScanForAdapters()");
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Enumerates any of the recently discovered receivers.
        /// </summary>
        /// <returns>
        /// Adapter list.
        /// </returns>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public ICollection<WiDiAdapter> GetAdapterList()
        {
            try
            {
                string adapters = null;
                // Errors from the list query are caught here and only written to the console, so a
                // failing query leads to a null result rather than an exception.
                try
                {
                    _widi.GetAdapterList("AllOnTheNetwork", "All", out adapters);
                }
                catch (Exception exception)
                {
                    if (exception is COMException)
                    {
                        Console.WriteLine("Know issue, GetAdapterList(): " + GetWiDiResult((exception as COMException).ErrorCode));
                    }
                }

                // The reply is a comma-separated list of adapter ids, and empty entries are
                // dropped. Each id costs four more COM queries, and a failure on any single id
                // makes the whole call throw WiDiException.
                if (!string.IsNullOrEmpty(adapters))
                {
                    var adapterIds = adapters.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    return adapterIds.Select(CreateWiDiAdapter).ToList();
                }

                // Callers must handle null. It covers both "nothing found" and a failed query; an
                // empty collection is never returned.
                return null;
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage("GetAdapterList()", exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage("GetAdapterList()");
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// This will initiate the WiDi connection to the specified display adapter.
        /// </summary>
        /// <param name="adapter">Adapter id.</param>
        /// <param name="mode">WiDi mode.</param>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public void StartConnectionToAdapter(string adapter, SM mode = SM.Clone)
        {
            try
            {
                _widi.StartConnectionToAdapter(adapter, 0, 0, mode);
            }
            catch (COMException exception)
            {
                // The adapter id is embedded in the message, so a null id shows as empty quotes.
                string message = CreateFailedMessage(string.Format("StartConnectionToAdapter('{0}')", adapter), exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage(string.Format("StartConnectionToAdapter('{0}')", adapter));
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Disconnect the current session for the indicated adapter.
        /// </summary>
        /// <param name="adapter">Adapter id.</param>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public void DisconnectAdapter(string adapter)
        {
            try
            {
                _widi.DisconnectAdapter(adapter);
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage(string.Format("DisconnectAdapter('{0}')", adapter), exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage(string.Format("DisconnectAdapter('{0}')", adapter));
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Returns a value indicating whether adapter is available.
        /// </summary>
        /// <param name="adapter">Adapter id.</param>
        /// <returns>True, if adapter is available.</returns>
        public bool AdapterIsAvailable(string adapter)
        {
            try
            {
                // An adapter counts as available only if all four information queries succeed and
                // its state parses. Any exception gives false, and the built adapter is discarded.
                CreateWiDiAdapter(adapter);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Return <see cref="WiDiAdapter"/> instance.
        /// </summary>
        /// <param name="adapter">Adapter id.</param>
        /// <returns><see cref="WiDiAdapter"/> instance.</returns>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public WiDiAdapter GetAdapterInformation(string adapter)
        {
            try
            {
                return CreateWiDiAdapter(adapter);
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage(string.Format("GetAdapterInformation('{0}')", adapter), exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage(string.Format("GetAdapterInformation('{0}')", adapter));
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Changes the mode of the current WiDi display connection.
        /// This results in the WiDi application immediately changing the user interface.
        /// The cloned screen is the default state of the WiDi display and only requires a single display adapter.
        /// The Extended and second-screen modes require a second display adapter.
        /// </summary>
        /// <param name="screenMode">WiDi connection mode.</param>
        /// <exception cref="WiDiException">Encapsulated exception is <see cref="COMException"/> instance if operation is failed;
        /// encapsulated exception is <see cref="System.Exception"/> instance if unexpected error occurs.</exception>
        public void SetScreenMode(SM screenMode)
        {
            try
            {
                _widi.SetScreenMode(screenMode);
            }
            catch (COMException exception)
            {
                string message = CreateFailedMessage("SetScreenMode()", exception.ErrorCode);
                throw new WiDiException(message, exception);
            }
            catch (Exception exception)
            {
                string message = CreateUnknownErrorMessage("SetScreenMode()");
                throw new WiDiException(message, exception);
            }
        }

        /// <summary>
        /// Builds an adapter from four separate queries. The state text, once trimmed, must exactly
        /// match a WiDiAdapterstate member name such as "Paired", because Enum.Parse here is
        /// case-sensitive; otherwise it throws ArgumentException. A signal of "75%" has the percent
        /// sign removed before conversion. A null state or signal throws NullReferenceException.
        /// </summary>
        private WiDiAdapter CreateWiDiAdapter(string adapter)
        {
            // Retrieve adapter characteristics.
            string name;
            string version;
            string state;
            string signal;

            _widi.GetAdapterInformation(adapter, "Name", out name);
            _widi.GetAdapterInformation(adapter, "Version", out version);
            _widi.GetAdapterInformation(adapter, "State", out state);
            _widi.GetAdapterInformation(adapter, "Signal", out signal);

            var resultAdapter = new WiDiAdapter
            {
                Id = adapter,
                Name = name,
                Version = version,
                State = (WiDiAdapter.WiDiAdapterstate)Enum.Parse(typeof(WiDiAdapter.WiDiAdapterstate), state.Trim()),
                SignalStrength = signal.Replace("%", "").ToInteger()
            };

            // IsEnabled is false only for an adapter already in the Connected state.
            resultAdapter.IsEnabled = resultAdapter.State != WiDiAdapter.WiDiAdapterstate.Connected;

            return resultAdapter;
        }

        /// <summary>
        /// The method name fills {0} and the translated result fills {1}. The resource text must
        /// not use placeholders beyond {1}, or string.Format throws FormatException.
        /// </summary>
        private string CreateFailedMessage(string method, int errorCode)
        {
            return string.Format(MainResources.FailedMessageText, method, GetWiDiResult(errorCode));
        }

        private string CreateUnknownErrorMessage(string method)
        {
            return string.Format(MainResources.UnknownErrorMessageText, method);
        }

        /// <summary>
        /// Parses with the current culture, so that culture's group separators and signs are
        /// accepted.
        /// </summary>
        private static bool IsNumeric(string value, NumberStyles numberStyle = NumberStyles.Number)
        {
            double result;
            return double.TryParse(value, numberStyle, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// Returns WiDi action result message.
        /// </summary>
        /// <param name="reasonCode">Reason code.</param>
        /// <returns>WiDi action result message.</returns>
        public static string GetWiDiResult(int reasonCode)
        {
            // Any code not listed, including positive codes other than 0 and 1, maps to the
            // unknown-error text.
            switch (reasonCode)
            {

                case WIDI_RES_OK:
                    return MainResources.WiDiReturnCodeSuccessText;
                case WIDI_RES_ALREADY_INITIALIZED:
                case WIDI_RES_ALREADY_INITIALIZED2:
                    return MainResources.WiDiReturnCodeAlreadyInitializedText;
                case WIDI_RES_NOT_INITIALIZED:
                    return MainResources.WiDiReturnCodedNotInitializedText;
                case WIDI_RES_AGENT_NOT_FOUND:
                    return MainResources.WiDiReturnCodedAgentNotFoundText;
                case WIDI_RES_NOT_CONNECTED:
                    return MainResources.WiDiReturnCodeNotConnectedText;
                case WIDI_RES_ADAPTER_NOT_FOUND:
                    return MainResources.WiDiReturnCodeAdapterNotFoundText;
                case WIDI_RES_INTERNAL_ERROR:
                    return MainResources.WiDiReturnCodeInternalErrorText;
                case WIDI_RES_INVALID_PARAMETER:
                    return MainResources.WiDiReturnCodeInvalidParameterText;
                case WIDI_RES_CONNECTED:
                    return MainResources.WiDiReturnCodeConnectedText;
                case WIDI_RES_KEY_NOT_SUPPORTED:
                    return MainResources.WiDiReturnCodeKeyNotSupportedText;
                case WIDI_RES_NOT_IMPLEMENTED:
                    return MainResources.WiDiReturnCodeNotImplementedText;
                case WIDI_RES_NO_SCAN_WHILE_CONNECTED:
                    return MainResources.WiDiReturnCodeNoScanWhileConnectedText;
                case WIDI_RES_MUST_SCAN:
                    return MainResources.WiDiReturnCodeMustScanText;
                case WIDI_RES_INVALID_VERSION_CODE:
                    return MainResources.WiDiReturnCodeInvalidWiDiVersionCodeText;
                case WIDI_RES_SCAN_IN_PROGRESS:
                    return MainResources.WiDiReturnCodeScanInProgressText;
                case WIDI_RES_UNABLE_TO_START_SCAN:
                    return MainResources.WiDiReturnCodeUnableToStartScanText;
                case WIDI_RES_NO_DEFAULT_ADAPTER:
                    return MainResources.WiDiReturnCodeNoDefaultAdapterText;
                case WIDI_RES_WIDI_APPLICATION_ERROR:
                    return MainResources.WiDiReturnCodeWiDiApplicationErrorText;
                case WIDI_RES_INITIALIZING:
                    return MainResources.WiDiReturnCodeInitializingText;
                case WIDI_RES_ADAPTER_TYPE:
                    return MainResources.WiDiReturnCodeAdapterTypeText;
                case WIDI_RES_INVALID_DISPLAY_TOPOLOGY:
                    return MainResources.WiDiReturnCodeInvalidDisplayTopologyText;
                default:
                    return MainResources.WiDiReturnCodeUnknownErrorText;
            }
        }

        /// <summary>
        /// Return message which match the appropriate reason.
        /// </summary>
        /// <param name="reason">WiDi reason enumeration value.</param>
        /// <returns></returns>
        public static string GetWiDiReasonCodeMessage(ReasonCode reason)
        {
            // ReasonCode values that are not listed map to the unknown-reason text.
            switch (reason)
            {
                case ReasonCode.RC_SUCCESS:
                    return MainResources.WiDiReasonCodeSuccessText;
                case ReasonCode.RC_UNKNOWN:
                    return MainResources.WiDiReasonCodeUnknownText;
                case ReasonCode.RC_ADAPTER_NOT_FOUND:
                    return MainResources.WiDiReasonCodeAdapterNotFoundText;
                case ReasonCode.RC_CONNECTION_CANCELLED:
                    return MainResources.WiDiReasonCodeConnectionCanceledText;
                case ReasonCode.RC_CONNECTION_DROPPED:
                    return MainResources.WiDiReasonCodeConnectionDroppedText;
                case ReasonCode.RC_USER_DISCONNECTED:
                    return MainResources.WiDiReasonCodeUserDisconnectedText;
                case ReasonCode.RC_WIDI_APP_NOT_FOUND:
                    return MainResources.WiDiReasonCodeWiDiAppNotFoundText;
                case ReasonCode.RC_WIDI_FAILED_TO_START:
                    return MainResources.WiDiReasonCodeWiDiFailedToStartText;
                case ReasonCode.RC_WIDI_FAILED_TO_CONNECT:
                    return MainResources.WiDiReasonCodeWiDiFailedToConnectText;
                case ReasonCode.RC_WIDI_FAILED_TO_DISCONNECT:
                    return MainResources.WiDiReasonCodeWiDiFailedToDisconnectText;
                case ReasonCode.RC_ALREADY_CONNECTED:
                    return MainResources.WiDiReasonCodeAlreadyConnectedText;
                case ReasonCode.RC_NOT_CONNECTED:
                    return MainResources.WiDiReasonCodeNotConnectedText;
                case ReasonCode.RC_SCAN_IN_PROGRESS:
                    return MainResources.WiDiReasonCodeScanInProgressText;
                case ReasonCode.RC_UNABLE_TO_START_SCAN:
                    return MainResources.WiDiReasonCodeUnableToStartScanText;
                case ReasonCode.RC_NO_DEFAULT_ADAPTER:
                    return MainResources.WiDiReasonCodeNoDefaultAdapterText;
                case ReasonCode.RC_WIDI_APPLICATION_ERROR:
                    return MainResources.WiDiReasonCodeApplicationErrorText;
                case ReasonCode.RC_INTERNAL_ERROR:
                    return MainResources.WiDiReasonCodeInternalErrorText;
                default:
                    return MainResources.WiDiReasonCodeUnknownReasonText;
            }
        }
    }
}
