/*
 * Row source for a GTRecyclerView that reads the view's DataSource, ItemTemplate, sound setting
 * and Bindings on every call and holds no state of its own. A change to the data is therefore
 * picked up the next time the RecyclerView asks for counts or binds.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Adapter of a GTRecyclerView: one row per item of its DataSource, inflated from its
    /// ItemTemplate and bound through its bindings.
    /// </summary>
    public class GTRecyclerViewAdapter : RecyclerView.Adapter
    {
        readonly GTRecyclerView _recyclerView;

        public GTRecyclerViewAdapter(GTRecyclerView recyclerView)
        {
            _recyclerView = recyclerView;
        }

        /// <summary>
        /// A null DataSource counts as zero rows, so no row is created or bound.
        /// </summary>
        public override int ItemCount => _recyclerView.DataSource?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself; the parent
            // is passed only so layout params resolve.
            var itemView = LayoutInflater.From(parent.Context).Inflate(_recyclerView.ItemTemplate, parent, false);
            if (_recyclerView.IsSoundEnabled)
            {
                itemView.SetSoundEffect();
            }

            return new GTListViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as GTListViewHolder)?.Update(_recyclerView.Bindings, _recyclerView.DataSource[position]);
        }
    }
}
