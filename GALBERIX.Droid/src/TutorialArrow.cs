/*
 * Draws the tutorial arrow and runs its two motions: a vertical bob around its place and a
 * repeating move toward another area. StartMoveAnimation calls StopAnimation first, so each move
 * begins from zero offset and rotation.
 */
using Android.Animation;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
    public class TutorialArrow : ImageView
    {
        private readonly TranslateAnimation _animation;
        private AnimatorSet _moveAnimationSet;

        public TutorialArrow(Context context) : base(context)
        {
            SetImageResource(Resource.Drawable.tutorial_arrow);
            SetScaleType(ScaleType.CenterInside);
            // Moves the arrow from 30 px above its place to 30 px below in 500 ms, then back,
            // repeating forever (RepeatCount -1).
            _animation = new TranslateAnimation(0, 0, -30, 30) {Duration = 500, RepeatMode = RepeatMode.Reverse, RepeatCount = -1};
        }

        public void StartAnimation()
        {
            StartAnimation(_animation);
        }

        public void StopAnimation()
        {
            ClearAnimation();
            _moveAnimationSet?.Cancel();
            TranslationX = 0;
            TranslationY = 0;
            Rotation = 0;
        }

        public void StartMoveAnimation(float dx, float dy)
        {
            StopAnimation();
            // Each animator runs from the current value, zeroed by StopAnimation, to its target
            // over 2000 ms, then restarts. For example, dx 300 and dy 500 slide the arrow 300
            // right and 500 down while turning it 90 degrees.
            var animator1 = ObjectAnimator.OfFloat(this, "translationX", dx);
            animator1.SetDuration(2000);
            animator1.RepeatMode = ValueAnimatorRepeatMode.Restart;
            animator1.RepeatCount = -1;
            
            var animator2 = ObjectAnimator.OfFloat(this, "translationY", dy);
            animator2.SetDuration(2000);
            animator2.RepeatMode = ValueAnimatorRepeatMode.Restart;
            animator2.RepeatCount = -1;
            
            var animator3 = ObjectAnimator.OfFloat(this, "rotation", 90);
            animator3.SetDuration(2000);
            animator3.RepeatMode = ValueAnimatorRepeatMode.Restart;
            animator3.RepeatCount = -1;

            _moveAnimationSet = new AnimatorSet();
            _moveAnimationSet.Play(animator1).With(animator2).With(animator3);
            _moveAnimationSet.Start();
        }
    }
}
