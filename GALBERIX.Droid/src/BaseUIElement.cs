/*
 * Base Android view that connects a view model of type T to its child views through a
 * BindingEngine. Subclasses inflate a layout and then call the Bind overloads. Each overload
 * registers a view property with the engine and, for editable controls, subscribes to control
 * events that push new values back through UpdateViewModel. The engine's PropertyChanged events
 * reach the virtual OnPropertyChanged, so subclasses can react to single properties by name.
 * Commands are wired apart from the engine: CanExecuteChanged toggles the view's Enabled state,
 * and a click executes the command.
 */
using GALBERIX.Core;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Text;

namespace GALBERIX.Droid
{
	public partial class BaseUIElement<T> : FrameLayout where T : NotifyObject
	{
		/// <summary>
		/// Created in Initialize, which every constructor calls, so it exists before any Bind
		/// overload can run.
		/// </summary>
		BindingEngine _binding = null;

		protected T ViewModel { get; set; }

		public BaseUIElement(Context context) : base(context)
		{	
			Initialize ();
		}

		public BaseUIElement(Context context, IAttributeSet attrs) : base(context, attrs)
		{		
			Initialize ();
		}

		public BaseUIElement(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{		
			Initialize ();
		}

		void Initialize()
		{		
			_binding = new BindingEngine ();
			_binding.PropertyChanged += OnBindingEnginePropertyChanged;

			LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
		}

		/// <summary>
		/// The layout is inflated with this element as root and attachToRoot true, so the returned
		/// view is this element, not the inflated child. Existing children are kept, unlike
		/// SetContent(View).
		/// </summary>
		protected View SetContent(int id)
		{	
			return LayoutInflater.From (Context).Inflate (id, this, true);
		}

		protected void SetContent(View view)
		{
			RemoveAllViews ();
			AddView (view);
		}

		protected virtual void Bind()
		{

		}

		/// <summary>
		/// Forwards every engine notification by property name, so subclasses only need to override
		/// OnPropertyChanged.
		/// </summary>
		private void OnBindingEnginePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged (e.PropertyName);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			
		}

		protected void Start()
		{
			_binding?.Start ();
		}

		protected void Stop()
		{
			_binding?.Stop ();
		}

		/// <summary>
		/// Each call adds new handlers, so binding the same view and command twice executes the
		/// command twice per click.
		/// </summary>
		public void Bind(View view, ICommand command, object commandParameter = null)
		{
			command.CanExecuteChanged += (sender, e) => Command_CanExecuteChanged (view, command, commandParameter);
			view.Click += (sender, e) => Button_Click (view, command, commandParameter);
		}

		private void Command_CanExecuteChanged(View view, ICommand command, object commandParameter = null)
		{
			view.Enabled = (command != null) ? command.CanExecute (commandParameter) : true;
		}

		private void Button_Click(View view, ICommand command, object commandParameter = null)
		{
			// A GTButton's own non-null CommandParameter wins over the parameter given at bind
			// time, so a bound CommandParameter can change what each click passes.
			var commandArgs = (view as GTButton)?.CommandParameter ?? commandParameter;
			if (command != null && command.CanExecute (commandArgs))
			{
				command.Execute (commandArgs);
			}
		}

		public void Bind(EditText editText, string vmPropertyName) {	
			// Assign ViewModel property to EditText Text
			_binding.Add (editText, "Text", vmPropertyName);

			// Assign EditText for ViewModel property
			editText.TextChanged += (sender, e) => {
				// Every text change writes the whole current text back, not only the edited part.
				_binding.UpdateViewModel (vmPropertyName, editText.Text);
			};
		}

		public void Bind(GTSwitcher switcher, string vmPropertyName)
		{
			// Assign ViewModel property -> Switcher
			_binding.Add (switcher, "IsOn", vmPropertyName);

			switcher.IsOnChanged += (sender, e) => {
				_binding.UpdateViewModel (vmPropertyName, e.IsOn);
			};
		}

