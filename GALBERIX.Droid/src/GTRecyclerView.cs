/*
 * Recycler view whose rows are made from the ItemTemplate layout and bound to the items of
 * DataSource: Bind(viewId, viewProperty, modelProperty) ties a view of the template to a property of
 * the item model (GTListViewHolder writes it on each bind). A DataSource that raises
 * CollectionChanged refreshes the rows on each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;

namespace GALBERIX.Droid
{
    public class GTRecyclerView : RecyclerView
    {
        readonly Dictionary<string, List<ViewBindingInfo>> _bindings = new Dictionary<string, List<ViewBindingInfo>>();
        IList _dataSource;

        #region Constructors
        public GTRecyclerView(Context context)
            : base(context)
        {
        }

        public GTRecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public GTRecyclerView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        protected GTRecyclerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        #endregion

        /// <summary>
        /// Layout resource each row is inflated from.
        /// </summary>
        public int ItemTemplate { get; set; }

        /// <summary>
        /// When set, a row plays the click sound when touched.
        /// </summary>
        public bool IsSoundEnabled { get; set; }

        public IList DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= OnDataSourceCollectionChanged;
                }

                _dataSource = value;

                if (_dataSource is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += OnDataSourceCollectionChanged;
                }

                Update();
            }
        }

        internal Dictionary<string, List<ViewBindingInfo>> Bindings => _bindings;

        public void Bind(int viewId, string viewPropertyName, string modelPropertyName, Func<object, object> converter = null)
        {
            if (!_bindings.TryGetValue(modelPropertyName, out var list))
            {
                list = new List<ViewBindingInfo>();
                _bindings[modelPropertyName] = list;
            }

            list.Add(new ViewBindingInfo(viewId, viewPropertyName, converter));
        }

        /// <summary>
        /// Shows the current items of DataSource.
        /// </summary>
        protected virtual void Update()
        {
            if (GetAdapter() is GTRecyclerViewAdapter adapter)
            {
                adapter.NotifyDataSetChanged();
            }
            else
            {
                SetAdapter(new GTRecyclerViewAdapter(this));
            }
        }

        private void OnDataSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }
    }
}
