using System;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Names the popup view-model a view shows; ViewManager finds views by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ViewForAttribute : Attribute
    {
        public Type ViewModelType { get; }

        public ViewForAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }
    }
}
