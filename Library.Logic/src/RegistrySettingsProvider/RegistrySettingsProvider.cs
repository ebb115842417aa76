/*
 * Backs the settings properties with registry descriptors, one field per registry value name with
 * the default used when the value is absent, and every property read or write passes the single
 * injected registry provider to that field's descriptor. Per-tab "last category" descriptors are
 * created on demand and cached by tab name. Beyond the settings, the class rewrites the install
 * path to the running executable's folder, writes the keys that register the URL protocol for that
 * executable, and lists the stored settings while leaving out the email, the token and HardwareId.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using Library.Common;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Logic.ApplicationMode;
using Library.Logic.Comparers.Models;
using Library.Logic.Comparers.Vendors;
using Library.Logic.Enums;
using Library.OS.Registry;

namespace Library.Logic.RegistrySettingsProvider;

/// <summary>The class provides access to launch settings.</summary>
public partial class RegistrySettingsProvider: IRegistrySettingsProvider
{
    /// <summary>
    /// Every descriptor call in both halves of this partial class receives this provider, so all
    /// settings read from and write to the same registry source.
    /// </summary>
    private readonly IRegistryProvider _registryProvider;

    /// <summary>
    /// Only ResetInstallPath writes this value here; no property in this class reads it.
    /// </summary>
    private readonly RegistrySetting<string> _installPathSetting = new("InstallPath", default);
    private readonly RegistrySetting<bool> _isFirstStartSetting = new("IsFirstStart", true);
    private readonly RegistrySetting<bool> _isAnalyticsEnabledSetting = new("IsAnalyticsEnabled", true);
    private readonly RegistrySetting<bool> _isFirstDetectedBadMaxVersionSetting = new("IsFirstDetectedBadMaxVersion", true);
    /// <summary>
    /// Stored as an int and turned back into ApplicationModeType by ToEnum, with the default 1 cast
    /// to the enum as the fallback, so renumbering that enum changes how existing stored values are
    /// read.
    /// </summary>
    private readonly RegistrySetting<int> _applicationModeTypeSetting = new("ApplicationModeType", 1);
    private readonly RegistrySetting<bool> _isAppRestartedSetting = new("IsAppRestarted", false);
    private readonly RegistrySetting<bool> _isShowInstalledUpdateSetting = new("IsShowInstalledUpdate", false);
    private readonly RegistrySetting<bool> _isTopmostEnabledSetting = new("IsTopmostEnabled", false);
    private readonly RegistrySetting<bool> _isUploaderTopmostEnabledSetting = new("IsUploaderTopmostEnabled", false);

    private readonly RegistrySetting<string> _libraryPathSetting = new("LibraryPath", default);
    private readonly RegistrySetting<string> _modelSearchDirectorySetting = new("ModelSearchDirectory", default);
    private readonly RegistrySetting<string> _emailSetting = new("Email", default);
    private readonly RegistrySetting<bool> _isShowLargeImageSetting = new("IsShowLargeImage", default);
    private readonly RegistrySetting<bool> _isShowAllVendorsSetting = new("IsShowAllVendors", true);
    private readonly RegistrySetting<string> _tokenSetting = new("Token", default);
    private readonly RegistrySetting<int> _selectedCategorySetting = new("Category", 0);
    private readonly RegistrySetting<int> _uploaderSelectedVendorSetting = new("UploaderVendor", 0);
    private readonly RegistrySetting<int> _uploaderSelectedCategorySetting = new("UploaderCategory", 0);

    private readonly RegistrySetting<bool> _isLastSubscriptionInitialSetting = new("IsLastSubscriptionInitial", false);
    private readonly RegistrySetting<bool> _isFirstRunLoginDialogShowedSetting = new("IsFirstRunLoginDialogShowed", false);
    private readonly RegistrySetting<bool> _isShowMaxBadVersionWarningDisabledSetting = new("IsShowMaxBadVersionWarningDisabled", false);
    private readonly RegistrySetting<bool> _isEmailConfirmedSetting = new("IsEmailConfirmed", false);

    private readonly RegistrySetting<string> _basketSetting = new("Basket", default);

    private readonly RegistrySetting<string> _selectedTabSetting = new("SelectedTab", default);

    private readonly RegistrySetting<bool> _isCopyTexturesSetting = new("СopyTextures", false);
    private readonly RegistrySetting<bool> _isUseRealWorldSetting = new("UseRealWorldMaps", true);
    private readonly RegistrySetting<bool> _isEnableTexturesInVpSetting = new("EnableTexturesInVP", true);
    /// <summary>
    /// Like the vendor and material settings below, the sort type is kept as its enum's int value,
    /// and the default is the fallback when ToEnum cannot map the stored number.
    /// </summary>
    private readonly RegistrySetting<int> _sortItemTypeSetting = new("SortItemType", 3);
    private readonly RegistrySetting<int> _sortVendorTypeSetting = new("SortVendorType", 1);
    private readonly RegistrySetting<int> _showMaterialMenuSetting = new("ShowMaterialMenu", 1);
    private readonly RegistrySetting<int> _onModerationSetting = new("OnModeration", 0);
    private readonly RegistrySetting<int> _currentDownloadingSetting = new("LastDialogCount", 0);

    private readonly RegistrySetting<int> _navigationSizeSetting = new("NavigationSize", 230);
    private readonly RegistrySetting<int> _collectionsSizeSetting = new("CollectionsSize", 150);
    /// <summary>
    /// Defaults for the first layout of the main window: left and top offsets of 50, a width of
    /// 1020 and a height of 660, in the same units the window code stores back.
    /// </summary>
    private readonly RegistrySetting<int> _mainWindowTopSetting = new("MainWindowTop", 50);
    private readonly RegistrySetting<int> _mainWindowLeftSetting = new("MainWindowLeft", 50);
    private readonly RegistrySetting<int> _mainWindowWidthSetting = new("MainWindowWidth", 1020);
    private readonly RegistrySetting<int> _mainWindowHeightSetting = new("MainWindowHeight", 660);
    private readonly RegistrySetting<bool> _isMainWindowMaximizedSetting = new("IsMainWindowMaximized", false);
    private readonly RegistrySetting<int> _showNextItemTopSetting = new("ShowNextItemTop", ConfigurationTokens.ShowNextItemDialogTopOffset);
    private readonly RegistrySetting<int> _showNextItemLeftSetting = new("ShowNextItemLeft", ConfigurationTokens.ShowNextItemDialogLeftOffset);
    private readonly RegistrySetting<int> _activeCollectionSetting = new("ActiveCollection", 0);

    private readonly RegistrySetting<bool> _isDontShowOnSendToMaxDialogSetting = new("DontShowOnSendToMaxDialog", false);
    private readonly RegistrySetting<bool> _isDontShowLargeLoadItemsAttentionSetting = new("IsDontShowLargeLoadItemsAttention", false);

    private readonly RegistrySetting<int> _lastNewsIndexSetting = new("LastNewsIndex", -1);

    /// <summary>
    /// Kept as text; LastItemsUpdate writes it with the current culture and parses it with
    /// DateTime.TryParse, so a missing or unparsable value reads as DateTime.MinValue.
    /// </summary>
    private readonly RegistrySetting<string> _lastItemsUpdateSetting = new("LastItemsUpdate", default);
    private readonly RegistrySetting<string> _lastUserEmailSetting = new("LastUserEmail", default);
    private readonly RegistrySetting<string> _lastUserGroupsSetting = new("LastUserGroups", default);
    /// <summary>
    /// The empty default goes to CultureInfo.GetCultureInfo in the Locale getter, which returns the
    /// invariant culture for an empty name; the setter stores only the two-letter ISO language
    /// name, or removes the value when given null.
    /// </summary>
    private readonly RegistrySetting<string> _localeSetting = new("Locale", string.Empty);

    private readonly RegistrySetting<bool> _isDontShowDropHintSetting = new("IsDontShowDropHint", false);
    private readonly RegistrySetting<bool> _isDontShowTopmostSetting = new("IsDontShowTopmost", false);
    private readonly RegistrySetting<bool> _isDontShowTrialEnded = new("IsDontShowTrialEnded", false);
    private readonly RegistrySetting<bool> _isDontShowOnboarding = new("IsDontShowOnboarding", false);
    private readonly RegistrySetting<bool> _isDontShowColorSearch = new("IsDontShowColorSearch", false);

    /// <summary>
    /// Cache of per-tab descriptors keyed by tab name; GetOrAdd stores one instance per name, each
    /// addressing the registry value "{tabName}_last_category", e.g. tab "Models" maps to
    /// "Models_last_category".
    /// </summary>
    private readonly ConcurrentDictionary<string, RegistrySetting<int?>> _tabLastCategorySettings = new();

    /// <summary>Inits a new instance of the <see cref="RegistrySettingsProvider" /> class.</summary>
    /// <param name="registryProvider">The registry provider is containing source of registry parameters.</param>
    public RegistrySettingsProvider(IRegistryProvider registryProvider)
    {
        _registryProvider = registryProvider;
    }

    /// <summary>Resets the installation path to the default value (to the current program path).</summary>
    public void ResetInstallPath()
    {
        // GetEntryAssembly can return null, which the null-conditional turns into a null path, so
        // the check below must run before the path is used.
        var path = Assembly.GetEntryAssembly()?.Location;
        if (path.IsSignificant())
        {
            // Stores only the folder, e.g. an executable at C:\App\Library.exe gives C:\App.
            _installPathSetting.SetValue(_registryProvider, Path.GetDirectoryName(path));
        }
    }

    /// <summary>
    /// Resets the url protocol for library themes
    /// </summary>
    public void ResetUrlProtocol()
    {
        var path = Assembly.GetEntryAssembly()?.Location;
        // Without an executable path nothing is registered, because the icon and open-command
        // values below are built from it.
        if (path.IsNullOrEmpty())
        {
            return;
        }

        // Each result is discarded, so the method reports nothing to its caller and goes on to the
        // next write whatever the outcome; the empty value name addresses the key's default value.
        _ = _registryProvider.TrySetValue(RegistryTokens.RegistryUrlProtocolKey, string.Empty, RegistryTokens.RegistryUrlProtocolValue, Microsoft.Win32.RegistryValueKind.String);
        _ = _registryProvider.TrySetValue(RegistryTokens.RegistryUrlProtocolKey, RegistryTokens.RegistryUrlProtocolSubKeyName, string.Empty, Microsoft.Win32.RegistryValueKind.String);
        // The executable path is formatted into the icon template, so the icon follows the current
        // executable location.
        _ = _registryProvider.TrySetValue(RegistryTokens.RegistryUrlProtocolDefaultIconKey, string.Empty, string.Format(RegistryTokens.RegistryUrlProtocolDefaultIconValue, path), Microsoft.Win32.RegistryValueKind.String);
        _ = _registryProvider.TrySetValue(RegistryTokens.RegistryUrlProtocolShellKey, string.Empty, string.Empty, Microsoft.Win32.RegistryValueKind.String);
        _ = _registryProvider.TrySetValue(RegistryTokens.RegistryUrlProtocolShellOpenKey, string.Empty, string.Empty, Microsoft.Win32.RegistryValueKind.String);
        // The open command is built from the executable path; the shell runs this command when a
        // link using the registered protocol is opened.
        _ = _registryProvider.TrySetValue(RegistryTokens.RegistryUrlProtocolShellOpenCommandKey, string.Empty, string.Format(RegistryTokens.RegistryUrlProtocolShellOpenCommandValue, path), Microsoft.Win32.RegistryValueKind.String);
    }

    /// <summary>Gets all registry values.</summary>
    /// <returns>The result of searched registry values.</returns>
    public TryResult<RegistryRecord[]> GetAllPublicRecords()
    {
        // Reads every value under the settings key, then drops email, token and HardwareId entries
        // by case-insensitive name comparison before returning the rest as an array.
        return _registryProvider
            .TryGetValues(RegistryTokens.RegistrySettingsKey)
            .ChangePayload(records => records
                .Where(record => !record.Key.Equals(_emailSetting.RegistryKey, StringComparison.OrdinalIgnoreCase) && // Hide email
                    !record.Key.Equals(_tokenSetting.RegistryKey, StringComparison.OrdinalIgnoreCase) && // Hide tokens
                    !record.Key.Equals("HardwareId", StringComparison.OrdinalIgnoreCase)) // Hide hardwareId
                .ToArray());
    }
}
