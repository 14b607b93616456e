/*
 * Exposes the appSettings entries of the application configuration as typed static properties, and
 * every property reads ConfigurationManager again on each access, so nothing is cached. Plain
 * strings go through get and comma separated lists through getSet. The bool and int values go
 * through Convert, which gives false or 0 for a missing key and throws FormatException on text it
 * cannot parse. The assembly name and version come from the executing assembly, not from the
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace WebSlideProjector.Configuration
{
    /// <summary>
    /// The site's settings, read from the appSettings of Web.config.
    /// </summary>
    public static class AppSettings
    {
        public static string SlideShowFolder { get { return get("SlideShowFolder"); } }
        public static string SlideShowFileExtensions { get { return get("SlideShowFileExtensions"); } }
        /// <summary>
        /// Reads the same key as SlideShowFileExtensions, but as a set in which ".JPG" matches
        /// ".jpg".
        /// </summary>
        public static HashSet<string> SlideShowFileExtensionSet { get { return getSet("SlideShowFileExtensions"); } }
        public static HashSet<string> SlideShowFileTypes { get { return getSet("SlideShowFileTypes"); } }
        public static HashSet<string> SlideShowExemptFolders { get { return getSet("SlideShowExemptFolders"); } }
        public static string SlideShowMaxImageSizeKB { get { return get("SlideShowMaxImageSizeKB"); } }
        public static bool SlideCarouselLoginMode { get { return Convert.ToBoolean(get("SlideCarouselLoginMode")); } }
        public static int CookieExpireInMinutes { get { return Convert.ToInt32(get("CookieExpireInMinutes")); } }

        // Defaults of the slide show's session settings.
        public static string SlideShowIntervalSeconds { get { return get("SlideShowIntervalSeconds"); } }
        public static string SlideShowRefreshMinutes { get { return get("SlideShowRefreshMinutes"); } }
        public static string SlideShowTransistionSpeedMilliSeconds { get { return get("SlideShowTransistionSpeedMilliSeconds"); } }
        public static string SlideShowRandomMode { get { return get("SlideShowRandomMode"); } }
        public static string SlideShowControlsMode { get { return get("SlideShowControlsMode"); } }
        public static string SlideShowMouseCursorMode { get { return get("SlideShowMouseCursorMode"); } }

        public static string AssemblyName { get { return Assembly.GetExecutingAssembly().GetName().Name; } }
        public static string AssemblyVersion { get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); } }

        private static string get(string key)
        {
            // Gives null when the key is missing.
            return ConfigurationManager.AppSettings[key];
        }

        // A comma separated setting, e.g. ".jpg, .png", as a case-insensitive set.
        private static HashSet<string> getSet(string key)
        {
            // A missing key gives an empty set instead of throwing, and blank entries, such as the
            // middle one in "a,,b" or one after a trailing comma, are dropped. For " .jpg , .PNG"
            // the set holds ".jpg" and ".PNG", and Contains(".png") is true.
            var items = (get(key) ?? string.Empty).Split(',').Select(i => i.Trim()).Where(i => i.Length > 0);
            return new HashSet<string>(items, StringComparer.OrdinalIgnoreCase);
        }
    }
}
