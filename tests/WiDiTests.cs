using System;
using System.Linq;
using Intel.Widi.MediaShare.Client.Lang;
using Intel.Widi.MediaShare.Client.Model;
using NorvaZa;
using Xunit;

namespace Intel.Widi.MediaShare.Tests
{
    /// <summary>
    /// The WiDi model, run against the SDK's stand-in, whose state each test sets.
    /// </summary>
    public class WiDiTests
    {
        public WiDiTests()
        {
            WiDiExtensions.ApiVersion = "3.5";
            WiDiExtensions.AgentLoaded = true;
            WiDiExtensions.Capabilities.Clear();
            WiDiExtensions.Capabilities["WiDiSupported"] = "Yes";
            WiDiExtensions.Capabilities["WiDiVersion"] = "3.5.41.0";
            WiDiExtensions.Adapters.Clear();
            WiDiExtensions.Adapters.Add(new WiDiExtensions.Adapter { Id = "00:11:22:33", Name = "TV", Version = "2.0", State = "Paired", Signal = 75 });
            WiDiExtensions.Adapters.Add(new WiDiExtensions.Adapter { Id = "AB:CD", Name = "Projector", Version = "1.0", State = "Connected", Signal = 40 });
        }

        [Fact]
        public void ValidateWiDiRefusesNoWiDiNoDeviceAndOldVersionsAndPassesTheRest()
        {
            var widi = new WiDi();
            widi.ValidateWiDi();

            // Changes accumulate through this test, so each step sees all the ones before it.
            WiDiExtensions.Capabilities["WiDiVersion"] = "2.0.9";
            var tooOld = Assert.Throws<WiDiFatalException>(() => widi.ValidateWiDi());
            Assert.Equal(string.Format(MainResources.InvalidWiDiVersionExceptionMessage, "2.0.9"), tooOld.Message);
            // The exception message names the rejected version, while the text for the user is the
            // not-detected message.
            Assert.Equal(MainResources.WiDiNotDetectedExceptionMessage, tooOld.userMessage);

            WiDiExtensions.Capabilities["WiDiVersion"] = "...";
            var unknown = Assert.Throws<WiDiFatalException>(() => widi.ValidateWiDi());
            // An unparsable version is reported as the unknown text.
            Assert.Equal(string.Format(MainResources.InvalidWiDiVersionExceptionMessage, MainResources.UnknownText), unknown.Message);

            WiDiExtensions.Capabilities["WiDiSupported"] = "yes";
            // The version is still "..." at this point, yet a different exception is thrown. So
            // the case-sensitive "Yes" check on WiDiSupported runs before the version check.
            Assert.Throws<WiDiNoAppException>(() => widi.ValidateWiDi());

            WiDiExtensions.ApiVersion = null;
            Assert.Throws<WiDiNoWelException>(() => widi.ValidateWiDi());
        }

        [Fact]
        public void AdapterListIsParsedIntoAdapters()
        {
            var adapters = new WiDi().GetAdapterList().ToList();

            Assert.Equal(2, adapters.Count);
            var tv = adapters[0];
            Assert.Equal(WiDiAdapter.WiDiAdapterstate.Paired, tv.State);
            Assert.Equal(75, tv.SignalStrength);
            // The name is followed by the last four characters of the id: "00:11:22:33" gives
            // "2:33" and "AB:CD" gives "B:CD".
            Assert.Equal("TV (2:33)", tv.FullName);
            Assert.Equal(MainResources.ConnectText, tv.Connectivity);
            Assert.True(tv.IsEnabled);

            var projector = adapters[1];
            Assert.Equal("Projector (B:CD)" + MainResources.InUseText, projector.FullNameWithStatus);
            Assert.Equal(MainResources.DisconnectText, projector.Connectivity);
            // The connected adapter is offered for disconnect and not enabled for a new
            // connection.
            Assert.False(projector.IsEnabled);
        }

        [Fact]
        public void AdapterListIsNullWithoutAdaptersAndABadStateFailsTheWholeList()
        {
            // The lowercase state string is not accepted, and one bad adapter fails the whole
            // list.
            WiDiExtensions.Adapters[0].State = "paired";
            Assert.Throws<WiDiException>(() => new WiDi().GetAdapterList());

            WiDiExtensions.Adapters.Clear();
            // With no adapters the model returns null, not an empty list.
            Assert.Null(new WiDi().GetAdapterList());
        }

        [Fact]
        public void ConnectAndDisconnectKnownAndUnknownAdapters()
        {
            var widi = new WiDi();
            Assert.True(widi.IsConnected);
            Assert.Equal("AB:CD", widi.ConnectedAdapterID);

            widi.DisconnectAdapter("AB:CD");
            Assert.False(widi.IsConnected);

            widi.StartConnectionToAdapter("00:11:22:33");
            Assert.True(widi.IsConnected);
            Assert.Equal(WiDiAdapter.WiDiAdapterstate.Connected, widi.GetAdapterInformation("00:11:22:33").State);

            var notConnected = Assert.Throws<WiDiException>(() => widi.DisconnectAdapter("AB:CD"));
            Assert.Contains(MainResources.WiDiReturnCodeNotConnectedText, notConnected.Message);
            widi.DisconnectAdapter("00:11:22:33");

            var unknown = Assert.Throws<WiDiException>(() => widi.StartConnectionToAdapter("FF:FF"));
            // The message combines the call, with the id in quotes, and the text for the
            // adapter-not-found code.
            Assert.Equal(string.Format(MainResources.FailedMessageText, "StartConnectionToAdapter('FF:FF')", MainResources.WiDiReturnCodeAdapterNotFoundText), unknown.Message);
            // Availability is a yes/no answer and does not throw for an unknown id.
            Assert.False(widi.AdapterIsAvailable("FF:FF"));
            Assert.True(widi.AdapterIsAvailable("AB:CD"));
        }

        [Fact]
        public void ResultAndReasonCodesHaveTheirTexts()
        {
            Assert.Equal(MainResources.WiDiReturnCodeSuccessText, WiDi.GetWiDiResult(0));
            Assert.Equal(MainResources.WiDiReturnCodeAlreadyInitializedText, WiDi.GetWiDiResult(1));
            Assert.Equal(MainResources.WiDiReturnCodeAlreadyInitializedText, WiDi.GetWiDiResult(-2147184628));
            Assert.Equal(MainResources.WiDiReturnCodeInvalidDisplayTopologyText, WiDi.GetWiDiResult(-2147184620));
            // A code with no mapping gets the unknown-error text.
            Assert.Equal(MainResources.WiDiReturnCodeUnknownErrorText, WiDi.GetWiDiResult(2));

            Assert.Equal(MainResources.WiDiReasonCodeUserDisconnectedText, WiDi.GetWiDiReasonCodeMessage(ReasonCode.RC_USER_DISCONNECTED));
            Assert.Equal(MainResources.WiDiReasonCodeConnectionDroppedText, WiDi.GetWiDiReasonCodeMessage(ReasonCode.RC_CONNECTION_DROPPED));
            // A reason without its own text falls back to the unknown-reason text.
            Assert.Equal(MainResources.WiDiReasonCodeUnknownReasonText, WiDi.GetWiDiReasonCodeMessage(ReasonCode.RC_AUTH_FAILED));
        }
    }
}
