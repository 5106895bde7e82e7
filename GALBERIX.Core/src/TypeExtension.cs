/*
 * Caches each type's public properties in a dictionary keyed by property name. It builds the
 * dictionary on the first request for a type and returns that same dictionary afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALBERIX.Core
{
    public static class TypeExtension
    {
        private static readonly Dictionary<Type, Dictionary<string, PropertyInfo>> _properties =
            new Dictionary<Type, Dictionary<string, PropertyInfo>>();

        public static Dictionary<string, PropertyInfo> GetPropertyDictionary(
            this Type type)
        {
            if (!_properties.ContainsKey(type))
            {
                // ToDictionary throws on duplicate names, such as a property hidden with new in a
                // derived type.
                _properties[type] = type.GetProperties().ToDictionary(x => x.Name);
            }
            return _properties[type];
        }
    }
}
