/*
 * Shows one inflated PlayerDetailsEntry row per SkillProgressData inside the PlayerDetailsStack
 * layout, with the skill's name, text and progress bar. Every constructor runs Initialize, which
 * builds the colour map and inflates the layout before any Skills assignment can use them.
 * Assigning Skills rebuilds all rows at once from the new list.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class PlayerDetailsView : FrameLayout
	{
		private LinearLayout _stack;
		private Dictionary<TableCellColor, Color> _colors;

		private List<SkillProgressData> _skills;
		/// <summary>
		/// The setter rebuilds at once. Changing the list in place without assigning it again
		/// leaves the rows as they were.
		/// </summary>
		public List<SkillProgressData> Skills
		{
			get => _skills;
			set
			{
				_skills = value;
				Update();
			}
		}

		public PlayerDetailsView(Context context) : base(context)
		{
			Initialize();
		}

		public PlayerDetailsView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public PlayerDetailsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		private void Initialize()
		{
			_colors = new Dictionary<TableCellColor, Color>
			{
				[TableCellColor.Default] = Resource.Color.primary.ToColor(Context),
				[TableCellColor.Highlight] = Resource.Color.importantTextColor.ToColor(Context),
				[TableCellColor.Accent] = Resource.Color.badgeBackground.ToColor(Context)
			};
			
			LayoutInflater.From(Context).Inflate(Resource.Layout.PlayerDetails, this, true);
			_stack = FindViewById<LinearLayout>(Resource.Id.PlayerDetailsStack);
		}

		private void Update()
		{
			// Old rows are removed first, so assigning null leaves the stack empty.
			_stack.RemoveAllViews();

			if (Skills == null)
			{
				return;
			}
			
			foreach (var skill in Skills)
			{
				var content = LayoutInflater.From(Context).Inflate(Resource.Layout.PlayerDetailsEntry, null);
				// A hidden skill still adds an Invisible row, which keeps its space in the layout,
				// so the rows after it keep their positions.
				if (!skill.IsVisible)
				{
					content.Visibility = ViewStates.Invisible;
				}
				else
				{
					var name = content.FindViewById<TextView>(Resource.Id.PlayerDetailsName);
					var value = content.FindViewById<TextView>(Resource.Id.PlayerDetailsValue);
					var progressBar = content.FindViewById<GTProgressBar>(Resource.Id.PlayerDetailsProgressBar);
					
					name.Text = skill.Name;
					// _colors holds only Default, Highlight and Accent, so the lookup needs
					// skill.Color to be one of these keys.
					name.SetTextColor(_colors[skill.Color]);
					value.Text = skill.Text;
					// Each row is freshly inflated, so only highlighted values need their colour
					// changed; the others keep the layout's colour.
					if (skill.IsHighlighted) 
					{
						value.SetTextColor(_colors[TableCellColor.Highlight]);
					}

					progressBar.MaxValue = skill.MaxValue;
					progressBar.Progress = skill.Value;
				}
				
				_stack.AddView(content);
			}
		}
	}
}
