/*
 * Bindable string indexer that passes each key to Localization.Translate.
 */
using System.ComponentModel;

namespace DrawControl3dWrapper
{
    public class LocalizationProvider : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string key]
        {
            get => Localization.Translate(key);
        }

        public void NotifyCultureChanged()
        {
            // The name "Item[]" marks every indexer binding as stale, so all keys are read again
            // at once.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
