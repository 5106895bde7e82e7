/*
 * Describes one binding: a view id, the property name to bind, and an optional converter for the
 * value that stays null when none is given.
 */
using System;

namespace GALBERIX.Droid
{
    public class ViewBindingInfo
    {
        public int Id { get; }
        public string PropertyName { get; }
        public Func<object, object> Converter { get; }

        public ViewBindingInfo(int id, string propertyName, Func<object, object> converter = null)
        {
            Id = id;
            PropertyName = propertyName;
            Converter = converter;
        }
    }
}
