/*
 * Progress bar fixed to a range of 0 to 100 that starts empty and registers the ProgressWhite
 * drawable at image index 0.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Util;

using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class StadiumProgressBar : GTProgressBar
	{			
		public StadiumProgressBar(Context context) : base(context)
		{		
			Initialize ();
		}

		public StadiumProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{		
			Initialize ();		
		}

		public StadiumProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{		
			Initialize ();
		}

		void Initialize()
		{				
			MinValue=0;
			MaxValue=100;

			Progress = 0;

			SetProgressImageResources (0, Resource.Drawable.ProgressWhite);
		}
	}
}
