/*
 * Dims the screen around one rectangle and points an arrow at it. The constructor adds four
 * panels, the hole view and the arrow, in that order, so the arrow is drawn on top.
 * SetHolePosition stores the rectangle and requests a layout pass, and OnLayout places every child
 * around it. Show sets the panels and hole to ShadowAlpha; ShowNextArea makes them fully
 * transparent.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
    public class TutorialShadowLayout : FrameLayout
    {
        public const float ShadowAlpha = 0.6f;
        
        private readonly TutorialShadowHole _hole;
        private readonly TutorialShadow _left;
        private readonly TutorialShadow _right;
        private readonly TutorialShadow _top;
        private readonly TutorialShadow _bottom;
        private readonly TutorialArrow _arrow;
        /// <summary>
        /// Must be set by SetHolePosition before the first layout pass, because OnLayout reads it
        /// without a null check.
        /// </summary>
        private Rect _holeRect;
        
        public TutorialShadowLayout(Context context) : base(context)
        {
            _left = AddShadowView();
            _right = AddShadowView();
            _top = AddShadowView();
            _bottom = AddShadowView();
            _hole = new TutorialShadowHole(context);
            AddView(_hole);
            _arrow = new TutorialArrow(context);
            AddView(_arrow);
        }
        
        private TutorialShadow AddShadowView()
        {
            var view = new TutorialShadow(Context);
            AddView(view);
            
            return view;
        }

        public void SetHolePosition(Rect rect)
        {
            _holeRect = rect;
            // ForceLayout together with RequestLayout makes OnLayout run again even though the
            // overlay's own size is unchanged.
            ForceLayout();
            RequestLayout();
        }

        public void Show()
        {
            SetAlpha(false);
            Visibility = ViewStates.Visible;
            _arrow.StartAnimation();
        }

        private void SetAlpha(bool transparent)
        {
            var alpha = transparent ? 0f : ShadowAlpha;
            
            _left.Alpha = alpha;
            _right.Alpha = alpha;
            _top.Alpha = alpha;
            _bottom.Alpha = alpha;
            _hole.Alpha = alpha;            
        }

        public void ShowNextArea(Rect rect)
        {
            SetAlpha(true);
           
            // For example, a hole with centre x 200 and top 400, and an area with right 500 and
            // bottom 900, give dx 300 and dy 500.
            var dy = rect.Bottom - _holeRect.Top;

            _arrow.StartMoveAnimation(rect.Right - _holeRect.CenterX(), dy);
        }

        public void Hide(bool hideArrow, System.Action callback)
        {
            _arrow.StopAnimation();
            Visibility = ViewStates.Gone;
			
            if (callback != null)
                callback();
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            _hole.Layout(_holeRect.Left, _holeRect.Top, _holeRect.Right, _holeRect.Bottom);
            // The left and right panels span the full height; the top and bottom panels span only
            // the hole's width, so the four never overlap.
            _left.Layout(left, top, _holeRect.Left, bottom);
            _right.Layout(_holeRect.Right, top, right, bottom);
            _top.Layout(_holeRect.Left, top, _holeRect.Right, _holeRect.Top);
            _bottom.Layout(_holeRect.Left, _holeRect.Bottom, _holeRect.Right, bottom);
            
            var stepViewSize = (bottom - top) / 6;

            // Example in a 1000 px tall layout at top 0: a hole from y 200 to 400 and x 100 to 300
            // has centre 300, which is below 500, so holeIsUp is true. stepViewSize is 166 and x =
            // (300 + 100 - 166) / 2 = 117. The arrow sits at y 400, just below the hole, and is
            // mirrored vertically.
            var holeIsUp = (_holeRect.Top + _holeRect.Bottom) * 0.5 < (bottom - top) * 0.5;

            var x = (int) ((_holeRect.Right + _holeRect.Left - stepViewSize) * 0.5);
            var y = holeIsUp ? _holeRect.Bottom : _holeRect.Top - stepViewSize;
            
            _arrow.Layout(x, y, x + stepViewSize, y + stepViewSize);
            _arrow.ScaleY = holeIsUp ? -1 : 1;
        }
    }
}
