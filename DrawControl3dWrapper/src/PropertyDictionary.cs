/*
 * Loads key=value translation files for a culture into an in-memory dictionary and answers lookups
 * from it, falling back to the embedded resources through Localization.Translate when a key is
 * absent. LoadForCulture clears the dictionary, then reads every candidate file that exists, in
 * search order, so later files override earlier ones key by key. Candidate names pair each search
 * directory with the culture's two-letter code and full name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DrawControl3dWrapper
{
    /// <summary>
    /// Простой загрузчик внешнего словаря перевода по ключу.
    /// Формат файла:
    /// KeyName=Перевод
    /// </summary>
    public class PropertyDictionary
    {
        private Dictionary<string, string> _Dict = new Dictionary<string, string>();

        public void Clear()
        {
            _Dict.Clear();
        }

        public bool LoadForCurrentCulture(string basePath = null)
        {
            return LoadForCulture(CultureInfo.CurrentUICulture, basePath);
        }

        public bool LoadForCulture(CultureInfo culture, string basePath = null)
        {
            // The invariant culture has the two-letter name "iv" and an empty Name, so only
            // Dictionary.iv.txt is tried in each directory.
            if (culture == null)
                culture = CultureInfo.InvariantCulture;

            Clear();

            bool found = false;

            foreach (string filename in GetCultureFileNames(culture, basePath))
            {
                if (File.Exists(filename))
                {
                    Load(filename);
                    // The result is true if at least one file existed, even if it held no valid
                    // lines.
                    found = true;
                }
            }

            return found;
        }

        public void Load(string filename)
        {
            using (FileStream stream = File.OpenRead(filename))
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Blank lines, and lines whose first non-space character is #, are skipped.
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    if (line.TrimStart().StartsWith("#"))
                        continue;

                    // Splitting into at most two parts keeps any later = in the value; for
                    // example, a=b=c gives key a and value b=c, and a line without = is ignored.
                    string[] parts = line.Split(new[] { '=' }, 2);
                    if (parts.Length != 2)
                        continue;

                    string key = parts[0].Trim();
                    string value = parts[1].Trim();

                    // A repeated key keeps the last value read, within one file and across files.
                    if (!_Dict.ContainsKey(key))
                        _Dict.Add(key, value);
                    else
                        _Dict[key] = value;
                }
            }
        }

        public string Translate(string name)
        {
            if (name != null && _Dict.ContainsKey(name))
                return _Dict[name];

            return Localization.Translate(name);
        }

        private static IEnumerable<string> GetCultureFileNames(CultureInfo culture, string basePath)
        {
            foreach (string directory in GetSearchDirectories(basePath))
            {
                if (!string.IsNullOrWhiteSpace(culture.TwoLetterISOLanguageName))
                    yield return Path.Combine(directory, $"Dictionary.{culture.TwoLetterISOLanguageName}.txt");

                // For ru-RU in directory D this yields D/Dictionary.ru.txt, then
                // D/Dictionary.ru-RU.txt, then D/Dictionary.txt; for plain ru, the second is
                // skipped because Name equals the two-letter code.
                if (!string.IsNullOrWhiteSpace(culture.Name) &&
                    !string.Equals(culture.Name, culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))
                {
                    yield return Path.Combine(directory, $"Dictionary.{culture.Name}.txt");
                }

                if (string.Equals(culture.TwoLetterISOLanguageName, "ru", StringComparison.OrdinalIgnoreCase))
                    yield return Path.Combine(directory, "Dictionary.txt");
            }
        }

        private static IEnumerable<string> GetSearchDirectories(string basePath)
        {
            // An explicit base path is the only directory searched. Otherwise the application base
            // directory is searched, then the current directory if it differs.
            if (!string.IsNullOrWhiteSpace(basePath))
            {
                yield return basePath;
                yield break;
            }

            string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (!string.IsNullOrWhiteSpace(appDirectory))
                yield return appDirectory;

            if (!string.Equals(appDirectory, Environment.CurrentDirectory, StringComparison.OrdinalIgnoreCase))
                yield return Environment.CurrentDirectory;
        }
    }
}