		public void Bind(ComboBox comboBox, string selectedIndexPropertyName)
		{
			// Assign ViewModel property -> ComboBox
			_binding.Add (comboBox, "SelectedIndex", selectedIndexPropertyName);

			comboBox.SelectedIndexChanged += (sender, e) => {
				_binding.UpdateViewModel (selectedIndexPropertyName, e.SelectedIndex);
			};

		}

		public void Bind(GTRangeSlider slider, string minValuePropertyName, string maxValuePropertyName)
		{
			// Assign ViewModel properties -> RangeSlider
			_binding.Add (slider, "SelectedMinValue", minValuePropertyName);
			_binding.Add (slider, "SelectedMaxValue", maxValuePropertyName);

			slider.SelectedMinValueChanged += (sender, e) => {
				_binding.UpdateViewModel (minValuePropertyName, e.Value);
			};

			slider.SelectedMaxValueChanged += (sender, e) => {
				_binding.UpdateViewModel (maxValuePropertyName, e.Value);
			};

		}

		public void Bind(GTSlider slider, string vmPropertyName)
		{
			_binding.Add (slider, "Value", vmPropertyName);

			slider.ValueChanged += (sender, e) => {
				_binding.UpdateViewModel (vmPropertyName, (decimal)e.Value);
			};
		}

		View FindView(int viewId, View parent=null)
		{
			// Searches this element unless a parent is given. A missing id throws instead of
			// returning null, so a wrong id fails at bind time.
			parent = parent ?? this;

			View view = parent.FindViewById (viewId);
			if (view == null) 				
				throw new NullReferenceException (String.Format ("View with id {0} not found", viewId));
			
			return view;
		}
			
		public void Bind(int viewId, ICommand command)
		{
			// Find control
			View view = FindView (viewId);
			Bind (view, command);
		}

		public void Bind(View parent, int viewId, ICommand command)
		{
			// Find control
			View view = FindView (viewId, parent);;
			Bind (view, command);
		}


		/// <summary>
		/// Picks the two-way overload by runtime type, with EditText checked first. A view of any
		/// other type is found but left unbound.
		/// </summary>
		public void Bind(int viewId, string vmPropertyName)
		{
			// Find control
			View view = FindView (viewId);

			if (view is EditText) {				
				Bind (view as EditText, vmPropertyName);
				return;
			}

			if (view is GTSwitcher) {				
				Bind (view as GTSwitcher, vmPropertyName);
				return;
			}

			if (view is ComboBox) {				

				Bind (view as ComboBox, vmPropertyName);
				return;
			}
		}

		public void Bind(int viewId, string viewPropertyName, string vmPropertyName, Func<object, object> converter = null)
		{
			Bind (this, viewId, viewPropertyName, vmPropertyName, converter);
		}

		public void Bind(View parent, int viewId, string viewPropertyName, string vmPropertyName, Func<object, object> converter = null)
		{
			// Find control
			View view = FindView (viewId, parent);;
			Bind (view, viewPropertyName, vmPropertyName, converter, false);
		}

		/// <summary>
		/// Registers the view-to-property binding with the engine and adds write-back in only two
		/// cases: a ComboBox bound on SelectedValue, and a GTSwitcher bound on IsOn without a
		/// converter. Every other combination updates only the view from the view model.
		/// </summary>
		public void Bind(View view, string viewPropertyName, string vmPropertyName, Func<object, object> converter = null, bool showLog = false)
		{
			// Assign ViewModel property -> View
			_binding.Add (view, viewPropertyName, vmPropertyName, converter, showLog);

			// Assign View -> ViewModel property
			if (view is ComboBox) {

				if (viewPropertyName == "SelectedValue") {
					var comboBox = view as ComboBox;

					comboBox.ItemSelected += (sender, e) => {
						// Writes null when no item is selected.
						_binding.UpdateViewModel (vmPropertyName, e.SelectedItem?.Value);
					};
				}
			}

			if (view is GTSwitcher) {

				var switcher = view as GTSwitcher;
				if (viewPropertyName == "IsOn" && converter == null) {
					
					switcher.IsOnChanged += (sender, e) => {
						_binding.UpdateViewModel (vmPropertyName, e.IsOn);
					};
				}
			}
		}
	}
}
