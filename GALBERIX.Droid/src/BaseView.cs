/*
 * Base for screens that resolve their view model of type T and the shell from ComponentFactory at
 * construction and then drive the model's lifecycle. OnAppearing starts Resume without waiting for
 * it: the first appearance awaits Init, and later ones await Update. Each then applies bindings
 * and calls OnDidAppear. The model's IsBusy property turns the shell's progress indicator on and
 * off.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using GALBERIX.Core;
using GALBERIX.Droid;
using System.Threading.Tasks;
using Log = GALBERIX.Core.Log;

namespace GALBERIX.Droid
{
    public class BaseView<T> : BaseUIElement<T>, IPureView where T : BaseViewModel
    {
        bool _isInited;

        IShell _shell;

        protected bool AutoFadeIn { get; set; } = true;

        public BaseView(Context context) : base(context)
        {
            Initialize();
        }

        public BaseView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public BaseView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            // Starts fully transparent, and only MakeAutoFadeIn raises it here, so with AutoFadeIn
            // false a subclass must show the view itself.
            Alpha = 0;
            _shell = ComponentFactory.Resolve<IShell>();
            SetBindingContext(ComponentFactory.Resolve<T>());
        }

        public virtual void OnAppearing()
        {
            Start();

            Resume().FireAndForgetSafeAsync();
        }

        async Task Resume()
        {
            Log.Info("Base view - Resume");
            if (!_isInited)
            {
                Log.Info("Base view - not inited - init");
                // Set before awaiting Init, so an OnAppearing during initialization takes the
                // Update branch instead of initializing twice.
                _isInited = true;

                await ViewModel.Init();
                MakeAutoFadeIn();
            }
            else
            {
                // On later appearances the fade starts before Update finishes, while on the first
                // it waits for Init.
                MakeAutoFadeIn();
                await ViewModel.Update();
            }

            ViewModel.ApplyBinding();
            OnDidAppear();
        }

        void MakeAutoFadeIn()
        {
            if (AutoFadeIn)
            {
                this.FadeIn();
            }
        }

        protected virtual void OnDidAppear()
        {
        }

        public virtual void OnDisappearing()
        {
            Stop();
            ViewModel.Pause();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(ViewModel.IsBusy))
            {
                if (ViewModel.IsBusy)
                {
                    _shell.StartProgress();
                }
                else
                {
                    _shell.StopProgress();
                }
            }
        }
    }
}
