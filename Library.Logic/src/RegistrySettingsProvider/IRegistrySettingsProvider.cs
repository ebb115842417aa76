/*
 * Declares the application's persisted settings as typed properties: flags, paths, user details,
 * sort and display choices, window placement, counters, a locale and a last-update time. It also
 * declares methods to reset two entries, list public records, and read or write a last category
 * per tab. Three flags (IsFirstStart, IsAnalyticsEnabled, IsFirstDetectedBadMaxVersion) are
 * get-only, so they can be read but not set through this interface. Every other property is
 * read-write.
 */
using System;
using System.Globalization;
using Library.Infrastructure;
using Library.Logic.ApplicationMode;
using Library.Logic.Comparers.Models;
using Library.Logic.Comparers.Vendors;
using Library.Logic.Enums;

namespace Library.Logic.RegistrySettingsProvider
{
    public interface IRegistrySettingsProvider
    {
        #region Properties

        bool IsFirstStart { get; }

        bool IsAnalyticsEnabled { get; }

        bool IsFirstDetectedBadMaxVersion { get; }

        ApplicationModeType ApplicationModeType { get; set; }

        bool IsAppRestarted { get; set; }

        bool IsShowInstalledUpdate { get; set; }

        bool IsDontShowDropHint { get; set; }

        bool IsDontShowTopmost { get; set; }

        bool IsDontShowTrialEnded { get; set; }

        bool IsDontShowOnboarding { get; set; }

        bool IsDontShowColorSearchHint { get; set; }

        bool IsTopmostEnabled { get; set; }

        bool IsUploaderTopmostEnabled { get; set; }

        string LibraryPath { get; set; }

        string ModelSearchDirectory { get; set; }

        string Email { get; set; }

        bool IsShowLargeImage { get; set; }

        bool IsShowAllVendors { get; set; }

        /// <summary>
        /// Held as a plain string, like Email and LastUserEmail.
        /// </summary>
        string Token { get; set; }

        int SelectedCategory { get; set; }

        int UploaderSelectedVendor { get; set; }

        int UploaderSelectedCategory { get; set; }

        bool IsLastSubscriptionInitial { get; set; }

        bool IsFirstRunLoginDialogShowed { get; set; }

        bool IsShowMaxBadVersionWarningDisabled { get; set; }

        bool IsEmailConfirmed { get; set; }

        /// <summary>
        /// Stored as one string, so any structure inside it must be encoded and decoded by callers.
        /// </summary>
        string Basket { get; set; }

        string SelectedTab { get; set; }

        bool IsCopyTextures { get; set; }

        bool IsUseRealWorld { get; set; }

        bool IsEnableTexturesInVp { get; set; }

        /// <summary>
        /// The three enum-typed settings come from the Comparers and Enums namespaces, so their
        /// allowed values are fixed by those enums.
        /// </summary>
        SortItemType SortItemType { get; set; }

        SortVendorType SortVendorType { get; set; }

        ShowMaterialType ShowMaterialType { get; set; }

        int CurrentDownloading { get; set; }

        int OnModeration { get; set; }

        int NavigationSize { get; set; }

        int CollectionsSize { get; set; }

        /// <summary>
        /// Window placement is split into four ints plus IsMainWindowMaximized, so callers save and
        /// restore it field by field.
        /// </summary>
        int MainWindowTop { get; set; }

        int MainWindowLeft { get; set; }

        int MainWindowWidth { get; set; }

        int MainWindowHeight { get; set; }

        bool IsMainWindowMaximized { get; set; }

        int ShowNextItemTop { get; set; }

        int ShowNextItemLeft { get; set; }

        int ActiveCollection { get; set; }

        bool IsDontShowOnSendToMaxDialog { get; set; }

        bool IsDontShowLargeLoadItemsAttention { get; set; }

        int LastNewsIndex { get; set; }

        /// <summary>
        /// A DateTime rather than a string, so callers need no date parsing.
        /// </summary>
        DateTime LastItemsUpdate { get; set; }

        string LastUserEmail { get; set; }

        string LastUserGroups { get; set; }

        /// <summary>
        /// Exposed as a CultureInfo, so callers get a culture object rather than a name string.
        /// </summary>
        CultureInfo Locale { get; set; }

        #endregion

        #region Public methods

        void ResetInstallPath();

        void ResetUrlProtocol();

        /// <summary>
        /// Returns the records as an array of OS.Registry.RegistryRecord inside a TryResult.
        /// </summary>
        TryResult<OS.Registry.RegistryRecord[]> GetAllPublicRecords();

        /// <summary>
        /// The per-tab category is nullable both ways: the getter returns int?, and the setter
        /// accepts null as a category id.
        /// </summary>
        int? GetTabLastCategory(string tabName);

        void SetTabLastCategory(string tabName, int? categoryId);

        #endregion
    }
}
