/*
 * Shows chat messages in a list that fills from the bottom and scrolls to the newest message after
 * each data update. Initialize runs from every constructor. It sets the cell layout, pairs nine
 * cell properties with message properties and installs the layout manager. Update adds an insert
 * notice and a scroll to the last index on top of the base refresh.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class ChatListView : GTListView
    {
        public ChatListView(Context context) : base(context)
        {
            Initialize();
        }

        public ChatListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ChatListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            ItemTemplate = Resource.Layout.chatMessageCellView;
            
            Bind(Resource.Id.chatMessageCellView, "Logo", "Logo");
            Bind(Resource.Id.chatMessageCellView, "Name", "Name");
            Bind(Resource.Id.chatMessageCellView, "Text", "Message");
            Bind(Resource.Id.chatMessageCellView, "Time", "Date");
            Bind(Resource.Id.chatMessageCellView, "IsNewPlayerMessage", "IsNewUser");
            Bind(Resource.Id.chatMessageCellView, "IsAdmin", "IsAdmin");
            Bind(Resource.Id.chatMessageCellView, "IsMine", "IsMine");
            Bind(Resource.Id.chatMessageCellView, "Header", "Header");
            Bind(Resource.Id.chatMessageCellView, "TapCommand", "ShowComparePopupCommand");
            
            // StackFromEnd fills the list from the bottom, so a few messages sit at the lower edge
            // rather than the top.
            var layoutManager = new AndroidX.RecyclerView.Widget.LinearLayoutManager(Context)
            {
                StackFromEnd = true
            };

            SetLayoutManager(layoutManager);
        }

        protected override void Update()
        {
            base.Update();
            
            // The guard covers an empty source, where Count - 1 would be -1. With 12 messages,
            // position 11 is announced as inserted and scrolled into view.
            if (DataSource.Count > 0)
            {
                GetAdapter()?.NotifyItemInserted(DataSource.Count - 1);
                SmoothScrollToPosition(DataSource.Count - 1);
            }
        }
    }
}
