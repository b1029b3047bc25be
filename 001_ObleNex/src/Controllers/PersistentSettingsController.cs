/*
 * Stores consent and platform flags as key/value pairs in the appSettings section of the running
 * executable's configuration file, using one in-memory copy of that configuration that all
 * instances share. Typed properties sit on top of small string, bool, int and long helpers. Every
 * write saves the whole file and then refreshes ConfigurationManager's cached appSettings section.
 * Public members take one static lock around the helpers, and most of them catch and log
 * exceptions through Instrumentation. When a key is missing or its text cannot be parsed, they
 * fall back to a fixed default.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.Privacy;
using ObleNex.CrossCuttingConcerns;

namespace ObleNex.Controllers
{
    /// <summary>
    /// Persistent settings controller.
    /// </summary>
    internal class PersistentSettingsController : IPersistentSettingsController
    {
        /// <summary>
        /// Key names in the appSettings section. RemoveAllGDPRSettings deletes the GDPR keys below
        /// as a set, while the COPPA and CCPA keys each have their own removal method.
        /// </summary>
        protected const string k_platformDisabledMsaid = "PlatformDisabledMsaid";
        private const string k_disableAdId = "Lo_DisableAdId";
        protected const string k_coppaConsent = "CoppaConsent";
        protected const string k_ccpaConsent = "CcpaConsent";
        protected const string k_gdprConsent = "GdprConsent";
        protected const string k_gdprSource = "GdprSource";
        protected const string k_gdprTimeStamp = "GdprConsentTimestamp";
        protected const string k_watchForGdprTimeout = "WatchForGdprTimeout";
        protected const string k_gdprConsentMessageVersion = "GdprConsentMessageVersion";
        protected const string k_gdprLastConsentMessageVersionFromServer = "GdprLastConsentMessageVersionFromServer";
        /// <summary>
        /// Internal rather than protected, so other types in the assembly can name the same key
        /// that ConfigExtension reads and writes.
        /// </summary>
        internal const string k_configExtension = "configExtension";

        /// <summary>
        /// Static, so one lock guards the shared configuration across every instance. The helper
        /// methods below take no lock of their own and rely on the calling property or method
        /// holding this one.
        /// </summary>
        protected static object s_syncLock = new object();
        /// <summary>
        /// Opened once, when the type is first used. ConfigurationUserLevel.None selects the
        /// executable's own configuration file rather than a per-user file, and every read and
        /// write goes through this single object.
        /// </summary>
        private static System.Configuration.Configuration s_localSettings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        /// <summary>
        /// Updates the entry when the key exists and adds it otherwise, so a key keeps a single
        /// entry. Save then writes the file, and RefreshSection drops the cached appSettings
        /// section so that later reads through ConfigurationManager load the new value.
        /// </summary>
        protected void SetSettingStringValue(string propertyName, string value)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] != null)
            {
                s_localSettings.AppSettings.Settings[propertyName].Value = value;
            }
            else
            {
                s_localSettings.AppSettings.Settings.Add(propertyName, value);
            }
            s_localSettings.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Returns null for an absent key; the enum properties treat that the same as empty or
        /// whitespace text.
        /// </summary>
        protected string? GetSettingStringValue(string propertyName)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] == null)
            {
                return null;
            }
            return s_localSettings.AppSettings.Settings[propertyName].Value;
        }

        /// <summary>
        /// Stores bool.ToString(), that is "True" or "False", which GetSettingBoolValue parses back
        /// with bool.TryParse.
        /// </summary>
        protected void SetSettingBoolValue(string key, bool newValue)
        {
            if (s_localSettings.AppSettings.Settings[key] != null)
            {
                s_localSettings.AppSettings.Settings[key].Value = newValue.ToString();
            }
            else
            {
                s_localSettings.AppSettings.Settings.Add(key, newValue.ToString());
            }
            s_localSettings.Save();
            ConfigurationManager.RefreshSection("appSettings");
            }

        /// <summary>
        /// Returns defaultValue both when the key is absent and when its text is not a bool. For
        /// example, a stored "yes" fails TryParse and the default comes back, while "true" or
        /// "TRUE" parse because TryParse ignores case.
        /// </summary>
        public bool GetSettingBoolValue(string key, bool defaultValue)
        {
            bool result = defaultValue;
            if (s_localSettings.AppSettings.Settings[key] == null)
            {
                return defaultValue;
            }

            var val = s_localSettings.AppSettings.Settings[key].Value;
            bool success = bool.TryParse(val, out result);
            if (success)
            {
                return result;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns 0 for an absent key. Text that is not a whole number makes long.Parse throw, and
        /// the GdprConsentTimestamp getter catches that and also returns 0.
        /// </summary>
        protected long GetSettingLongValue(string propertyName)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] == null)
            {
                return 0;
            }
            return long.Parse(s_localSettings.AppSettings.Settings[propertyName].Value);
        }

        protected void SetSettingLongValue(string propertyName, long value)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] != null)
            {
                s_localSettings.AppSettings.Settings[propertyName].Value = value.ToString();
            }
            else
            {
                s_localSettings.AppSettings.Settings.Add(propertyName, value.ToString());
            }
            s_localSettings.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Follows the same rule as the long reader: 0 when the key is absent. int.Parse throws on
        /// non-numeric text or on a value outside the int range.
        /// </summary>
        protected int GetSettingIntValue(string propertyName)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] == null)
            {
                return 0;
            }
            return int.Parse(s_localSettings.AppSettings.Settings[propertyName].Value);
        }

        protected void SetSettingIntValue(string propertyName, int value)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] != null)
            {
                s_localSettings.AppSettings.Settings[propertyName].Value = value.ToString();
            }
            else
            {
                s_localSettings.AppSettings.Settings.Add(propertyName, value.ToString());
            }
            s_localSettings.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Lets a caller tell an absent key apart from one whose value reads as a default, as
        /// CoppaConsentStatus does to return null.
        /// </summary>
        protected bool HasSetting(string propertyName)
        {
            if (s_localSettings.AppSettings.Settings[propertyName] == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves and refreshes after each single removal, so a method that removes several keys
        /// writes the file once per key.
        /// </summary>
        protected void RemoveSetting(string keyName)
        {
            s_localSettings.AppSettings.Settings.Remove(keyName);
            s_localSettings.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Deletes the six GDPR keys one at a time under the lock, with one save per key. If a
        /// removal or save throws, the keys after it stay in place and the exception is only
        /// logged.
        /// </summary>
        public void RemoveAllGDPRSettings()
        {
            try
            {
                lock (s_syncLock)
                {
                    RemoveSetting(k_gdprConsent);
                    RemoveSetting(k_gdprSource);
                    RemoveSetting(k_gdprConsentMessageVersion);
                    RemoveSetting(k_gdprLastConsentMessageVersionFromServer);
                    RemoveSetting(k_gdprTimeStamp);
                    RemoveSetting(k_watchForGdprTimeout);
                }
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e, "RemoveAllGDPRSettings");
            }
        }

        public GdprConsentStatusInternal GdprConsentStatus
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // The stored text is the member name written by the setter; for example,
                        // ConsentUnknown is saved as "ConsentUnknown" and read back by Enum.Parse.
                        // Missing or blank text returns ConsentUnknown without parsing. Text that
                        // matches no member makes Enum.Parse throw, and the catch also turns that
                        // into ConsentUnknown.
                        var val = GetSettingStringValue(k_gdprConsent);
                        if (string.IsNullOrWhiteSpace(val))
                        {
                            return GdprConsentStatusInternal.ConsentUnknown;
                        }
                        else
                        {
                            var result = (GdprConsentStatusInternal)Enum.Parse(typeof(GdprConsentStatusInternal), val);
                            return result;
                        }
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "GdprConsentStatus");
                    return GdprConsentStatusInternal.ConsentUnknown;
                }
            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // value.ToString() stores the member name, which is the form the getter's
                        // Enum.Parse expects.
                        SetSettingStringValue(k_gdprConsent, value.ToString());
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "GdprConsentStatus");
                }
            }
        }

        public ZentezaConsentSource GdprConsentSource
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Missing or blank text reads as Publisher, and text that Enum.Parse
                        // rejects ends up as Publisher through the catch.
                        var val = GetSettingStringValue(k_gdprSource);
                        if (string.IsNullOrWhiteSpace(val))
                        {
                            return ZentezaConsentSource.Publisher;
                        }
                        else
                        {
                            var result = (ZentezaConsentSource)Enum.Parse(typeof(ZentezaConsentSource), val);
                            return result;
                        }
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "GdprConsentSource");
                    return ZentezaConsentSource.Publisher;
                }
            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingStringValue(k_gdprSource, value.ToString());
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "GdprConsentSource");
                }
            }
        }

        public string? GdprConsentMessageVersion
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Returns null both when the key is absent and when the read throws.
                        return GetSettingStringValue(k_gdprConsentMessageVersion);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_gdprConsentMessageVersion);
                    return null;
                }
            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingStringValue(k_gdprConsentMessageVersion, value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_gdprConsentMessageVersion);
                }
            }
        }

        public long GdprConsentTimestamp
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // An absent key gives 0, and so does unparseable text through the catch,
                        // so a missing timestamp and a stored 0 read the same.
                        return GetSettingLongValue(k_gdprTimeStamp);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_gdprTimeStamp);
                    return 0;
                }
            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingLongValue(k_gdprTimeStamp, value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_gdprTimeStamp);
                }
            }
        }

        public bool WatchForGDPRTimeout
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Absent or non-bool text reads as false.
                        return GetSettingBoolValue(k_watchForGdprTimeout, false);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "WatchForGDPRTimeout");
                    return false;
                }
            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingBoolValue(k_watchForGdprTimeout, value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "WatchForGDPRTimeout");
                }
            }
        }

        public string? GdprLastConsentMessageVersionFromServer
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        return GetSettingStringValue(k_gdprLastConsentMessageVersionFromServer);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_gdprLastConsentMessageVersionFromServer);
                    return null;
                }
            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingStringValue(k_gdprLastConsentMessageVersionFromServer, value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_gdprLastConsentMessageVersionFromServer);
                }
            }
        }

        /// <summary>
        /// Nothing is loaded asynchronously, so this is always ready at once.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        /// <summary>
        /// Gets or sets whether the platform disabled the ad id.
        /// </summary>
        /// <value><c>true</c> if the ad id is disabled; otherwise, <c>false</c>.</value>
        public bool PlatformDisabledAdId
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Backed by the k_disableAdId key. Absent or unparseable text gives false.
                        return GetSettingBoolValue(k_disableAdId, false);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "PlatformDisabledAdId");
                    return false;
                }

            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingBoolValue(k_disableAdId, value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "PlatformDisabledAdId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the coppa consent status.
        /// </summary>
        /// <value>The coppa consent status.</value>
        public bool? CoppaConsentStatus
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Tri-state: an absent key returns null, meaning no COPPA value has been
                        // recorded. Otherwise the stored text is parsed as a bool, with false for
                        // text that does not parse. An exception is logged and reads as false
                        // rather than null.
                        if (!HasSetting(k_coppaConsent))
                        {
                            return null;
                        }
                        var result = GetSettingBoolValue(k_coppaConsent, false);

                        return result;

                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "CoppaConsentStatus");
                    return false;
                }

            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Setting null deletes the key instead of storing text, and that is what
                        // lets the getter return null again.
                        if (value == null)
                        {
                            RemoveSetting(k_coppaConsent);
                            return;
                        }
                        SetSettingBoolValue(k_coppaConsent, value.Value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "CoppaConsentStatus");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the platform disabled msaid.
        /// </summary>
        /// <value><c>true</c> if platform disabled msaid; otherwise, <c>false</c>.</value>
        public bool PlatformDisabledMsaid
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // An absent key and unparseable text both read as false, which is the same
                        // result the bool helper gives on its own.
                        if (!HasSetting(k_platformDisabledMsaid))
                        {
                            return false;
                        }
                        var result = GetSettingBoolValue(k_platformDisabledMsaid, false);

                        return result;

                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_platformDisabledMsaid);
                    return false;
                }

            }
            set
            {
                try
                {
                    lock (s_syncLock)
                    {
                        SetSettingBoolValue(k_platformDisabledMsaid, value);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, k_platformDisabledMsaid);
                }
            }
        }

        /// <summary>
        /// Removes only the single COPPA key, after which CoppaConsentStatus reads as null.
        /// Exceptions from either the inner or the outer block are logged and not rethrown.
        /// </summary>
        public void RemoveAllCoppaSettings()
        {
            try
            {
                try
                {
                    lock (s_syncLock)
                    {
                        RemoveSetting(k_coppaConsent);
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "RemoveAllCoppaSettings");
                }
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e, "RemoveAllCoppaSettings");
            }
        }

        public CcpaConsentStatusInternal CcpaInternalConsentStatus
        {
            get
            {
                try
                {
                    lock (s_syncLock)
                    {
                        // Missing, blank or unparseable text reads as Unknown.
                        var val = GetSettingStringValue(k_ccpaConsent);
                        if (string.IsNullOrWhiteSpace(val))
                        {
                            return CcpaConsentStatusInternal.Unknown;
                        }
                        else
                        {
                            var result = (CcpaConsentStatusInternal)Enum.Parse(typeof(CcpaConsentStatusInternal), val);
                            return result;
                        }
                    }
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e, "CcpaInternalConsentStatus");
                    return CcpaConsentStatusInternal.Unknown;
                }
            }
            set
            {
                // This setter has no try/catch, so an exception from the save reaches the caller,
                // unlike in the GDPR setters.
                lock (s_syncLock)
                {
                    SetSettingStringValue(k_ccpaConsent, value.ToString());
                }
            }
        }

        public void RemoveAllCcpaSettings()
        {
            try
            {
                lock (s_syncLock)
                {
                    // After removal, CcpaInternalConsentStatus reads as Unknown.
                    RemoveSetting(k_ccpaConsent);
                }
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e, "RemoveAllCcpaSettings");
            }
        }

        /// <summary>
        /// Never returns null; an absent or whitespace-only value reads as an empty string. Like
        /// the other properties, it takes the lock around the shared configuration.
        /// </summary>
        public string ConfigExtension
        {
            // Neither accessor has a try/catch, so a configuration failure here reaches the
            // caller.
            get
            {
                lock (s_syncLock)
                {
                    string val = GetSettingStringValue(k_configExtension);
                    if (string.IsNullOrWhiteSpace(val))
                    {
                        val = string.Empty;
                    }
                    return val;
                }
            }
            set
            {
                string val = value;
                // Whitespace-only input such as "   " is saved as an empty string, so the getter
                // returns "" whether the key is absent, blank or was set that way. This
                // normalising touches no shared state, so it runs before the lock is taken.
                if (string.IsNullOrWhiteSpace(val))
                {
                    val = string.Empty;
                }
                lock (s_syncLock)
                {
                    SetSettingStringValue(k_configExtension, val);
                }
            }
        }
    }
}
