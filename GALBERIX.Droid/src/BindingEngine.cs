/*
 * Binds view properties to the properties of a view-model (the binding context). A view-model
 * property change (INotifyPropertyChanged) is written to every view property bound to it through
 * Core's BindingInfo and is then passed on through PropertyChanged; UpdateViewModel writes a value
 * from a view back to the view-model property by reflection. Stop pauses both, Start resumes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Keeps one binding context at a time; views are registered by view-model property name and
    /// updated when that property raises PropertyChanged.
    /// </summary>
    public class BindingEngine
    {
        /// <summary>
        /// Keyed by view-model property name; one property can drive any number of view properties.
        /// </summary>
        readonly Dictionary<string, List<BindingInfo>> _bindings = new Dictionary<string, List<BindingInfo>>();
        /// <summary>
        /// Bindings added with showLog, checked on every update to decide whether to log it.
        /// </summary>
        readonly HashSet<BindingInfo> _loggedBindings = new HashSet<BindingInfo>();
        object _bindingContext;
        bool _isStopped;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The view-model the views are bound to.
        /// </summary>
        public object BindingContext
        {
            get => _bindingContext;
            set
            {
                // Unsubscribing the old view-model stops it from writing to the views. Setting a
                // context does not push its current values to the views.
                if (_bindingContext is INotifyPropertyChanged oldContext)
                {
                    oldContext.PropertyChanged -= OnBindingContextPropertyChanged;
                }

                _bindingContext = value;

                if (_bindingContext is INotifyPropertyChanged newContext)
                {
                    newContext.PropertyChanged += OnBindingContextPropertyChanged;
                }
            }
        }

        public void Add(object view, string viewPropertyName, string vmPropertyName, Func<object, object> converter = null, bool showLog = false)
        {
            var bindingInfo = new BindingInfo(view, viewPropertyName, converter, showLog);
            if (!_bindings.TryGetValue(vmPropertyName, out var list))
            {
                list = new List<BindingInfo>();
                _bindings[vmPropertyName] = list;
            }

            // Duplicates are not checked, so binding the same view property twice writes it twice.
            list.Add(bindingInfo);

            if (showLog)
            {
                _loggedBindings.Add(bindingInfo);
                Log.Info($"Binding {view.GetType().Name}.{viewPropertyName} <- {vmPropertyName}");
            }
        }

        public void UpdateViewModel(string vmPropertyName, object value)
        {
            // While stopped or without a context the value is dropped, not queued for later.
            if (_isStopped || _bindingContext == null)
            {
                return;
            }

            // A missing or read-only property is ignored without an error.
            var property = _bindingContext.GetType().GetProperty(vmPropertyName);
            if (property == null || !property.CanWrite)
            {
                return;
            }

            // Example: a view hands an int 2 for a property of type MyEnum? gives MyEnum, so
            // Enum.ToObject is used; a string "5" for an int property goes through
            // Convert.ChangeType, which throws for "abc".
            var propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value != null && !propertyType.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(propertyType))
            {
                value = propertyType.IsEnum ? Enum.ToObject(propertyType, value) : Convert.ChangeType(value, propertyType);
            }

            property.SetValue(_bindingContext, value);
        }

        public void Start()
        {
            // Changes raised while stopped are not replayed on Start.
            _isStopped = false;
        }

        public void Stop()
        {
            _isStopped = true;
        }

        void OnBindingContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_isStopped)
            {
                return;
            }

            // A null PropertyName matches no binding, so no view is updated, though the event is
            // still passed on.
            if (e.PropertyName != null && _bindings.TryGetValue(e.PropertyName, out var list))
            {
                // The value is read once and shared by all bindings of that property.
                var value = sender.GetType().GetProperty(e.PropertyName)?.GetValue(sender);
                // Iterates over a copy, so an Add made during an update does not break the loop.
                foreach (var bindingInfo in list.ToArray())
                {
                    if (_loggedBindings.Contains(bindingInfo))
                    {
                        Log.Info($"Binding {bindingInfo.View.GetType().Name}.{bindingInfo.Property?.Name} <- {e.PropertyName} = {value}");
                    }

                    bindingInfo.Update(value);
                }
            }

            // Passed on even when no view is bound to the property, but not while stopped.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
