/*
 * Shared base for every backend service class. It builds the Refit client for T from ServiceUrl
 * plus ServiceName and resolves the popup, device and crypter services. It also provides helpers
 * to wait for network, stamp requests with device data and sign them. Subclasses call
 * CheckNetworkState, PrepareRequest and then Sign before each API call.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using GALBERIX.Core.Services;
using Xamarin.Essentials;
using Refit;

namespace GALBERIX.Core
{
    public abstract class BaseBackendService<T> where T : class
    {
        /// <summary>
        /// Passed as the third argument of every endpoint call made by AuthService and
        /// BackendService.
        /// </summary>
        protected const string OfferBonusCases = "youthlist,htmligm,friendlist,indtrainings";

        protected T _api;
        protected IPopupService _popupService;
        protected IDeviceService _deviceService;
        protected ICrypterService _crypterService;


        protected abstract string ServiceUrl { get; }
        protected abstract string ServiceName { get; }

        protected BaseBackendService()
        {
            _popupService = ComponentFactory.Resolve<IPopupService>();
            _deviceService = ComponentFactory.Resolve<IDeviceService>();
            _crypterService = ComponentFactory.Resolve<ICrypterService>();
            // ServiceUrl and ServiceName are read inside the base constructor, before the derived
            // constructor body runs. Overrides must therefore not depend on fields that the
            // subclass sets in its constructor.
            _api = RestService.For<T>(ServiceUrl + ServiceName, new RefitSettings(new NewtonsoftJsonContentSerializer()));
            // The platform is decided once per instance. Every platform other than Android is
            // reported as iOS.
            _platformCode = (int)(DeviceInfo.Platform == DevicePlatform.Android 
                ? RequestPlatform.Android 
                : RequestPlatform.iOS);
        }

        protected async Task CheckNetworkState()
        {
            // There is no limit here: the message is shown again on each pass until network access
            // is Internet.
            while (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await _popupService.ShowErrorMessageAsync("NoInternetConnection".Translate(), Character.Anna);
            }
        }

        protected void PrepareRequest(IRequestObject request)
        {
            request.Locale = _deviceService.GetLocale();
            request.Platform = _platformCode;
            // The offset is the TimeSpan text, for example "02:00:00" for UTC+2 or "-05:00:00" for
            // UTC-5.
            request.UtcOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).ToString();
            request.Culture = CultureInfo.CurrentUICulture.Name;
        }

        protected void Sign(IRequestObject request)
        {
            _crypterService.Sign(request);
        }

        private readonly int _platformCode;
    }
}
