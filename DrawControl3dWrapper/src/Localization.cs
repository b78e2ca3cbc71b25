/*
 * Holds the current culture and looks up strings for it in the embedded resources. Setting the
 * culture updates the thread cultures and the resource class, then raises the provider's change
 * notification so that bindings created by LocExtension re-read their text. Translate falls back
 * to the key itself when no resource matches.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;

namespace DrawControl3dWrapper
{
    /// <summary>
    /// Центральный провайдер локализации.
    /// Читает строки из embedded .resx.
    /// </summary>
    public static class Localization
    {
        private static readonly ResourceManager ResourceManager = Resource1.ResourceManager;

        private static CultureInfo _currentCulture = Thread.CurrentThread.CurrentUICulture;

        public static readonly LocalizationProvider Provider = new LocalizationProvider();

        public static CultureInfo CurrentCulture
        {
            get => _currentCulture;
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                _currentCulture = value;
                // Only the calling thread's cultures change; other threads keep their own.
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                Resource1.Culture = value;

                Provider.NotifyCultureChanged();
            }
        }

        public static void SetCulture(string cultureName)
        {
            // A null, empty or whitespace name selects the invariant culture, while an unknown
            // name makes GetCultureInfo throw before anything changes.
            CurrentCulture = string.IsNullOrWhiteSpace(cultureName)
                ? CultureInfo.InvariantCulture
                : CultureInfo.GetCultureInfo(cultureName);
        }

        public static string Translate(string key)
        {
            if (string.IsNullOrEmpty(key))
                return key;

            // A null or empty key is returned unchanged above; here a missing resource also yields
            // the key.
            return ResourceManager.GetString(key, CurrentCulture) ?? key;
        }
    }
}
