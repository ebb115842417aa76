/*
 * Groups Google Analytics event names into nested enums, one for each area of the app.
 * IGoogleTracker's SendEvent and SendEventAsync accept any of them through a System.Enum
 * parameter.
 */
namespace Library.Analytics.Google
{
	public static class GoogleConstants
	{
		/// <summary>
		/// Each enum numbers its members from 0, so the same number appears in several enums and
		/// only the enum type tells them apart.
		/// </summary>
		public enum AppStart
		{
			Exit,
			Start
		}

		public enum Application
		{
			/// <summary>
			/// The leading underscore is needed because a C# identifier cannot begin with a digit.
			/// </summary>
			_3dsMax2018,
			CloseUpdateDialog,
			Elasticsearch,
			InstallUpdate,
			ShowNewsDialog,
			ShowUpdateDialog
		}

		public enum Collections
		{
			Open,
			AddItem,
			AddItemToFixed,
			AddShare,
			AddAccess,
			AddCopy,
			CreateCollection
		}

		public enum Downloads
		{
			HalfOfTotalLimitReached,
			MinuteLimitReached,
			TotalLimitReached
		}

		public enum InApp
		{
			AccountCreation,
			CheckOutCancelled,
			CheckOutCompleted,
			CheckOutStarted,
			OnboardingSkip,
			OnboardingSuccessfully,
			PurchaseCancelled,
			PurchaseCompleted,
			PurchaseStarted,
			ShowCheckoutDialog,
			ShowPurchaseDialog,
			SwitchTo2DMode,
			SwitchTo3DMode,
			SwitchToMyItems,
			SwitchToModeration,
			UserEmailConfirmed,
			UserLogin,
			UserRegistered,
			UserSessionStarted
		}

		public enum Models
		{
			DropItem,
			DropItemImage,
			FirstDrop,
			ItemUrlClick,
			OpenItemLink,
			ShowItemDialog,
			VendorUrlClick
		}
	}
}
