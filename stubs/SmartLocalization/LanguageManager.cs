// Stand-in for the SmartLocalization plug-in, written from the game's calls.
// Reads the game's language files, one `key=text` per line (UTF-8), from
// <output>/Languages/<code>.txt; starts in "en".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        // Localization.cs's language buttons index the supported list in this order.
        static readonly SmartCultureInfo[] Known =
        {
            new SmartCultureInfo("ar", "العربية"),
            new SmartCultureInfo("zh-CHS", "简体中文"),
            new SmartCultureInfo("de", "Deutsch"),
            new SmartCultureInfo("en", "English"),
            new SmartCultureInfo("es", "Español"),
            new SmartCultureInfo("fr", "Français"),
            new SmartCultureInfo("it", "Italiano"),
            new SmartCultureInfo("ja", "日本語"),
            new SmartCultureInfo("ko", "한국어"),
            new SmartCultureInfo("nl", "Nederlands"),
            new SmartCultureInfo("pt", "Português"),
            new SmartCultureInfo("ru", "Русский"),
        };

        static LanguageManager instance;
        public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }
        public static bool HasInstance { get { return instance != null; } }

        public event Action<LanguageManager> OnChangeLanguage;
        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        readonly string folder = Path.Combine(AppContext.BaseDirectory, "Languages");
        Dictionary<string, string> texts = new Dictionary<string, string>();

        LanguageManager()
        {
            CurrentlyLoadedCulture = Find("en");
            if (!Load(CurrentlyLoadedCulture))
                Console.WriteLine("SmartLocalization: no language file for en in " + folder);
        }

        string FileOf(SmartCultureInfo culture) { return Path.Combine(folder, culture.languageCode + ".txt"); }

        static SmartCultureInfo Find(string code)
        {
            foreach (SmartCultureInfo c in Known)
                if (string.Equals(c.languageCode, code, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        bool Load(SmartCultureInfo culture)
        {
            if (culture == null || !File.Exists(FileOf(culture))) return false;
            var loaded = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(FileOf(culture)))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0 || line.StartsWith("#")) continue;
                loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
            }
            texts = loaded;
            CurrentlyLoadedCulture = culture;
            return true;
        }

        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = Find(languageCode);
            if (!Load(culture))
            {
                Console.WriteLine("SmartLocalization: no language file for '" + languageCode + "'; keeping " + CurrentlyLoadedCulture.languageCode);
                return;
            }
            if (OnChangeLanguage != null) OnChangeLanguage(this);
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            ChangeLanguage(culture == null ? null : culture.languageCode);
        }

        public string GetTextValue(string key)
        {
            string text;
            if (key != null && texts.TryGetValue(key, out text)) return text;
            Console.WriteLine("SmartLocalization: no text for key '" + key + "' in " + CurrentlyLoadedCulture.languageCode);
            return null;
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            var list = new List<SmartCultureInfo>();
            foreach (SmartCultureInfo c in Known)
                if (File.Exists(FileOf(c))) list.Add(c);
            return list;
        }

        public int NumberOfSupportedLanguages { get { return GetSupportedLanguages().Count; } }

        public List<string> GetAllKeys() { return new List<string>(texts.Keys); }

        // The device's UI culture, if supported: matched by full name, then by two-letter code.
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            CultureInfo device = CultureInfo.CurrentUICulture;
            List<SmartCultureInfo> supported = GetSupportedLanguages();
            foreach (SmartCultureInfo c in supported)
                if (string.Equals(c.languageCode, device.Name, StringComparison.OrdinalIgnoreCase)) return c;
            foreach (SmartCultureInfo c in supported)
                if (string.Equals(c.languageCode, device.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }
    }
}
