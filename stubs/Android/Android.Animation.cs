// Stand-in for Android.Animation and Android.Views.Animations (Xamarin.Android binding names):
// nothing is drawn, so every animation and animator runs to its end at once: the end value is
// applied, Update is raised, then the end listeners run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Views.Animations;

namespace Android.Animation
{
    public interface ITimeInterpolator
    {
        float GetInterpolation(float input);
    }

    public enum ValueAnimatorRepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    public abstract class Animator : Java.Lang.Object
    {
        public bool IsRunning { get; private set; }

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        public event EventHandler AnimationCancel;

        /// <summary>Runs the animator to its end at once.</summary>
        public virtual void Start()
        {
            IsRunning = true;
            AnimationStart?.Invoke(this, EventArgs.Empty);
            RunToEnd();
            IsRunning = false;
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Start runs to its end inside one call, so IsRunning is false outside it and Cancel acts
        /// only when called from a listener during Start; Android also raises AnimationEnd after
        /// AnimationCancel.
        /// </summary>
        public virtual void Cancel()
        {
            if (IsRunning)
            {
                IsRunning = false;
                AnimationCancel?.Invoke(this, EventArgs.Empty);
            }
        }

        protected abstract void RunToEnd();
    }

    public class ValueAnimator : Animator
    {
        private float[] _values = new float[0];

        public ValueAnimator()
        {
        }

        public long Duration { get; private set; } = 300;
        public int RepeatCount { get; set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; } = ValueAnimatorRepeatMode.Restart;
        public Java.Lang.Object AnimatedValue { get; private set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public static ValueAnimator OfFloat(params float[] values)
        {
            var animator = new ValueAnimator();
            animator.SetFloatValues(values);
            return animator;
        }

        public void SetFloatValues(params float[] values)
        {
            _values = values ?? new float[0];
        }

        /// <summary>
        /// A negative duration is accepted here, unlike Android, which throws for it.
        /// </summary>
        public virtual ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// The interpolator is ignored here, since values jump straight to their ends; Android uses
        /// it to shape each frame.
        /// </summary>
        public void SetInterpolator(ITimeInterpolator value)
        {
        }

        /// <summary>The first value, then the last (the first again after an odd count of reversing repeats).</summary>
        protected override void RunToEnd()
        {
            if (_values.Length == 0)
            {
                return;
            }
            Apply(_values[0]);
            var last = _values[_values.Length - 1];
            if (RepeatMode == ValueAnimatorRepeatMode.Reverse && RepeatCount > 0 && RepeatCount % 2 == 1)
            {
                last = _values[0];
            }
            if (_values.Length > 1)
            {
                Apply(last);
            }
        }

        protected virtual void Apply(float value)
        {
            AnimatedValue = value;
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }
    }

    /// <summary>Sets a property of its target by name ("alpha" sets Alpha, else a SetAlpha(float) method).</summary>
    public sealed class ObjectAnimator : ValueAnimator
    {
        private Java.Lang.Object _target;
        private string _propertyName;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            var animator = new ObjectAnimator { _target = target, _propertyName = propertyName };
            animator.SetFloatValues(values);
            return animator;
        }

        protected override void Apply(float value)
        {
            var name = char.ToUpperInvariant(_propertyName[0]) + _propertyName.Substring(1);
            var type = _target.GetType();
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite && property.PropertyType == typeof(float))
            {
                property.SetValue(_target, value);
            }
            else
            {
                // A missing setter throws here, where Android only logs the error and skips the
                // property.
                var setter = type.GetMethod("Set" + name, new[] { typeof(float) })
                             ?? throw new InvalidOperationException($"{type.FullName} has no float property {name}.");
                setter.Invoke(_target, new object[] { value });
            }
            base.Apply(value);
        }
    }

    public sealed class AnimatorSet : Animator
    {
        private readonly List<Animator> _animators = new List<Animator>();

        public Builder Play(Animator animator)
        {
            _animators.Add(animator);
            return new Builder(this);
        }

        protected override void RunToEnd()
        {
            foreach (var animator in _animators.ToList())
            {
                animator.Start();
            }
        }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly AnimatorSet _set;

            internal Builder(AnimatorSet set)
            {
                _set = set;
            }

            public Builder With(Animator animator)
            {
                _set._animators.Add(animator);
                return this;
            }

            /// <summary>
            /// Before and After only add the animator, so every animator starts in the order added;
            /// After does not make the given animator run first as it does on Android.
            /// </summary>
            public Builder Before(Animator animator) => With(animator);

            public Builder After(Animator animator) => With(animator);
        }
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }

    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input * input;
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => 1f - (1f - input) * (1f - input);
    }

    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    public abstract class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;

        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public bool HasEnded { get; private set; }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        internal void RunAtOnce()
        {
            HasEnded = false;
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            HasEnded = true;
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
            FromXDelta = fromXDelta;
            ToXDelta = toXDelta;
            FromYDelta = fromYDelta;
            ToYDelta = toYDelta;
        }

        public float FromXDelta { get; }
        public float ToXDelta { get; }
        public float FromYDelta { get; }
        public float ToYDelta { get; }
    }
}
