/*
 * Scrollable stadium map that draws one BuildingView per building and a progress overlay over the
 * building under construction. OnLayout sizes the map to twice this view's width, and building
 * sizing and scrolling to the selected building do nothing until that size exists; OnLayout runs
 * both again once it has set the size. Touches go through a GestureDetector: drags scroll both
 * scroll views and clear the selection, and a tap hit-tests the buildings and runs
 * BuildingSelectedCommand. Buildings, SelectedBuilding and BuildingSelectedCommand are bound to
 * the view model, and the first two act in their setters.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using System.Collections.Generic;
using System.Windows.Input;

namespace GALBERIX.Droid
{
    public class StadiumView : BaseView<StadiumViewModel>, GestureDetector.IOnGestureListener
    {
        private readonly CustomScrollView _scrollView;
        private readonly CustomHorizontalScrollView _horizontalScrollView;
        private readonly View _map;
        private readonly ViewGroup _mainLayout;
        private readonly ViewGroup _mapContainer;
        /// <summary>
        /// Overlay that is moved and resized to cover the building under construction.
        /// </summary>
        private View _progressView;
        /// <summary>
        /// Building found under construction in the last list; if several are, the last one in the
        /// list is kept.
        /// </summary>
        private Building _progressBuilding;

        /// <summary>
        /// Map height as a fraction of map width.
        /// </summary>
        private const float _heightRatio = 0.563f;
        /// <summary>
        /// Map width as a multiple of this view's width.
        /// </summary>
        private const float _mapSizeFactor = 2.0f;

        /// <summary>
        /// False until the first scroll to a selection, which jumps instantly; later scrolls
        /// animate.
        /// </summary>
        private bool _firstScrolled;

        /// <summary>
        /// Map size in pixels despite the names; zero until the first changed layout.
        /// </summary>
        private int _screenWidth;
        private int _screenHeight;

        private GestureDetector _gestureDetector;
        private List<Building> _buildings;
        private Building _selectedBuilding;

        public List<Building> Buildings
        {
            get => _buildings;
            set
            {
                _buildings = value;
                UpdateBuildings();
            }
        }

        public Building SelectedBuilding
        {
            get => _selectedBuilding;
            set
            {
                _selectedBuilding = value;
                ScrollToSelectedBuilding();
            }
        }
        
        public ICommand BuildingSelectedCommand { get; set; }

        public StadiumView(Context context) : base(context)
        {
            SetContent(Resource.Layout.view_stadium);

            _gestureDetector = new GestureDetector(context, this);
            _scrollView = FindViewById<CustomScrollView>(Resource.Id.scrollView);
            _horizontalScrollView = FindViewById<CustomHorizontalScrollView>(Resource.Id.horizontalScrollView);
            _mainLayout = FindViewById<ViewGroup>(Resource.Id.mainLayout);
            _mapContainer = FindViewById<ViewGroup>(Resource.Id.mapContainer);
            _map = FindViewById<View>(Resource.Id.stadiumMap);
            _progressView = FindViewById<View>(Resource.Id.progressView);
            var progressBar = FindViewById<GTProgressBar>(Resource.Id.progressBar);
            // Progress is on a 0 to 100 scale, the same number shown as a percentage for
            // BuildProgress.
            progressBar.MaxValue = 100;
            
            Bind(this, nameof(Buildings), nameof(ViewModel.Buildings));
            Bind(this, nameof(BuildingSelectedCommand), nameof(ViewModel.SelectBuildingCommand));
            Bind(this, nameof(SelectedBuilding), nameof(ViewModel.SelectedBuilding));

            Bind(Resource.Id.progressView, nameof(Visibility), "IsBuildInProgress", x => ((bool)x).ToVisibility(true));
            Bind(Resource.Id.progressIcon, nameof(Visibility), "IsBuildInProgress", x => ((bool)x).ToVisibility(true));
            Bind(Resource.Id.progressIcon, ViewModel.SelectedInProgressBuildingCommand);
            Bind(Resource.Id.timeLeftLabel, "Text", "TimeLeftText");
            // Progress texts appear in both the normal and the full-screen labels; BuildProgress
            // is shown with two decimals, so 42.5 reads "42.50%".
            Bind(Resource.Id.progressPercentageLabel, "Text", nameof(ViewModel.BuildProgress), x => $"{x:N2}%");
            Bind(Resource.Id.timeLeftFullScreenLabel, "Text", "TimeLeftText");
            Bind(Resource.Id.progressPercentageFullScreenLabel, "Text", nameof(ViewModel.BuildProgress), x => $"{x:N2}%");
            Bind(Resource.Id.buildingNameLabel, "Text", "ConstructedBuildingName");
            Bind(progressBar, nameof(progressBar.Progress), "BuildProgress");
        }

        /// <summary>
        /// Removes all building views even when the new list is null, then adds one view per
        /// building in list order and sizes them if the map already has a size.
        /// </summary>
        private void UpdateBuildings()
        {
            _mainLayout.RemoveAllViews();

            if (Buildings == null)
            {
                return;
            }

            _progressBuilding = null;

            foreach (var b in Buildings)
            {
                var buildingView = new Droid.Views.BuildingView(Context) { Building = b };

                if (b.IsUnderConstruction)
                {
                    _progressBuilding = b;
                }

                _mainLayout.AddView(buildingView);
            }

            UpdateBuildingSizes();
        }

        /// <summary>
        /// Centres the selected building by scrolling each scroll view so the building's middle
        /// meets this view's middle.
        /// </summary>
        private void ScrollToSelectedBuilding()
        {
            if (SelectedBuilding == null)
            {
                return;
            }
            
            // The screen width / height need to be set before this can operate.
            if (_screenWidth == 0 || _screenHeight == 0)
            {
                return;
            }

            for (int i = 0; i < _mainLayout.ChildCount; i++)
            {
                if (!(_mainLayout.GetChildAt(i) is Droid.Views.BuildingView buildingView) ||
                    SelectedBuilding != buildingView.Building)
                {
                    continue;
                }

                var param = (RelativeLayout.LayoutParams)buildingView.LayoutParameters;
                // Example: a building at left margin 800 and width 200 in a view 1080 wide gives
                // 800 + (200 - 1080) / 2 = 360; integer division drops odd halves.
                var distanceX = param.LeftMargin + (param.Width - Width) / 2;
                var distanceY = param.TopMargin + (param.Height - Height) / 2;

                if (!_firstScrolled)
                {
                    _firstScrolled = true;
                    _horizontalScrollView.ScrollTo(distanceX, 0);
                    _scrollView.ScrollTo(0, distanceY);
                }
                else
                {
                    _horizontalScrollView.SmoothScrollTo(distanceX, 0);
                    _scrollView.SmoothScrollTo(0, distanceY);
                }
            }
        }

        /// <summary>
        /// Only a changed layout resizes the map; the sizes are stored before UpdateBuildingSizes
        /// and ScrollToSelectedBuilding because both do nothing while they are zero.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            if (changed)
            {
                var width = (int) ((right - left) * _mapSizeFactor);
                // Example: a view 1080 px wide gives a map 2160 wide and (int)(2160 × 0.563) =
                // 1216 high.
                var height = (int) (width * _heightRatio);

                UpdateViewSize(_mapContainer, width, height);
                UpdateViewSize(_map, width, height);
                UpdateViewSize(_mainLayout, width, height);

                _screenWidth = width;
                _screenHeight = height;

                UpdateBuildingSizes();
                ScrollToSelectedBuilding();
            }
        }

        private void UpdateViewSize(View view, int width, int height)
        {
            var layout = view.LayoutParameters;
            layout.Width = width;
            layout.Height = height;
            view.LayoutParameters = layout;
        }

        /// <summary>
        /// Each BuildingView computes its own layout from the map size; the progress overlay then
        /// copies the size and margins of the building under construction so it sits over that
        /// building.
        /// </summary>
        private void UpdateBuildingSizes()
        {
            // The screen width / height need to be set before this can operate.
            if (_screenWidth == 0 || _screenHeight == 0)
            {
                return;
            }

            for (int i = 0; i < _mainLayout.ChildCount; i++)
            {
                if (!(_mainLayout.GetChildAt(i) is Droid.Views.BuildingView buildingView))
                {
                    continue;
                }

                var param = buildingView.UpdateLayoutParameters(_screenWidth, _screenHeight);

                if (_progressBuilding != null && buildingView.Building == _progressBuilding && param is RelativeLayout.LayoutParams layoutParam)
                {
                    // This will only work for RelativeLayout (need to change if ViewGroup becomes any other type)
                    if (_progressView.LayoutParameters is RelativeLayout.LayoutParams progressLayout)
                    {
                        progressLayout.Width = layoutParam.Width;
                        progressLayout.Height = layoutParam.Height;
                        progressLayout.LeftMargin = layoutParam.LeftMargin;
                        progressLayout.TopMargin = layoutParam.TopMargin;
                        _progressView.LayoutParameters = progressLayout;
                    }
                }
            }
        }

        /// <summary>
        /// Events the detector consumes stop here; the rest go to the base view.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Let the gesture detector handle it and inform us.
            if (_gestureDetector.OnTouchEvent(e))
            {
                return true;
            }

            return base.OnTouchEvent(e);
        }

        // Gesture detector listener

        public bool OnDown(MotionEvent e)
        {
            // No action
            return true;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // No action
            return true;
        }

        public void OnLongPress(MotionEvent e)
        {
            // No action
        }

        /// <summary>
        /// GestureDetector gives the distance since the last event as old minus new position, so
        /// ScrollBy moves the map with the finger; both scroll views receive both components.
        /// </summary>
        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            _horizontalScrollView.ScrollBy((int) distanceX, (int) distanceY);
            _scrollView.ScrollBy((int) distanceX, (int) distanceY);
            
            // Deselect any selection on scroll
            ViewModel.SelectedBuilding = null;

            return true;
        }

        public void OnShowPress(MotionEvent e)
        {
            // No action
        }

        /// <summary>
        /// Converts the tap to map coordinates by adding the scroll offsets, so a tap at (100, 50)
        /// with scroll (400, 200) tests point (500, 250); the first building containing it is
        /// offered to BuildingSelectedCommand.
        /// </summary>
        public bool OnSingleTapUp(MotionEvent e)
        {
            float x = e.GetX() + _horizontalScrollView.ScrollX;
            float y = e.GetY() + _scrollView.ScrollY;

            for (int i = 0; i < _mainLayout.ChildCount; i++)
            {
                if (!(_mainLayout.GetChildAt(i) is Droid.Views.BuildingView buildingView) ||
                    !buildingView.IsTouchInside(x, y))
                {
                    continue;
                }

                // The command runs only when set and when CanExecute accepts this building; the
                // tap is reported as handled either way.
                if (BuildingSelectedCommand != null && BuildingSelectedCommand.CanExecute(buildingView.Building))
                {
                    BuildingSelectedCommand.Execute(buildingView.Building);
                }

                return true;
            }

            // A tap that hits no building is also reported as handled.
            return true;
        }
    }
}
