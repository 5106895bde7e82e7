/*
 * Shared base for modal popups: it inflates a common frame with header, background, character
 * image, close button, shadow and tutorial-skip button, and binds these to a BasePopupViewModel. A
 * subclass constructor runs after this base constructor's Initialize and then places its own
 * layout through SetPopupContent or SetSmallPopupContent. Show slides the frame in and returns a
 * task that ClosePopup completes with a PopupResult once closing is allowed; the popup then
 * removes itself from its parent.
 */
using Android.Content;
using AndroidX.ConstraintLayout.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALBERIX.Core;
using Xamarin.Essentials;
using System;
using System.Threading.Tasks;

namespace GALBERIX.Droid
{
    public abstract class BasePopup<T> : BaseUIElement<T> where T : BasePopupViewModel
    {
        protected FrameLayout PopupContent { get; private set; }
        /// <summary>
        /// Created anew by each Show call and completed by ClosePopup; it is null until Show runs,
        /// hence the null-conditional call there.
        /// </summary>
        protected TaskCompletionSource<PopupResult> PopupTaskCompletionSource { get; private set; }
        private View _skipTutorialButton;
        private View _popupContainer;

        public PopupSize PopupSize
        {
            get => _popupSize;
            set
            {
                _popupSize = value;
                UpdatePopupSize();
            }
        }

        /// <summary>
        /// Read once, in Initialize, which runs from the base constructor; an override therefore
        /// executes before the subclass constructor body and cannot rely on subclass fields.
        /// </summary>
        protected virtual bool IsSkipVisible => TutorialManager.Instance.CanSkip;
        private PopupSize _popupSize;

        public BasePopup(Context context) : base(context)
        {
            Initialize();
        }

        public BasePopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public BasePopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            SetContent(Resource.Layout.popup_base);

            var closeButton = FindViewById<ImageButton>(Resource.Id.btnClose);
            closeButton.Click += OnCloseButtonClicked;
            closeButton.SetSoundEffect();
            Bind(closeButton, nameof(View.Visibility), nameof(BasePopupViewModel.IsCloseButtonHidden),
                    x => x.ToInverseVisibility());

            var shadow = FindViewById<View>(Resource.Id.shadow);
            shadow.Click += OnShadowClicked;

            var container = FindViewById<View>(Resource.Id.container);
            // Clipping keeps children inside the container's outline, and the empty click handler
            // makes the container consume taps so they do not reach the shadow or other views
            // beneath it.
            container.ClipToOutline = true;
            container.Click += (a, b) => { };

            Bind(Resource.Id.headerTitle, nameof(TextView.Text), nameof(BasePopupViewModel.Title));
            Bind(Resource.Id.imgBackground, nameof(GTImageView.ImageName), nameof(BasePopupViewModel.Background),
                x => GetBackgroundImageName(x));
            Bind(Resource.Id.imgCharacter, nameof(GTImageView.ImageName), nameof(BasePopupViewModel.Character),
                x => x.GetCharacterImageName());

            // PopupSize is bound to the view model's Size, so each change runs UpdatePopupSize
            // through the setter.
            Bind(this, nameof(PopupSize), nameof(BasePopupViewModel.Size));

            _popupContainer = FindViewById<View>(Resource.Id.popupContainer);
            // Start state for AnimateAppearing: transparent and shifted down by the
            // popup_translation dimension, in pixels.
            _popupContainer.Alpha = 0;
            _popupContainer.TranslationY = Resources.GetDimensionPixelSize(Resource.Dimension.popup_translation);

            _skipTutorialButton = FindViewById<View>(Resource.Id.skipTutorial);
            _skipTutorialButton.Visibility = IsSkipVisible.ToVisibility();
            _skipTutorialButton.Click += OnSkipTutorialButtonClick;
        }

        private void OnSkipTutorialButtonClick(object sender, EventArgs e)
        {
            // Disabled while the skip request runs so repeated taps cannot start a second request.
            _skipTutorialButton.Enabled = false;
            SkipTutorial().FireAndForgetSafeAsync();
        }

        private async Task SkipTutorial()
        {
            // The button disappears only after a successful skip; it is re-enabled in either case
            // so a failed attempt can be retried.
            if (await TutorialManager.Instance.TrySkipTutorial())
            {
                _skipTutorialButton.Visibility = ViewStates.Gone;
            }

            _skipTutorialButton.Enabled = true;
        }

        /// <summary>
        /// Regular popups inflate into popupContent and small ones into popupContentContainerSmall;
        /// both set PopupContent, which subclasses search for their buttons afterwards.
        /// </summary>
        protected void SetPopupContent(int layoutResourceId) => SetPopupContent(Resource.Id.popupContent, layoutResourceId);
        protected void SetSmallPopupContent(int layoutResourceId) => SetPopupContent(Resource.Id.popupContentContainerSmall, layoutResourceId);

