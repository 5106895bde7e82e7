/*
 * The binding context and the binding forms that name the view-model property with an expression
 * (() => ViewModel.Prop), with the view property names and converters they use.
 */
using System;
using System.Linq.Expressions;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public partial class BaseUIElement<T>
	{
		/// <summary>
		/// Names of view properties, passed as viewPropertyName to the Bind overloads so call sites
		/// share one spelling.
		/// </summary>
		protected const string TextPropertyName = "Text";
		protected const string VisibilityPropertyName = "Visibility";
		protected const string RowsPropertyName = "Rows";
		protected const string ValuePropertyName = "Value";
		protected const string EnabledPropertyName = "Enabled";
		protected const string StrengthPropertyName = "Strength";
		protected const string SelectedValuePropertyName = "SelectedValue";
		protected const string PlayerDataPropertyName = "PlayerData";
		protected const string TrikotPropertyName = "Trikot";
		protected const string ItemsPropertyName = "Items";
		protected const string HeadNamePropertyName = "HeadName";
		protected const string CountryCodePropertyName = "CountryCode";
		protected const string CommandPropertyName = "Command";

		/// <summary>
		/// Sets the view-model the bindings read and write, then lets the element bind to it.
		/// </summary>
		public void SetBindingContext(T viewModel)
		{
			// ViewModel and the binding context are both set before Bind() runs, so bindings made
			// there already have their view-model.
			ViewModel = viewModel;
			_binding.BindingContext = viewModel;

			Bind ();
		}

		public void Bind(View view, string viewPropertyName, Expression<Func<object>> vmProperty, Func<object, object> converter = null)
		{
			// The expression only supplies the view-model property name; the string overload does
			// the binding.
			Bind (view, viewPropertyName, GetPropertyName (vmProperty), converter);
		}

		public void Bind(int viewId, string viewPropertyName, Expression<Func<object>> vmProperty, Func<object, object> converter = null)
		{
			Bind (viewId, viewPropertyName, GetPropertyName (vmProperty), converter);
		}

		public void Bind(View parent, int viewId, string viewPropertyName, Expression<Func<object>> vmProperty, Func<object, object> converter = null)
		{
			Bind (parent, viewId, viewPropertyName, GetPropertyName (vmProperty), converter);
		}

		static string GetPropertyName(Expression<Func<object>> property)
		{
			var body = property.Body;
			// A property of value type, such as () => ViewModel.Count with an int Count, is boxed
			// to object, so the body is Convert(Count); the conversion is unwrapped to reach the
			// member.
			if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
			{
				body = unary.Operand;
			}

			if (body is MemberExpression member)
			{
				// Only the last member is returned: () => ViewModel.Team.Name yields "Name", which
				// is then looked up on the view-model itself.
				return member.Member.Name;
			}

			// A method call, constant or other non-member expression ends here, when Bind is
			// called rather than when the value changes.
			throw new ArgumentException ("The expression must name a property", nameof(property));
		}

		/// <summary>
		/// These wrap the object extension methods in a form that can be passed directly as the
		/// converter argument of Bind.
		/// </summary>
		protected static object ToVisibility(object x) => x.ToVisibility ();

		protected static object ToInverseVisibility(object x) => x.ToInverseVisibility ();

		protected static object HideIfNullOrEmpty(object x) => x.HideIfNullOrEmpty ();

		protected static object ShowIfNullOrEmpty(object x) => x.ShowIfNullOrEmpty ();

		protected static object HideIfListIsNullOrEmpty(object x) => x.HideIfListIsNullOrEmpty ();

		protected static object ShowIfListIsNullOrEmpty(object x) => x.ShowIfListIsNullOrEmpty ();
	}
}
