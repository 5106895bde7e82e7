/*
 * Text entry that reports editor actions and focus gains to the app's IEntryWatcher. It can
 * optionally mark itself while empty by swapping its background. The highlightEmpty XML attribute
 * or the HighlightEmpty property turns that on. Every text change then rechecks the text length.
 * The _isHighlighted flag keeps the background from being reset when the state has not changed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Android EditText with Action events.
    /// </summary>
    public class TextField : EditText
    {
        /// <summary>
        /// Tracks which background was last applied. It starts false, so a non-empty field keeps
        /// its layout background until it has first been highlighted.
        /// </summary>
        private bool _isHighlighted;
        private bool _highlightEmpty;
        public bool HighlightEmpty
        {
            get => _highlightEmpty;
            set
            {
                // The new value applies at once, without waiting for the next text change.
                _highlightEmpty = value;
                UpdateHighlight();
            }
        }

        public TextField(Context context) : base(context)
        {
            Initialize(null);
        }

        public TextField(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Initialize(attrs);
        }

        public TextField(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            if (attrs != null)
            {
                // The typed array must be recycled after reading. Fields created in code, with
                // null attrs, start with highlighting off.
                var attrArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.TextField);
                HighlightEmpty = attrArray.GetBoolean(Resource.Styleable.TextField_highlightEmpty, false);
                attrArray.Recycle();
            }
            TextChanged += OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateHighlight();
        }

        private void UpdateHighlight()
        {
            if (!HighlightEmpty)
                return;
            // For example, deleting the last character highlights the field, and typing one
            // character restores the normal background.
            if (Text.Length == 0)
                Highlight();
            else
                Unhighlight();
        }

        private void Highlight()
        {
            if (_isHighlighted) return;
            _isHighlighted = true;
            SetBackgroundResource(Resource.Drawable.mydatintxtbkgr);
        }

        private void Unhighlight()
        {
            if (!_isHighlighted) return;
            _isHighlighted = false;
            SetBackgroundResource(Resource.Drawable.mydasintxbkgr);
        }

        public override void OnEditorAction([global::Android.Runtime.GeneratedEnum] ImeAction actionCode)
        {
            // The base handling runs first, and then the watcher is told the entry is done.
            base.OnEditorAction(actionCode);
            ComponentFactory.Resolve<IEntryWatcher>().EntryDone();
        }

        protected override void OnFocusChanged(bool gainFocus, [global::Android.Runtime.GeneratedEnum] FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
            // Only gaining focus is reported; losing focus is not.
            if (gainFocus)
                ComponentFactory.Resolve<IEntryWatcher>().EntryGotFocus(this);
        }
    }
}