        private void SetPopupContent(int containerId, int viewId)
        {
            PopupContent = FindViewById<FrameLayout>(containerId);
            LayoutInflater.From(Context).Inflate(viewId, PopupContent, true);
        }

        public Task<PopupResult> Show()
        {
            PopupTaskCompletionSource = new TaskCompletionSource<PopupResult>();

            AnimateAppearing();

            return PopupTaskCompletionSource.Task;
        }

        private void AnimateAppearing()
        {
            // Posted to the main thread so Show can be called from any thread; a 300 ms
            // decelerating slide back to the layout position while fading in.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                _popupContainer.Animate()
                    .SetInterpolator(new DecelerateInterpolator())
                    .SetDuration(300)
                    .TranslationY(0)
                    .Alpha(1);
            });
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(BasePopupViewModel.CloseResult))
            {
                // None counts as no result and is ignored; any other value closes the popup as if
                // its button had been pressed.
                if (ViewModel.CloseResult != PopupResult.None)
                {
                    ClosePopup(ViewModel.CloseResult);
                }
            }
            else if (propertyName == nameof(BasePopupViewModel.Character))
            {
                SetCharacterPosition();
            }
        }

        private string GetBackgroundImageName(object x)
        {
            // Maps the background enum to a drawable name; a value that is not a PopupBackground,
            // or a case not listed, gives an empty string.
            if (x is PopupBackground background)
            {
                switch (background)
                {
                    case PopupBackground.Green:
                        return "popup_background_green";
                    case PopupBackground.Blue:
                        return "popup_background_blue";
                    case PopupBackground.Orange:
                        return "popup_background_orange";
                    case PopupBackground.Dark:
                        return "background";
                }
            }

            return string.Empty;
        }

        private void OnShadowClicked(object sender, EventArgs eventArgs)
        {
            if (!ViewModel.IsCloseOnShadowEnabled)
                return;

            ClosePopup(PopupResult.None);
        }

        private void OnCloseButtonClicked(object sender, EventArgs eventArgs)
        {
            ClosePopup(PopupResult.Closed);
        }

        protected void ClosePopup(PopupResult popupResult)
        {
            // IsPossibleToClose is read only after OnClose has run; when it is false the task
            // stays pending and the view stays attached.
            ViewModel.OnClose(popupResult);

            if (ViewModel.IsPossibleToClose)
            {
                // TrySetResult does not throw on an already completed task, so a second close
                // leaves the first result in place.
                PopupTaskCompletionSource?.TrySetResult(popupResult);

                if (Parent is ViewGroup parent)
                {
                    parent.RemoveView(this);
                }
            }
        }

        private void UpdatePopupSize()
        {
            // Header and footer guideline percentages: Medium uses 0.1 and 0.9 (80% between them),
            // Small 0.05 and 0.95 (90%), and any other size 0.2 and 0.8 (60%).
            switch (PopupSize)
            {
                case PopupSize.Medium:
                    SetGuidePercent(Resource.Id.percentGuideHeaderMedium, .1f);
                    SetGuidePercent(Resource.Id.percentGuideFooterMedium, .9f);
                    break;
                case PopupSize.Small:
                    SetGuidePercent(Resource.Id.percentGuideHeaderMedium, .05f);
                    SetGuidePercent(Resource.Id.percentGuideFooterMedium, .95f);
                    break;
                default:
                    SetGuidePercent(Resource.Id.percentGuideHeaderMedium, .2f);
                    SetGuidePercent(Resource.Id.percentGuideFooterMedium, .8f);
                    break;
            }
        }

        private void SetCharacterPosition()
        {
            // DocError and ManWarning put the character guideline at 0.6, WomanError and
            // WomanWarning at 0.67, and every other character at 0.57.
            switch (ViewModel.Character)
            {
                case Character.DocError:
                    SetGuidePercent(Resource.Id.percentGuideCharacter, .6f);
                    break;
                case Character.WomanError:
                    SetGuidePercent(Resource.Id.percentGuideCharacter, .67f);
                    break;
                case Character.ManWarning:
                    SetGuidePercent(Resource.Id.percentGuideCharacter, .6f);
                    break;
                case Character.WomanWarning:
                    SetGuidePercent(Resource.Id.percentGuideCharacter, .67f);
                    break;
                default:
                    SetGuidePercent(Resource.Id.percentGuideCharacter, .57f);
                    break;
            }
        }

        private void SetGuidePercent(int id, float percent)
        {
            var guideline = FindViewById<Guideline>(id);
            // Only guidelines inside a ConstraintLayout are changed; reassigning LayoutParameters
            // is what makes the new percent apply on the next layout pass.
            if (guideline.LayoutParameters is ConstraintLayout.LayoutParams layoutParams)
            {
                layoutParams.GuidePercent = percent;
                guideline.LayoutParameters = layoutParams;
            }
        }
    }
}
