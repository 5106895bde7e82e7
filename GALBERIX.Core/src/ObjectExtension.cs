/*
 * Copies and compares the values of same-named public properties between two objects of possibly
 * different types, looking properties up by name through reflection and skipping names either side
 * cannot read or write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALBERIX.Core
{
    public static class ObjectExtension
    {
        public static void CopyPropertiesTo(this object src, object dst)
        {
            var srcProps = src.GetType().GetProperties();
            var dstPropsDct = GetProperties(dst);

            foreach (var srcProp in srcProps)
            {
                PropertyInfo destProp;

                // A source property is copied only if it is readable and the destination has a
                // writable property of the same name; the rest are skipped.
                if (srcProp.CanRead && dstPropsDct.TryGetValue(srcProp.Name, out destProp) && destProp.CanWrite)
                {
                    var dealObject = srcProp.GetValue(src, null);

                    destProp.SetValue(dst, dealObject, null);
                }
            }
        }

        /// <summary>
        /// ToDictionary throws if two public properties share a name, such as one hidden with new.
        /// </summary>
        private static Dictionary<string, PropertyInfo> GetProperties(object obj)
        {
            return obj.GetType().GetProperties().ToDictionary(x => x.Name);
        }

        public static bool PropertiesEqualWith(this object first, object second, IEnumerable<string> propertiesList)
        {
            var firstPropsDct = GetProperties(first);
            var secondPropsDct = GetProperties(second);

            foreach (var prop in propertiesList)
            {
                // A name missing from either object, or unreadable on either, is skipped and
                // counts as equal.
                if (firstPropsDct.ContainsKey(prop) && secondPropsDct.ContainsKey(prop))
                {
                    var firstProp = firstPropsDct[prop];
                    var secondProp = secondPropsDct[prop];

                    if (firstProp.CanRead && secondProp.CanRead)
                    {
                        var firstValue = firstProp.GetValue(first);
                        var secondValue = secondProp.GetValue(second);

                        // Both null counts as equal, while boxed int 1 against long 1 is unequal.
                        if (!object.Equals(firstValue, secondValue))
                        {
                            return false;
                        }
                    }
                }
            }

            // An empty list returns true.
            return true;
        }
    }
}
