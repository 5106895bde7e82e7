/*
 * Shows a contract message with an OK button and two extend-contract buttons, normal and premium.
 * Initialize loads the ContractPopup layout and binds titles, prices and visibility. It then hooks
 * each button to close the popup with a result: OK and premium extend close with Done, and normal
 * extend closes with SubAction1.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
	[ViewForAttribute(typeof(ContractPopupViewModel))]
	public class ContractPopup : BasePopup<ContractPopupViewModel>
	{
		#region Constructor

		public ContractPopup(Context context) : base(context)
		{
			Initialize();
		}

		public ContractPopup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public ContractPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		#endregion

		#region Initialization

		void Initialize()
		{
			SetPopupContent(Resource.Layout.ContractPopup);

            var okButton = PopupContent.FindViewById<GTButton>(Resource.Id.contractOkButton);

			// The OK button is visible according to IsInfo, while the contract text view further
			// down uses the inverted flag.
			Bind(okButton, "Visibility", "IsInfo", x => x.ToVisibility());
            Bind(okButton, "Title", "ConfirmButtonTitle");
			okButton.Click += OnOkButtonClicked;
			
			var extendPremiumButton = PopupContent.FindViewById<GTButton>(Resource.Id.contractButton2);
			extendPremiumButton.Click += OnExtendPremiumButtonClicked;
			// IsPremium is assigned directly rather than bound, so this button keeps it regardless
			// of view-model state.
			extendPremiumButton.IsPremium = true;
			Bind(extendPremiumButton, "Value", "PremiumPriceValue");
			Bind(extendPremiumButton, "Title", "ExtendContractButtonTitle");

			var extendNormalButton = PopupContent.FindViewById<GTButton>(Resource.Id.contractButton1);
			extendNormalButton.Click += OnExtendNormalButtonClicked;
			Bind(extendNormalButton, "Value", "PriceValue");
            Bind(extendNormalButton, "Title", "ExtendContractButtonTitle");
			
			Bind(Resource.Id.contractTextView, "Visibility", "IsInfo", x => {
				// Any non-bool value, such as null, yields false here, the same outcome as IsInfo
				// being true.
				var isNotInfo = x is bool ? !(bool) x : false;
				return isNotInfo.ToVisibility();
			});
            Bind(Resource.Id.contractText, "Text", "Message");
		}

		#endregion
		
		#region Listener

		void OnExtendPremiumButtonClicked(object sender, EventArgs eventArgs) {
			// This result is the same PopupResult.Done that the OK button uses, so the result
			// alone does not tell the two apart.
			ClosePopup(PopupResult.Done);
		}

		void OnExtendNormalButtonClicked(object sender, EventArgs eventArgs)
		{
			ClosePopup(PopupResult.SubAction1);
		}

		void OnOkButtonClicked(object sender, EventArgs eventArgs)
		{
			ClosePopup(PopupResult.Done);
		}
		
		#endregion
	}
}
