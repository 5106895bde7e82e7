/*
 * Base for bindable objects. Set and TrySet store a value only when it differs and then raise
 * PropertyChanged on the main thread. ApplyBinding re-raises notifications for all public
 * properties not marked with NotApplyAttribute, and GetPropertyValue reads a property by name
 * through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName]string propertyName = "")
        {
            // The default comparer compares references for reference types, so assigning the same
            // list instance raises nothing; LiveViewModel copies MatchEvents for this reason.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected bool TrySet<T>(ref T field, T value, [CallerMemberName]string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);

            return true;
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Handlers run later on the main thread, after the setter has returned.
            MainThread.BeginInvokeOnMainThread(() => { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); });
        }

        public virtual void ApplyBinding()
        {
            foreach (var item in GetType().GetProperties().Where(x=> !Attribute.IsDefined(x, typeof(NotApplyAttribute))))
            {
                OnPropertyChanged(item.Name);
            }
        }

        public object GetPropertyValue(string propertyName)
        {
            // For an unknown name GetProperty returns null, so this call throws.
            return GetType().GetProperty(propertyName).GetValue(this);
        }
    }


    /// <summary>
    /// Marker that excludes a property from ApplyBinding.
    /// </summary>
    public class NotApplyAttribute : Attribute
    {
    }
}
