/*
 * The backend's addresses. None is written in the code: each comes from a setting, read first from
 * the environment variable of that name and else from the Preferences value of that name.
 *   GALBERIX_BACKEND_URL        the game's backend (REST under "api/", SignalR hubs)
 *   GALBERIX_STAGE_BACKEND_URL  the staging backend, used after SwitchServer (admin menu)
 *   GALBERIX_SERVICE_URL        the old ".svc" backend; the game's backend when unset
 *   GALBERIX_MORE_APPS_URL      the store page the Settings screen's "More apps" opens
 */
using System;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public static class URLHelper
    {
        public const string BackendUrlSetting = "GALBERIX_BACKEND_URL";
        public const string StageBackendUrlSetting = "GALBERIX_STAGE_BACKEND_URL";
        public const string ServiceUrlSetting = "GALBERIX_SERVICE_URL";
        public const string MoreAppsUrlSetting = "GALBERIX_MORE_APPS_URL";

        private const string UseStageKey = "GALBERIX_USE_STAGE";

        /// <summary>
        /// False after SwitchServer chose the staging backend; kept across restarts.
        /// </summary>
        public static bool UseProd => !Preferences.Get(UseStageKey, false);

        /// <summary>
        /// The game's backend, ending in "/".
        /// </summary>
        public static string NewBackendUrl => WithSlash(Required(UseProd ? BackendUrlSetting : StageBackendUrlSetting));

        /// <summary>
        /// The old backend, ending in "/"; its services are "Name.svc" below it.
        /// </summary>
        public static string BaseServiceUrl
        {
            get
            {
                string url = Read(ServiceUrlSetting);
                return string.IsNullOrEmpty(url) ? NewBackendUrl : WithSlash(url);
            }
        }

        public static string MoreAppsUrl => Read(MoreAppsUrlSetting) ?? string.Empty;

        /// <summary>
        /// Switches between the production and the staging backend; it takes effect when the game is
        /// started again, as the services take their address when they are made.
        /// </summary>
        public static void SwitchServer()
        {
            Preferences.Set(UseStageKey, UseProd);
        }

        private static string Read(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
                value = Preferences.Get(name, (string)null);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static string Required(string name)
        {
            return Read(name) ?? throw new InvalidOperationException($"No backend address: set {name} (environment variable or preference).");
        }

        private static string WithSlash(string url)
        {
            return url.EndsWith("/") ? url : url + "/";
        }
    }
}
