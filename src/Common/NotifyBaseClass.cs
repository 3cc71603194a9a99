using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// Base for view-bound objects: keeps property values by property name and raises
    /// PropertyChanged when a value changes.
    /// </summary>
    public abstract class NotifyBaseClass : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the value kept for the calling property, or default(T) when none was set.
        /// </summary>
        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            object value;
            return _values.TryGetValue(propertyName, out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Keeps the value for the calling property and raises PropertyChanged when it differs from
        /// the value kept before.
        /// </summary>
        protected void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(Get<T>(propertyName), value) && _values.ContainsKey(propertyName))
            {
                return;
            }
            _values[propertyName] = value;
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
