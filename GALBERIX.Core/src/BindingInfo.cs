/*
 * Pushes a value from a view-model into a named property of a view object through reflection,
 * optionally via a converter, and skips writes that would not change the property.
 */
using System;
using System.Reflection;

namespace GALBERIX.Core
{
    public class BindingInfo
    {
        private readonly string _propertyName;

        private readonly bool _showLog;
        public PropertyInfo Property { get; }

        public object View { get; }

        public Func<object, object> Converter { get; }
        
        public BindingInfo(object view,  string propertyName, Func<object, object> converter = null, bool showLog = false)
        {
            _propertyName = propertyName;
            _showLog = showLog;
            // Null when the view has no public property of that name; Update then does nothing.
            Property = view.GetType().GetProperty(propertyName);
            View = view;
            Converter = converter;
        }
        
        public void Update(object value)
        {
            if (Property == null)
            {
                return;
            }

            // A converter result of null falls back to the unconverted value.
            var newValue = Converter?.Invoke(value) ?? value;
            var oldValue = Property.GetValue(View);
            if (oldValue == null && newValue == null || oldValue != null && oldValue.Equals(newValue) && !(oldValue is System.Collections.IList))
            {
                return;
            }

            // Boxed value types of another type are converted first, e.g. an int 5 bound to a
            // double property is stored as 5.0.
            if (newValue != null && newValue.GetType().IsValueType && Property.PropertyType != newValue.GetType())
            {
                var targetType = Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
                Property.SetValue(View, newValue is IConvertible
                    ? targetType.IsEnum
                        ? Enum.ToObject(targetType, Convert.ChangeType(newValue, Enum.GetUnderlyingType(targetType)))
                        : Convert.ChangeType(newValue, targetType)
                    : newValue);
                return;
            }
            try
            {
                Property.SetValue(View, newValue);
            }
            catch
            {
            }
        }
    }
}
