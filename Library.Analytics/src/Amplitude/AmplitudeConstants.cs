/*
 * Lists the event names for the Amplitude tracker. IAmplitudeTracker's TrackEvent and
 * TrackEventAsync take one of these values, with an optional properties object.
 */
namespace Library.Analytics.Amplitude
{
	public enum AmplitudeConstants
	{
		/// <summary>
		/// Members are in case-insensitive alphabetical order and get implicit values counting up
		/// from 0, so inserting a member changes the number of every member after it.
		/// </summary>
		AccountCreation,
		AddAccessCollection,
		AddCopyCollection,
		AddItemToCollection,
		AddShareCollection,
		AppExit,
		AppStart,
		CheckoutCompleted,
		CheckoutFailed,
		CheckOutStarted,
		CloseNewsDialog,
		CloseUpdateDialog,
		CreateCollection,
		DropItem,
		DropItemImage,
		FirstDrop,
		HalfOfTotalLimitReached,
		InstallUpdate,
		ItemUrlClick,
		MinuteLimitReached,
		OnboardingSkip,
		OnboardingSuccessfully,
		OpenCollection,
		OpenItemLink,
		PurchaseCompleted,
		PurchaseFailed,
		PurchaseStarted,
		searchQuery,
		ShowCheckoutDialog,
		ShowNewsDialog,
		ShowPurchaseDialog,
		ShowUpdateDialog,
		SwitchTo2DMode,
		SwitchTo3DMode,
		SwitchToModeration,
		SwitchToMyItems,
		TotalLimitReached,
		TrialEnded,
		TrialStarted,
		UserEmailConfirmed,
		UserLogin,
		UserRegistered,
		UserSessionStarted,
		VendorUrlClick
	}
}
