/*
 * Base for view-models: resolves shared services from ComponentFactory on construction and keeps
 * an optional list of child view-models that follow the parent's lifecycle. Init marks the
 * view-model busy, runs Update, then initialises each child concurrently; Update, unless
 * overridden, updates the children, and ApplyBinding recurses into them. Title is forwarded to the
 * shell view-model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    
    public abstract class BaseViewModel : NotifyObject
    {
        private bool _isBusy;
        private string _title;
        /// <summary>
        /// Created on the first AddChildViewModel call; null means no children, and every child
        /// helper checks for that.
        /// </summary>
        private List<BaseViewModel> _childViewModels;


        [NotApply]
        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }
        

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                if (ShellViewModel != null)
                    ShellViewModel.Title = _title;
            }
        }
        
        protected IPopupService PopupService { get; }

        protected INavigationService NavigationService { get; }

        protected ShellViewModel ShellViewModel { get; }
        
        protected IResourceService ResourceService { get; }

        public BaseViewModel()
        {
            PopupService = ComponentFactory.Resolve<IPopupService>();
            ShellViewModel = ComponentFactory.Resolve<ShellViewModel>();
            NavigationService = ComponentFactory.Resolve<INavigationService>();
            ResourceService = ComponentFactory.Resolve<IResourceService>();
        }
        protected void AddChildViewModel<T>() where  T: BaseViewModel
        {
            var viewModel = ComponentFactory.Resolve<T>();
            AddChildViewModel(viewModel);
        }

        protected void AddChildViewModel(BaseViewModel viewModel)
        {
            if (_childViewModels == null)
                _childViewModels = new List<BaseViewModel>();

            _childViewModels.Add(viewModel);
        }
        
        protected async Task InitChildViewModels()
        {
            if (_childViewModels != null)
            {
                // Children run concurrently; the await finishes when all have finished and
                // rethrows a child's failure.
                await Task.WhenAll(_childViewModels.Select(x => x.Init()));
            }
        }
        
        protected async Task UpdateChildViewModels()
        {
            if (_childViewModels != null)
            {
                await Task.WhenAll(_childViewModels.Select(x => x.Update()));
            }
        }

        public override void ApplyBinding()
        {
            base.ApplyBinding();
            if (_childViewModels != null)
            {
                foreach (var x in _childViewModels)
                {
                    x.ApplyBinding();
                }
            }
        }
        
        public virtual  async Task Init()
        {
            IsBusy = true;
            try
            {
                await Update();
                // With the base Update the children have already been updated here, and a child's Init
                // that keeps the base behaviour runs its own Update again, so children are updated
                // twice on a first load.
                await InitChildViewModels();
            }
            finally
            {
                // In a finally, so IsBusy is reset even if Update or a child throws.
                IsBusy = false;
            }
        }

        public virtual async Task Update()
        {
            await UpdateChildViewModels();
        }

        public void Pause()
        {
            OnPaused();
        }
        protected virtual void OnPaused()
        {
            
        }
        
    }
}
