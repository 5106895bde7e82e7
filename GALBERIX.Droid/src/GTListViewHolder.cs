/*
 * Row holder for recycler lists that binds a model to the views of an inflated item template by
 * reflection. The constructor indexes every view in the template by id; Update then walks the
 * bindings, grouped by model property name, reads each source value, runs any converter and writes
 * the result to the target view. Command and CommandParameter bindings are kept per view and used
 * by OnClick, which runs the command and reports the view's Tag to the tutorial manager.
 */
using System;
using System.Windows.Input;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using GALBERIX.Core;
using AndroidX.RecyclerView.Widget;

namespace GALBERIX.Droid
{
    public class GTListViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// A binding under this key receives the whole model instead of one of its properties.
        /// </summary>
        private const string ModelBindingName = "this";
        readonly Dictionary<int, View> _views;
        readonly Dictionary<object, ICommand> _commands;
        readonly Dictionary<object, object> _commandParameters;

        public GTListViewHolder(View itemView) : base(itemView)
        {
            _views = new Dictionary<int, View>();
            _commands = new Dictionary<object, ICommand>();
            _commandParameters = new Dictionary<object, object>();
            AddSubViews(itemView);
        }

        private void AddSubViews(View view)
        {
            if (view != null)
            {
                // A later view with the same id replaces an earlier one; views without an id all
                // share the no-id key, so only the last of them is kept.
                _views[view.Id] = view;
            }

            if (view is ViewGroup viewGroup)
            {
                for (var i = 0; i < viewGroup.ChildCount; i++)
                {
                    AddSubViews(viewGroup.GetChildAt(i));
                }
            }
        }

        public void Update(Dictionary<string, List<ViewBindingInfo>> bindings, object model)
        {
            // Commands are cleared on each rebind so a recycled row does not keep a command from
            // its previous model; parameters are overwritten per view as they are bound.
            _commands.Clear();
            var properties = model.GetType().GetPropertyDictionary();
            foreach (var modelName in bindings.Keys)
            {
                foreach (var binding in bindings[modelName])
                {
                    // Property and view lookups use the dictionary indexer, so a binding naming a
                    // missing model property or view id throws.
                    var source = modelName == ModelBindingName ? model : properties[modelName].GetValue(model);

                    var view = _views[binding.Id];

                    if (binding.Converter != null)
                    {
                        source = binding.Converter(source);
                    }

                    if (binding.PropertyName == PropertyName.Command)
                    {
                        _commands[view] = source as ICommand;
                        // Detaching before attaching keeps one click handler per view across
                        // repeated Update calls.
                        view.Click -= OnClick;
                        view.Click += OnClick;
                    }
                    else if (binding.PropertyName == PropertyName.CommandParameter)
                    {
                        _commandParameters[view] = source;
                    }
                    else
                    {
                        if (view is TextView tv)
                        {
                            if (binding.PropertyName == "TextColor")
                            {
                                tv.SetTextColor((Android.Graphics.Color)source);
                                continue;
                            }

                            if (binding.PropertyName == "TextStyle")
                            {
                                // TextStyle expects a style resource id as an int.
                                tv.SetTextAppearance((int)source);
                                continue;
                            }
                        }

                        if (binding.PropertyName == nameof(GTImageView.ImageResource))
                        {

                            // A null source hides an image view; on a plain view it leaves the
                            // current background.
                            if (source != null)
                            {
                                if (view is ImageView iv)
                                {
                                    iv.SetImageResource((int)source);
                                    iv.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    // Views other than ImageView show the resource as their
                                    // background.
                                    view.SetBackgroundResource((int)source);
                                }
                            }
                            else
                            {
                                if (view is ImageView iv)
                                {
                                    iv.Visibility = ViewStates.Gone;
                                }
                            }
                        }
                        else
                        {
                            var viewType = view.GetType();
                            var viewProperties = viewType.GetPropertyDictionary();
                            // Any other property is set by reflection on the view, so the value
                            // must already have that property's type, for example a string for
                            // Text.
                            viewProperties[binding.PropertyName].SetValue(view, source);
                        }
                    }
                }
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (_commands.ContainsKey(sender))
            {
                var command = _commands[sender];
                if (command != null)
                {
                    // A view with a command but no bound parameter receives null.
                    _commandParameters.TryGetValue(sender, out object parameter);

                    if (command.CanExecute(parameter))
                    {
                        command.Execute(parameter);
                        // The tutorial is notified only after the command has actually executed.
                        if (sender is View v)
                        {
                            var controlName = v.Tag?.ToString();
                            if (!string.IsNullOrEmpty(controlName))
                            {
                                TutorialManager.Instance.ControlActivated(controlName);
                            }
                        }
                    }
                }
            }
        }
    }
}
