// Stand-in for the WiDi SDK's COM class: no wireless display is driven. It keeps the host's
// capabilities and a list of adapters, answers the calls the client makes from that state, and
// posts the SDK's window messages to the handle given to Initialize. The state is first read from
// the file that the environment variable WIDI_STANDIN names, one "Key=Value" a line:
//   APIVersion=3.5
//   WiDiSupported=Yes
//   WiDiVersion=3.5.41.0
//   Adapter=id;name;version;state;signal   (state: NeverPaired, Paired or Connected; signal 0-100)
// Unset, no WiDi is installed: GetAPIVersion gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace NorvaZa
{
    public class WiDiExtensions
    {
        public const int WIDI_RES_NOT_INITIALIZED = -2147184639;
        public const int WIDI_RES_AGENT_NOT_FOUND = -2147184638;
        public const int WIDI_RES_NOT_CONNECTED = -2147184637;
        public const int WIDI_RES_ADAPTER_NOT_FOUND = -2147184636;
        public const int WIDI_RES_CONNECTED = -2147184633;
        public const int WIDI_RES_KEY_NOT_SUPPORTED = -2147184632;
        public const int WIDI_RES_NO_SCAN_WHILE_CONNECTED = -2147184630;
        public const int WIDI_RES_ALREADY_INITIALIZED2 = -2147184628;
        public const int WIDI_RES_NO_DEFAULT_ADAPTER = -2147184624;

        private const int WM_INIT_COMPLETE = 0x9000;
        private const int WM_ADAPTER_DISCOVERED = 0x9002;
        private const int WM_SCAN_COMPLETE = 0x9003;
        private const int WM_CONNECTION_FAILED = 0x9005;
        private const int WM_CONNECTED = 0x9006;
        private const int WM_DISCONNECTED = 0x9007;

        public class Adapter
        {
            public string Id;
            public string Name;
            public string Version;
            public string State = "NeverPaired";
            public int Signal;
        }

        /// <summary>Null when no WiDi is installed.</summary>
        public static string ApiVersion;

        public static readonly Dictionary<string, string> Capabilities = new Dictionary<string, string>();

        public static readonly List<Adapter> Adapters = new List<Adapter>();

        public static bool AgentLoaded;

        public static SM ScreenMode = SM.Default;

        private static IntPtr _window;

        static WiDiExtensions()
        {
            var path = Environment.GetEnvironmentVariable("WIDI_STANDIN");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }

            foreach (var line in File.ReadAllLines(path))
            {
                var pair = line.Split(new[] { '=' }, 2);
                if (pair.Length != 2)
                {
                    continue;
                }

                var key = pair[0].Trim();
                var value = pair[1].Trim();
                if (key == "APIVersion")
                {
                    ApiVersion = value;
                }
                else if (key == "Adapter")
                {
                    var fields = value.Split(';');
                    Adapters.Add(new Adapter
                    {
                        Id = fields[0],
                        Name = fields.ElementAtOrDefault(1),
                        Version = fields.ElementAtOrDefault(2),
                        State = fields.ElementAtOrDefault(3) ?? "NeverPaired",
                        Signal = int.TryParse(fields.ElementAtOrDefault(4), out var signal) ? signal : 0,
                    });
                }
                else
                {
                    Capabilities[key] = value;
                }
            }
        }

        private static Adapter Connected => Adapters.FirstOrDefault(adapter => adapter.State == "Connected");

        public void GetAPIVersion(out string version)
        {
            version = ApiVersion;
        }

        public void GetHostCapability(string capability, out string value)
        {
            RequireInstalled();
            if (!Capabilities.TryGetValue(capability, out value))
            {
                throw new COMException(capability, WIDI_RES_KEY_NOT_SUPPORTED);
            }
        }

        public void GetHostStatus(string status, out string value)
        {
            RequireInstalled();
            switch (status)
            {
                case "WiDiConnectionInUse":
                    value = Connected != null ? "Yes" : "No";
                    break;
                case "ConnectedAdapterID":
                    value = Connected?.Id;
                    break;
                case "AgentLoaded":
                    value = AgentLoaded ? "Yes" : "No";
                    break;
                default:
                    throw new COMException(status, WIDI_RES_KEY_NOT_SUPPORTED);
            }
        }

        public void Initialize(uint windowHandle)
        {
            RequireInstalled();
            if (AgentLoaded)
            {
                throw new COMException("Initialize", WIDI_RES_ALREADY_INITIALIZED2);
            }

            AgentLoaded = true;
            _window = new IntPtr(windowHandle);
            Post(WM_INIT_COMPLETE, IntPtr.Zero, IntPtr.Zero);
        }

        public void Shutdown()
        {
            RequireInitialized();
            AgentLoaded = false;
            _window = IntPtr.Zero;
        }

        public void StartScanForAdapters()
        {
            RequireInitialized();
            if (Connected != null)
            {
                throw new COMException("StartScanForAdapters", WIDI_RES_NO_SCAN_WHILE_CONNECTED);
            }

            foreach (var adapter in Adapters)
            {
                // The receiver frees nothing, as with the SDK's own notification.
                Post(WM_ADAPTER_DISCOVERED, IntPtr.Zero, Marshal.StringToBSTR(adapter.Name));
            }

            Post(WM_SCAN_COMPLETE, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// The ids of every known adapter, comma-separated.
        /// </summary>
        public void GetAdapterList(string scope, string type, out string adapters)
        {
            RequireInstalled();
            adapters = string.Join(",", Adapters.Select(adapter => adapter.Id));
        }

        public void GetAdapterInformation(string adapterId, string information, out string value)
        {
            var adapter = Find(adapterId);
            switch (information)
            {
                case "Name":
                    value = adapter.Name;
                    break;
                case "Version":
                    value = adapter.Version;
                    break;
                case "State":
                    value = adapter.State;
                    break;
                case "Signal":
                    value = adapter.Signal + "%";
                    break;
                default:
                    throw new COMException(information, WIDI_RES_KEY_NOT_SUPPORTED);
            }
        }

        /// <summary>
        /// An empty id connects the default adapter: the first one already paired. An adapter out
        /// of reach (no signal) fails later, through the window message, as a real connection does.
        /// </summary>
        public void StartConnectionToAdapter(string adapterId, int width, int height, SM screenMode)
        {
            RequireInitialized();
            if (Connected != null)
            {
                throw new COMException("StartConnectionToAdapter", WIDI_RES_CONNECTED);
            }

            var adapter = string.IsNullOrEmpty(adapterId)
                ? Adapters.FirstOrDefault(item => item.State == "Paired")
                : Find(adapterId);
            if (adapter == null)
            {
                throw new COMException("StartConnectionToAdapter", WIDI_RES_NO_DEFAULT_ADAPTER);
            }

            if (adapter.Signal <= 0)
            {
                Post(WM_CONNECTION_FAILED, new IntPtr((int)ReasonCode.RC_WIDI_FAILED_TO_CONNECT), IntPtr.Zero);
                return;
            }

            adapter.State = "Connected";
            ScreenMode = screenMode;
            Post(WM_CONNECTED, IntPtr.Zero, IntPtr.Zero);
        }

        public void DisconnectAdapter(string adapterId)
        {
            RequireInitialized();
            var adapter = Connected;
            if (adapter == null || adapter.Id != adapterId)
            {
                throw new COMException("DisconnectAdapter", WIDI_RES_NOT_CONNECTED);
            }

            adapter.State = "Paired";
            Post(WM_DISCONNECTED, new IntPtr((int)ReasonCode.RC_USER_DISCONNECTED), IntPtr.Zero);
        }

        public void SetScreenMode(SM screenMode)
        {
            if (Connected == null)
            {
                throw new COMException("SetScreenMode", WIDI_RES_NOT_CONNECTED);
            }

            ScreenMode = screenMode;
        }

        private static Adapter Find(string adapterId)
        {
            RequireInstalled();
            var adapter = Adapters.FirstOrDefault(item => item.Id == adapterId);
            if (adapter == null)
            {
                throw new COMException(adapterId, WIDI_RES_ADAPTER_NOT_FOUND);
            }

            return adapter;
        }

        private static void RequireInstalled()
        {
            if (ApiVersion == null)
            {
                throw new COMException("WiDi", WIDI_RES_AGENT_NOT_FOUND);
            }
        }

        private static void RequireInitialized()
        {
            RequireInstalled();
            if (!AgentLoaded)
            {
                throw new COMException("WiDi", WIDI_RES_NOT_INITIALIZED);
            }
        }

        private static void Post(int message, IntPtr wParam, IntPtr lParam)
        {
            if (_window != IntPtr.Zero)
            {
                PostMessage(_window, (uint)message, wParam, lParam);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
