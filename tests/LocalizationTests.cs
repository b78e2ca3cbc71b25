/*
 * Tests Localization's culture switching and its fallback to the key, and PropertyDictionary's
 * loading from a folder of Dictionary files, read in the order language, culture, plain, where a
 * later file overrides a key set by an earlier one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using DrawControl3dWrapper;
using Xunit;

namespace Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void SetCultureSetsThreadCulturesAndNotifiesBindings()
        {
            var changed = new List<string>();
            // The handler is added before SetCulture so that its change notices are caught;
            // "Item[]" is the name that WPF bindings to an indexer listen for.
            Localization.Provider.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Localization.SetCulture("ru-RU");
            Assert.Equal("ru-RU", Thread.CurrentThread.CurrentCulture.Name);
            Assert.Equal("ru-RU", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Contains("Item[]", changed);

            // A blank name falls back to the invariant culture, and the check uses the very same
            // instance for both.
            Localization.SetCulture("  ");
            Assert.Same(CultureInfo.InvariantCulture, Localization.CurrentCulture);
            Assert.Same(CultureInfo.InvariantCulture, Thread.CurrentThread.CurrentUICulture);
        }

        [Fact]
        public void TranslateGivesTheKeyBackWhenResourcesLackIt()
        {
            Assert.Equal("NoSuchKey", Localization.Translate("NoSuchKey"));
        }
    }

    public class PropertyDictionaryTests
    {
        private static string MakeFolder(params (string name, string text)[] files)
        {
            // A random folder name keeps each test's files apart.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (var (name, text) in files)
                File.WriteAllText(Path.Combine(dir, name), text);
            return dir;
        }

        [Fact]
        public void LoadForCultureReadsLanguageThenCultureThenPlainFile()
        {
            // K1 is only in the language file, so it gives "ru". K2 is overridden by the culture
            // file, giving "ru-RU". K3 is set by all three files, and the plain file comes last,
            // so it wins, trimmed to "plain". A line without "=" adds nothing, "A=b=c" splits at
            // the first "=", and the line starting with "#" is skipped, so that key comes back
            // unchanged.
            var dir = MakeFolder(
                ("Dictionary.ru.txt", "  # Skipped=x\n\nK1=ru\nK2=ru\nK3=ru\nno separator\nA=b=c\n"),
                ("Dictionary.ru-RU.txt", "K2=ru-RU\nK3=ru-RU\n"),
                ("Dictionary.txt", "K3 = plain \n"));
            var dict = new PropertyDictionary();

            Assert.True(dict.LoadForCulture(new CultureInfo("ru-RU"), dir));
            Assert.Equal("ru", dict.Translate("K1"));
            Assert.Equal("ru-RU", dict.Translate("K2"));
            Assert.Equal("plain", dict.Translate("K3"));
            Assert.Equal("b=c", dict.Translate("A"));
            Assert.Equal("# Skipped", dict.Translate("# Skipped"));
        }

        [Fact]
        public void LoadWithoutFilesLeavesNothingAndFallsBackToLocalization()
        {
            var dict = new PropertyDictionary();
            dict.LoadForCulture(new CultureInfo("ru"), MakeFolder(("Dictionary.ru.txt", "K1=ru\n")));

            // Loading from an empty folder returns false and drops the K1 read before, so
            // Translate gives the key back.
            Assert.False(dict.LoadForCulture(new CultureInfo("ru"), MakeFolder()));
            Assert.Equal("K1", dict.Translate("K1"));
        }
    }
}
