/*
 * Application-scoped setting read through ApplicationSettingsBase. Default is one synchronized
 * shared instance, and the read-only web service URL comes from configuration, falling back to the
 * declared local default when none is set.
 */
namespace ws_api.Properties
{
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.SpecialSetting(System.Configuration.SpecialSetting.WebServiceUrl)]
        [System.Configuration.DefaultSettingValue("http://localhost/ws_mobel/w_mobel.asmx")]
        public string ws_api_web_servis_ws_mobel
        {
            get { return (string)this["ws_api_web_servis_ws_mobel"]; }
        }
    }
}
