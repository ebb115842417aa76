using System.Globalization;
using Newtonsoft.Json;
using Library.Infrastructure.Extensions;
using Library.Logic.ApplicationMode;
using Library.Logic.Comparers.Models;
using Library.Logic.Comparers.Vendors;
using Library.Logic.Enums;
using Library.OS.Registry;
using System;

namespace Library.Logic.RegistrySettingsProvider;

/// <summary>The class provides access to launch settings.</summary>
public partial class RegistrySettingsProvider
{
    /// <summary>Gets the value indicating whether it's the first run of the application on the current computer.</summary>
    public bool IsFirstStart => _isFirstStartSetting.GetValueAndWriteIfMissing(_registryProvider, false);

    /// <summary>Gets the value indicating whether analytics is enabled.</summary>
    public bool IsAnalyticsEnabled => _isAnalyticsEnabledSetting.GetValue(_registryProvider);

    /// <summary>Gets a value indicating whether this is the first discovery of a bad version 2017-2019.</summary>
    public bool IsFirstDetectedBadMaxVersion => _isFirstDetectedBadMaxVersionSetting.GetValueAndWriteIfMissing(_registryProvider, false);

    /// <summary>Application mode type</summary>
    public ApplicationModeType ApplicationModeType
    {
        // Stored integers that do not map to a known ApplicationModeType fall back to the default
        // value of the setting.
        get => _applicationModeTypeSetting.GetValue(_registryProvider).ToEnum((ApplicationModeType)_applicationModeTypeSetting.DefaultValue);
        set => _applicationModeTypeSetting.SetValue(_registryProvider, (int)value);
    }

