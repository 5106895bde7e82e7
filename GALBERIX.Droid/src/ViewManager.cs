using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Maps a popup view-model type to the view marked [ViewFor] with it.
    /// </summary>
    public class ViewManager
    {
        readonly Dictionary<Type, Type> _views;

        public ViewManager() : this(typeof(ViewManager).Assembly)
        {
        }

        public ViewManager(params Assembly[] assemblies)
        {
            _views = new Dictionary<Type, Type>();
            foreach (var type in assemblies.SelectMany(x => x.GetTypes()))
            {
                var attribute = type.GetCustomAttribute<ViewForAttribute>();
                if (attribute != null)
                {
                    _views[attribute.ViewModelType] = type;
                }
            }
        }

        /// <summary>
        /// The view for the view-model type; null when none.
        /// </summary>
        public Type GetViewType(Type viewModelType)
        {
            return _views.TryGetValue(viewModelType, out var viewType) ? viewType : null;
        }
    }
}
