/*
 * Lays out accomplishment prizes as rows of six items over a stack of shelf images, all sized from
 * the display width. Assigning Accomplishments runs Update, which clears both stacks, then adds a
 * horizontal row for each group of six items and one square shelf image for every three rows. It
 * then sizes the shelves stack to the rows actually used plus a thin bottom strip, so the shelves
 * match the items above them.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using System.Collections.Generic;
using Xamarin.Essentials;
using VGC = Android.Views.ViewGroup.LayoutParams;

namespace GALBERIX.Droid
{
    public class AccomplishmentsView : FrameLayout
    {
        const int _prizesOnShelf = 6;
        /// <summary>
        /// Rows per shelf image: each row is _width / 3 high, so three rows fill one square image.
        /// </summary>
        const int _shelvesCount = 3;

        LinearLayout _stackShelves;
        LinearLayout _stackItems;

        int _width;

        IList<AccomplishmentData> _accomplishments;
        public IList<AccomplishmentData> Accomplishments
        {
            get => _accomplishments;
            set
            {
                _accomplishments = value;
                Update();
            }
        }

        public AccomplishmentsView(Context context) : base(context)
        {
            Initialize();
        }

        public AccomplishmentsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public AccomplishmentsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            var inflater = LayoutInflater.From(Context);
            var view = inflater.Inflate(Resource.Layout.view_accomplishments_layout, this, true);

            _stackItems = view.FindViewById<LinearLayout>(Resource.Id.layout_stack_items);
            _stackShelves = view.FindViewById<LinearLayout>(Resource.Id.layout_stack_shelves);

            _width = (int)DeviceDisplay.MainDisplayInfo.Width;
        }

        LinearLayout AddRow()
        {
            var row = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal,
                LayoutParameters = new LinearLayout.LayoutParams(VGC.MatchParent, VGC.WrapContent)
            };
            _stackItems.AddView(row);
            return row;
        }

        /// <summary>
        /// Zero adds a regular shelf image as tall as the display is wide; any other value adds the
        /// bottom strip with that height.
        /// </summary>
        void AddShelf(int bottom = 0)
        {
            var shelfView = new ImageView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(VGC.MatchParent, bottom == 0 ? _width : bottom)
            };
            shelfView.SetImageResource(bottom == 0 ? Resource.Drawable.shelf : Resource.Drawable.shelf_bottom);
            shelfView.SetScaleType(ImageView.ScaleType.CenterCrop);
            _stackShelves.AddView(shelfView);
        }

        void Update()
        {
            var linePadding = (int)(_width * 0.07);
            int vPadding = (int)(_width * 0.05);
            int vPaddingWithShelf = (int)(_width * 0.01);
            // For a 1080 wide display the padding is 75, (1080 - 150) / 6 = 155 by integer
            // division, and times 0.9 that gives 139; the image is then 139 * 17 / 12 = 196 high,
            // and each row is 360.
            int prizeWidth = (int)((_width - linePadding * 2) / _prizesOnShelf * 0.9);
            int shelfHeight = _width / _shelvesCount;
            int imgHeight = prizeWidth * 17 / 12;
            int heightButtomShelf = (int)(_width * 0.03125);

            _stackItems.SetPadding(linePadding, 0, linePadding, 0);

            _stackShelves.RemoveAllViews();
            _stackItems.RemoveAllViews();

            // Both counters start at their maximum, so the first item opens a row and a shelf
            // image.
            var curShelf = _shelvesCount;
            var curPrizeInShelfIndex = _prizesOnShelf;

            LinearLayout rowView = null;

            foreach (var accomplishmentData in Accomplishments)
            {
                // Item 1 opens row 1 and shelf image 1, items 7 and 13 open rows 2 and 3 on that
                // image, and item 19 opens a fourth row together with a second image.
                if (curPrizeInShelfIndex == _prizesOnShelf)
                {
                    rowView = AddRow();
                    curPrizeInShelfIndex = 1;

                    if (curShelf == _shelvesCount)
                    {
                        AddShelf();
                        curShelf = 1;
                    }
                    else
                    {
                        curShelf++;
                    }
                }
                else
                {
                    curPrizeInShelfIndex++;
                }

                var itemView = LayoutInflater.From(Context).Inflate(Resource.Layout.accomplishments_item, rowView, false);

                // Zero width with weight 1 shares the row equally, so a last row with fewer than
                // six items spreads them wider.
                itemView.LayoutParameters = new LinearLayout.LayoutParams(0, shelfHeight, 1);

                itemView.SetPadding(0, vPadding, 0, vPaddingWithShelf);

                var prizeImageView = itemView.FindViewById<ImageView>(Resource.Id.prizeImageView);
                prizeImageView.LayoutParameters = new FrameLayout.LayoutParams(prizeWidth, imgHeight) { Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal };
                prizeImageView.SetImageResource(accomplishmentData.Image.GetAccomplishmentId(Context));

                var prizeNameView = itemView.FindViewById<TextView>(Resource.Id.prizeNameTextView);
                prizeNameView.Text = accomplishmentData.Name;

                rowView.AddView(itemView);
            }

            // Earlier shelf images count in full, and the last one counts only its used rows. With
            // 10 items on a 1080 display this gives 0 + 2 * 360 + 33 = 753. An empty list gives
            // -1080 + 1080 + 33 = 33, leaving just the bottom strip.
            var height = (_stackShelves.ChildCount - 1) * _width + curShelf * shelfHeight + heightButtomShelf;

            // The bottom strip image is added only when the last image is full, which includes the
            // empty case.
            if (curShelf == _shelvesCount)
            {
                AddShelf(heightButtomShelf);
            }

            // A lone row gets one extra row of height: with 4 items, 393 becomes 753.
            if (_stackShelves.ChildCount == 1 && curShelf == 1)
            {
                height += shelfHeight;
            }

            _stackShelves.LayoutParameters = new FrameLayout.LayoutParams(VGC.MatchParent, height);
        }
    }
}