    /// <summary>Gets or sets a value indicating whether gets or sets a value indicating whether application was not restarted after installing the program or force update of apk libraries.</summary>
    public bool IsAppRestarted
    {
        get => _isAppRestartedSetting.GetValue(_registryProvider);

        set => _isAppRestartedSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether show what's new after installation or update</summary>
    public bool IsShowInstalledUpdate
    {
        get => _isShowInstalledUpdateSetting.GetValue(_registryProvider);

        set => _isShowInstalledUpdateSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether the application topmost.</summary>
    public bool IsTopmostEnabled
    {
        // Unlike most getters, this one writes the default back to the registry when the value is
        // missing.
        get => _isTopmostEnabledSetting.GetValueAndWriteIfMissing(_registryProvider);

        set => _isTopmostEnabledSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether the uploader topmost.</summary>
    public bool IsUploaderTopmostEnabled
    {
        get => _isUploaderTopmostEnabledSetting.GetValueAndWriteIfMissing(_registryProvider);

        set => _isUploaderTopmostEnabledSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the hint should not be shown.</summary>
    public bool IsDontShowDropHint
    {
        get => _isDontShowDropHintSetting.GetValue(_registryProvider);
        set => _isDontShowDropHintSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the last topmost hint should not be shown.</summary>
    public bool IsDontShowTopmost
    {
        get => _isDontShowTopmostSetting.GetValue(_registryProvider);
        set => _isDontShowTopmostSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the last trial ended hint should not be shown.</summary>
    public bool IsDontShowTrialEnded
    {
        get => _isDontShowTrialEnded.GetValue(_registryProvider);
        set => _isDontShowTrialEnded.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the onboarding should not be shown.</summary>
    public bool IsDontShowOnboarding
    {
        get => _isDontShowOnboarding.GetValue(_registryProvider);
        set => _isDontShowOnboarding.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the last color search hint should not be shown.</summary>
    public bool IsDontShowColorSearchHint
    {
        get => _isDontShowColorSearch.GetValue(_registryProvider);
        set => _isDontShowColorSearch.SetValue(_registryProvider, value);
    }

    /// <summary>LibraryPath in registry</summary>
    public string LibraryPath
    {
        get => _libraryPathSetting.GetValue(_registryProvider);

        set => _libraryPathSetting.SetValue(_registryProvider, value);
    }

    /// <summary>ModelSearchDirectory in registry</summary>
    public string ModelSearchDirectory
    {
        get => _modelSearchDirectorySetting.GetValue(_registryProvider);

        set => _modelSearchDirectorySetting.SetValue(_registryProvider, value);
    }

    /// <summary>Email in registry</summary>
    public string Email
    {
        get => _emailSetting.GetValue(_registryProvider);

        // An empty or null email removes the registry value instead of storing an empty string.
        set => _emailSetting.SetValueOrRemove(_registryProvider, value, value.IsNullOrEmpty());
    }

    /// <summary>IsShowLargeImage in registry</summary>
    public bool IsShowLargeImage
    {
        get => _isShowLargeImageSetting.GetValue(_registryProvider);

        set => _isShowLargeImageSetting.SetValue(_registryProvider, value);
    }

    /// <summary>IsShowAllVendors in registry</summary>
    public bool IsShowAllVendors
    {
        get => _isShowAllVendorsSetting.GetValue(_registryProvider);

        set => _isShowAllVendorsSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Token in registry</summary>
    public string? Token
    {
        get => _tokenSetting.GetValue(_registryProvider);

        // An empty or null token removes the value, so a signed-out state leaves no token behind.
        set => _tokenSetting.SetValueOrRemove(_registryProvider, value, value.IsNullOrEmpty());
    }

    /// <summary>Category in registry</summary>
    public int SelectedCategory
    {
        get => _selectedCategorySetting.GetValue(_registryProvider);

        set => _selectedCategorySetting.SetValue(_registryProvider, value);
    }

    /// <summary>UploaderVendor in registry</summary>
    public int UploaderSelectedVendor
    {
        get => _uploaderSelectedVendorSetting.GetValue(_registryProvider);

        set => _uploaderSelectedVendorSetting.SetValue(_registryProvider, value);
    }

    /// <summary>UploaderCategory in registry</summary>
    public int UploaderSelectedCategory
    {
        get => _uploaderSelectedCategorySetting.GetValue(_registryProvider);

        set => _uploaderSelectedCategorySetting.SetValue(_registryProvider, value);
    }

    /// <summary>IsLastSubscriptionInitial in registry</summary>
    public bool IsLastSubscriptionInitial
    {
        get => _isLastSubscriptionInitialSetting.GetValue(_registryProvider);

        set => _isLastSubscriptionInitialSetting.SetValue(_registryProvider, value);
    }

    /// <summary>IsFirstRunLoginDialogShowed in registry</summary>
    public bool IsFirstRunLoginDialogShowed
    {
        get => _isFirstRunLoginDialogShowedSetting.GetValue(_registryProvider);
        set => _isFirstRunLoginDialogShowedSetting.SetValue(_registryProvider, value);
    }

    /// <summary>IsShowMaxBadVersionWarningDisabled in registry</summary>
    public bool IsShowMaxBadVersionWarningDisabled
    {
        get => _isShowMaxBadVersionWarningDisabledSetting.GetValue(_registryProvider);

        set => _isShowMaxBadVersionWarningDisabledSetting.SetValue(_registryProvider, value);
    }

    /// <summary>IsEmailConfirmed in registry</summary>
    /// <value>True - if email is confirmed.</value>
    public bool IsEmailConfirmed
    {
        get => _isEmailConfirmedSetting.GetValue(_registryProvider);

        set => _isEmailConfirmedSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Basket in registry</summary>
    public string? Basket
    {
        get => _basketSetting.GetValue(_registryProvider);

        set => _basketSetting.SetValue(_registryProvider, value);
    }

    /// <summary>SelectedTab in registry</summary>
    public string? SelectedTab
    {
        get => _selectedTabSetting.GetValue(_registryProvider);

        set => _selectedTabSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Get tab last category from registry.</summary>
    /// <param name="tabName">Name of the tab.</param>
    /// <returns>Category id or null.</returns>
    public int? GetTabLastCategory(string tabName)
    {
        // A blank tab name never touches the registry and always yields null.
        return tabName.IsNullOrWhiteSpace()
            ? null
            : GetTabLastCategorySetting(tabName).GetValue(_registryProvider);
    }

    /// <summary>Set tab last category into the registry.</summary>
    /// <param name="tabName">Name of the tab.</param>
    /// <param name="categoryId">The category id or null.</param>
    public void SetTabLastCategory(string tabName, int? categoryId)
    {
        // Writes for a blank tab name are ignored rather than creating a value named only by the
        // suffix.
        if (!tabName.IsNullOrWhiteSpace())
        {
            GetTabLastCategorySetting(tabName).SetValue(_registryProvider, categoryId);
        }
    }

    /// <summary>Gets instance of the tab last category setting by tab name.</summary>
    /// <param name="tabName">Name of the tab.</param>
    /// <returns>TabName_last_category registry setting.</returns>
    private RegistrySetting<int?> GetTabLastCategorySetting(string tabName)
    {
        // The value name is the tab name plus a suffix, so for a tab named Models the value is
        // Models_last_category.
        return _tabLastCategorySettings.GetOrAdd(tabName, _ => new RegistrySetting<int?>($"{tabName}_last_category", default(int?)));
    }

    /// <summary>Gets or sets a value indicating whether should copy textures from object to Fbx [CopyTextures in registry].</summary>
    public bool IsCopyTextures
    {
        get => _isCopyTexturesSetting.GetValue(_registryProvider);

        set => _isCopyTexturesSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether should use real scale for world map for MAX in File Lists [UseRealWorldMaps in registry].</summary>
    public bool IsUseRealWorld
    {
        get => _isUseRealWorldSetting.GetValue(_registryProvider);
        set => _isUseRealWorldSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether should use textures for viewport in File Lists [EnableTexturesInVP in registry].</summary>
    public bool IsEnableTexturesInVp
    {
        get => _isEnableTexturesInVpSetting.GetValue(_registryProvider);
        set => _isEnableTexturesInVpSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets the sort type [SortItemType in registry].</summary>
    /// <value>The sort type (recent, alphabetical, downloads, raiting).</value>
    public SortItemType SortItemType
    {
        // An unknown stored number falls back to the default sort item type, 3, rather than
        // throwing.
        get => _sortItemTypeSetting.GetValue(_registryProvider).ToEnum((SortItemType)_sortItemTypeSetting.DefaultValue);

        set => _sortItemTypeSetting.SetValue(_registryProvider, (int)value);
    }

    /// <summary>Gets or sets the sort type of vendors[SortVendorType in registry].</summary>
    /// <value>The sort type of vendors (rating, publish, alphabetical).</value>
    public SortVendorType SortVendorType
    {
        // An unknown stored number falls back to the default vendor sort, 1.
        get => _sortVendorTypeSetting.GetValue(_registryProvider).ToEnum((SortVendorType)_sortVendorTypeSetting.DefaultValue);

        set => _sortVendorTypeSetting.SetValue(_registryProvider, (int)value);
    }
    /// <summary>Gets or sets ShowMaterialMenu[ShowMaterialMenu in registry].</summary>
    /// <value>The ShowMaterialMenu.</value>
    public ShowMaterialType ShowMaterialType
    {
        // An unknown stored number falls back to the default material menu setting, 1.
        get => _showMaterialMenuSetting.GetValue(_registryProvider).ToEnum((ShowMaterialType)_showMaterialMenuSetting.DefaultValue);

        set => _showMaterialMenuSetting.SetValue(_registryProvider, (int)value);
    }

    /// <summary>Gets or sets CurrentDownloading[LastDialogCount in registry].</summary>
    /// <value>The CurrentDownloading.</value>
    public int CurrentDownloading
    {
        get => _currentDownloadingSetting.GetValue(_registryProvider);

        set => _currentDownloadingSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets On Moderation[OnModeration in registry].</summary>
    /// <value>The summary On Moderation.</value>
    public int OnModeration
    {
        get => _onModerationSetting.GetValue(_registryProvider);
        set => _onModerationSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets the size for the navigation in the main application window.</summary>
    /// <value>The size for the navigation.</value>
    public int NavigationSize
    {
        get => _navigationSizeSetting.GetValue(_registryProvider);
        set => _navigationSizeSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets the size for the collections in the main application window.</summary>
    /// <value>The size for the collections.</value>
    public int CollectionsSize
    {
        get => _collectionsSizeSetting.GetValue(_registryProvider);
        set => _collectionsSizeSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Top offset of the main application window.</summary>
    public int MainWindowTop
    {
        get => _mainWindowTopSetting.GetValue(_registryProvider);
        set => _mainWindowTopSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Left offset of the main application window.</summary>
    public int MainWindowLeft
    {
        get => _mainWindowLeftSetting.GetValue(_registryProvider);
        set => _mainWindowLeftSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Width of the main application window.</summary>
    public int MainWindowWidth
    {
        get => _mainWindowWidthSetting.GetValue(_registryProvider);
        set => _mainWindowWidthSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Height of the main application window.</summary>
    public int MainWindowHeight
    {
        get => _mainWindowHeightSetting.GetValue(_registryProvider);
        set => _mainWindowHeightSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether the main window has to be maximized.</summary>
    public bool IsMainWindowMaximized
    {
        get => _isMainWindowMaximizedSetting.GetValue(_registryProvider);
        set => _isMainWindowMaximizedSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets the top offset value of the ShowNextItemDialog.</summary>
    public int ShowNextItemTop
    {
        get => _showNextItemTopSetting.GetValue(_registryProvider);
        set => _showNextItemTopSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets the left offset value of the ShowNextItemDialog.</summary>
    public int ShowNextItemLeft
    {
        get => _showNextItemLeftSetting.GetValue(_registryProvider);
        set => _showNextItemLeftSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets the last active collection.</summary>
    public int ActiveCollection
    {
        get => _activeCollectionSetting.GetValue(_registryProvider);
        set => _activeCollectionSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the send item hint should not be shown.</summary>
    public bool IsDontShowOnSendToMaxDialog
    {
        get => _isDontShowOnSendToMaxDialogSetting.GetValue(_registryProvider);
        set => _isDontShowOnSendToMaxDialogSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets a value indicating whether has the large load items attention hint should not be shown.</summary>
    public bool IsDontShowLargeLoadItemsAttention
    {
        get => _isDontShowLargeLoadItemsAttentionSetting.GetValue(_registryProvider);
        set => _isDontShowLargeLoadItemsAttentionSetting.SetValue(_registryProvider, value);
    }

    /// <summary>Gets or sets the last news index.</summary>
    public int LastNewsIndex
    {
        get => _lastNewsIndexSetting.GetValue(_registryProvider);
        set => _lastNewsIndexSetting.SetValue(_registryProvider, value);
    }

    /// <summary> Last update of items </summary>
    public DateTime LastItemsUpdate
    {
        get
        {
            // A missing or unparsable value yields DateTime.MinValue, which callers can treat as
            // never updated.
            if (!DateTime.TryParse(_lastItemsUpdateSetting.GetValue(_registryProvider), out DateTime dateTime))
            {
                return DateTime.MinValue;
            }

            return dateTime;
        }

        // The date is written in the current culture and parsed back with the current culture, so
        // a change of system culture between writes and reads can make parsing fail and return
        // MinValue.
        set => _lastItemsUpdateSetting.SetValue(_registryProvider, value.ToString(CultureInfo.CurrentCulture));
    }

    /// <summary> Previous login email</summary>
    public string? LastUserEmail
    {
        get => _lastUserEmailSetting.GetValue(_registryProvider);
        set => _lastUserEmailSetting.SetValue(_registryProvider, value);
    }

    /// <summary> Last authorized user groups</summary>
    public string? LastUserGroups
    {
        get => _lastUserGroupsSetting.GetValue(_registryProvider);
        set => _lastUserGroupsSetting.SetValue(_registryProvider, value);
    }

    /// <summary> Язык (локаль) отображения пользовательского интерфейса. </summary>
    public CultureInfo Locale
    {
        // An empty stored value yields the invariant culture from GetCultureInfo.
        get => CultureInfo.GetCultureInfo(_localeSetting.GetValue(_registryProvider));
        set
        {
            // Writes only when the setting has not yet been read or the language actually changes,
            // which avoids a registry write on every assignment of the same locale.
            if (!_localeSetting.IsInitialized ||
                !_localeSetting.Value.IsMatchingIgnoreCase(value?.TwoLetterISOLanguageName))
            {
                // Only the two-letter language name is stored, so a culture such as en-GB is saved
                // as en; a null culture removes the value.
                _localeSetting.SetValueOrRemove(_registryProvider, value?.TwoLetterISOLanguageName, value is null);
            }
        }
    }
}
