namespace Intel.Widi.MediaShare.Client.Model
{
    using System;

    /// <summary>
    /// WiDi adapter class.
    /// </summary>
    public class WiDiAdapter : IntelObservableObject, IEquatable<WiDiAdapter>
    {
        /// <summary>
        /// Widi adapter connection status.
        /// </summary>
        public enum WiDiAdapterstate
        {
            /// <summary>
            /// Never paired 
            /// </summary>
            NeverPaired,

            /// <summary>
            /// Paired.
            /// </summary>
            Paired,

            /// <summary>
            /// Connected.
            /// </summary>
            Connected,
        }

        /// <summary>
        /// Gets or sets adapter id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets adapter name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets adapter version.
        /// </summary>
        public string Version { get; set; }

        private WiDiAdapterstate _state;

        /// <summary>
        /// Gets or sets adapter state.
        /// </summary>
        public WiDiAdapterstate State
        {
            get { return _state; }
            set
            {
                // Every State assignment also refreshes Connectivity: DisconnectText when
                // connected, ConnectText otherwise. Because Connectivity's setter is private, it
                // stays null until State is first assigned.
                SetProperty(ref _state, value);

                Connectivity = value == WiDiAdapterstate.Connected
                    ? Intel.Widi.MediaShare.Client.Lang.MainResources.DisconnectText
                    : Intel.Widi.MediaShare.Client.Lang.MainResources.ConnectText;
            }
        }

        private int _signalStrength;

        /// <summary>
        /// Gets or sets adapter signal strength.
        /// </summary>
        public int SignalStrength
        {
            get
            {
                return _signalStrength;
            }
            set
            {
                // An unchanged value returns early without calling SetProperty.
                if (_signalStrength == value)
                {
                    return;
                }

                SetProperty(ref _signalStrength, value);
            }
        }

        private string _connectivity;

        /// <summary>
        /// Gets or sets connectivity to adapter.
        /// </summary>
        public string Connectivity
        {
            get
            {
                return _connectivity;
            }
            private set
            {
                if (_connectivity == value)
                {
                    return;
                }

                SetProperty(ref _connectivity, value);
            }
        }

        /// <summary>
        /// Gets adapter full name.
        /// </summary>
        public string FullName
        {
            // Joins the name with the last four characters of the id. Name "TV" with Id
            // "00:11:22:33" gives "TV (2:33)".
            get { return string.Format("{0} ({1})", Name, GetShortId()); }
        }

        /// <summary>
        /// Gets adapter full name and status.
        /// </summary>
        public string FullNameWithStatus
        {
            get
            {
                // InUseText is appended with no separator. When not connected, the null argument
                // formats as empty.
                return string.Format("{0}{1}", FullName,
                    State == WiDiAdapterstate.Connected ? Intel.Widi.MediaShare.Client.Lang.MainResources.InUseText : null);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether adapter is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        private string GetShortId()
        {
            try
            {
                // Ids of four characters or fewer are shown whole. A null Id throws, which is
                // caught and yields an empty string.
                return Id.Length <= 4 ? Id : Id.Substring(Id.Length - 4, 4);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Return frindly adapter name.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return FullNameWithStatus;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object</param>
        /// <returns>True if the current object is equal to the <paramref name="other"/> parameter</returns>
        public bool Equals(WiDiAdapter other)
        {
            // Equality compares FullName only. Two adapters with the same name whose ids end in
            // the same four characters compare equal even when the ids differ.
            if (FullName == other.FullName)
                return true;

            return false;
        }
    }
}
