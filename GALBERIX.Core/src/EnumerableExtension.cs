using System;
using System.Collections.Generic;
using System.Linq;

namespace GALBERIX.Core
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// One combo box entry per item: the text from the selector, the item as its value.
        /// </summary>
        public static List<ComboBoxItem> ToComboBoxItems<T>(this IEnumerable<T> items, Func<T, string> textSelector)
        {
            return items.Select(x => new ComboBoxItem { Text = textSelector(x), Value = x }).ToList();
        }
    }
}
