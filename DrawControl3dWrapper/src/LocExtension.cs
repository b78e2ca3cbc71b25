/*
 * XAML markup extension that turns a resource key into a one-way binding on the shared
 * localization provider's indexer, so bound text updates whenever the culture changes.
 */
using System;
using System.Windows.Markup;
using System.Windows.Data;

namespace DrawControl3dWrapper
{
    [MarkupExtensionReturnType(typeof(object))]
    public class LocExtension : MarkupExtension
    {
        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The path wraps the key in brackets to address the provider's string indexer; for
            // example, key Save gives path [Save].
            var binding = new Binding($"[{Key}]")
            {
                Source = Localization.Provider,
                Mode = BindingMode.OneWay
            };

            return binding.ProvideValue(serviceProvider);
        }
    }
}
