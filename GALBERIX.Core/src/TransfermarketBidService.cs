/*
 * Keeps a SignalR connection to the backend's auction hub and raises BidUpdated for every "Bidded"
 * message it receives. Connect starts the hub only from the disconnected state and reports any
 * failure to analytics instead of throwing. When the hub closes with an error, OnHubClosed waits a
 * random 100–299 ms and calls Connect again; a clean close leaves it disconnected.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace GALBERIX.Core
{
    public class TransfermarketBidService : ITransfermarketBidService
    {
        private readonly Random _rnd;
        private readonly HubConnection _hub;
        private bool _isConnected;

        public event EventHandler<TransfermarketBidEventArgs> BidUpdated;

        public TransfermarketBidService()
        {
            _rnd = new Random();
            _hub = new HubConnectionBuilder()
                .WithUrl(URLHelper.NewBackendUrl + "/auc")
                .Build();
            _hub.Closed += OnHubClosed;
            _hub.On<Json.JsonRealtimeBid>("Bidded", BidReceivedHub);
        }

        private void BidReceivedHub(Json.JsonRealtimeBid bidInfo)
        {
            BidReceived(bidInfo);
        }

        private void BidReceived(Json.JsonRealtimeBid bidInfo)
        {
            // Copying the handler to a local first means a subscriber that detaches between the
            // null check and the call cannot cause a null invocation.
            var handler = BidUpdated;
            if (handler == null)
            {
                return;
            }

            handler(this, new TransfermarketBidEventArgs(bidInfo));
        }

        private async Task OnHubClosed(Exception ex)
        {
            // The flag is cleared even on a clean close, so a later explicit Connect can start the
            // hub again.
            _isConnected = false;
            if (ex == null)
            {
                return;
            }
            // Next(200) yields 0–199, so the wait ranges from 100 to 299 ms before the reconnect
            // attempt.
            await Task.Delay(100 + _rnd.Next(200));
            await Connect();
        }

        public async Task Connect()
        {
            if (_isConnected)
            {
                return;
            }
            // StartAsync is only valid from the Disconnected state, so this returns early while
            // the hub is connecting, reconnecting or already connected.
            if (_hub.State != HubConnectionState.Disconnected)
            {
                return;
            }
            try
            {
                await _hub.StartAsync();
                _isConnected = true;
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
            }
        }
    }
}
