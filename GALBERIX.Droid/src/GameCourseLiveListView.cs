/*
 * List of live match events: each row uses the ListItemGameCourseLive template and shows the home
 * and away action texts beside icons chosen from each side's player action type. The bindings tie
 * GameCourseLiveModel properties to view properties, and the two icon bindings turn the action
 * type into a drawable id through GetImageId.
 */
using Android.Content;
using Android.Util;
using GALBERIX.Core;
using Resource = GALBERIX.Droid.Resource;

namespace GALBERIX.Droid
{
    public class GameCourseLiveListView : GTListView
    {
        public GameCourseLiveListView(Context context) : base(context)
        {
            Initialize();
        }

        public GameCourseLiveListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GameCourseLiveListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            ItemTemplate = Resource.Layout.ListItemGameCourseLive;

            // The converter receives the model value as object and casts it to PlayersActionType,
            // so the bound property has to hold that enum.
            Bind(Resource.Id.cell_gameCourseLive_homePlayerActionImage, nameof(GTImageView.ImageResource), nameof(GameCourseLiveModel.HomePlayerActionType), h => GetImageId((PlayersActionType)h));
            Bind(Resource.Id.cell_gameCourseLive_homeActionText, "Text", nameof(GameCourseLiveModel.HomeActionText));
            Bind(Resource.Id.cell_gameCourseLive_awayActionText, "Text", nameof(GameCourseLiveModel.AwayActionText));
            Bind(Resource.Id.cell_gameCourseLive_awayPlayerActionImage, nameof(GTImageView.ImageResource), nameof(GameCourseLiveModel.AwayPlayerActionType), a => GetImageId((PlayersActionType)a));
        }
        /// <summary>
        /// Goal, foul, shot and card each get their own icon; any other value gives 0.
        /// </summary>
        private int GetImageId(PlayersActionType playersActionType)
        {
            switch (playersActionType)
            {
                case PlayersActionType.Ball:
                    return Resource.Drawable.headIcoGoal;
                case PlayersActionType.Foul:
                    return Resource.Drawable.headIcoFoul;
                case PlayersActionType.Shot:
                    return Resource.Drawable.headIcoShot;
                case PlayersActionType.YellowCard: return Resource.Drawable.headIcoCard;
            }
            return 0;
        }
    }
}
