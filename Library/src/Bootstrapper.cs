using Grace.DependencyInjection;
using Library.Analytics.Amplitude;
using Library.Analytics.Amplitude.Providers;
using Library.Analytics.Google;
using Library.Analytics.Impl.Amplitude;
using Library.Analytics.Impl.Amplitude.Providers;
using Library.Analytics.Impl.Google;
using Library.Analytics.Impl.Logger;
using Library.Analytics.Logger;
using Library.Analytics.Providers;
using Library.Api;
using Library.Api.BaseUrl;
using Library.Api.Images;
using Library.Api.ItemDownloaderApi;
using Library.Api.Ping;
using Library.Archives;
using Library.Common;
using Library.Data.CacheFolderProvider;
using Library.Data.Database;
using Library.Data.ImageValidator;
using Library.Data.Providers.Categories;
using Library.Data.Providers.Collections;
using Library.Data.Providers.Items;
using Library.Data.Providers.UserGroups;
using Library.Data.Providers.Vendors;
using Library.Data.Repository.Categories;
using Library.Data.Repository.Collections;
using Library.Data.Repository.Items;
using Library.Data.Repository.Vendors;
using Library.Grace;
using Library.Infrastructure.Identity;
using Library.Infrastructure.IO;
using Library.Infrastructure.Network;
using Library.Infrastructure.OperationSystem;
using Library.Logic.ApplicationInfo;
using Library.Logic.ApplicationMode;
using Library.Logic.Basket;
using Library.Logic.CacheFileProvider;
using Library.Logic.CategoriesSelector;
using Library.Logic.DownloadQueue;
using Library.Logic.ExceptionHandler;
using Library.Logic.Filters;
using Library.Logic.Filters.Impl;
using Library.Logic.FormFilter;
using Library.Logic.HashSumChecker;
using Library.Logic.ItemsApplicationModeApplyer;
using Library.Logic.ItemsFilterApplyer;
using Library.Logic.ItemsSelector;
using Library.Logic.ItemVersionHandler;
using Library.Logic.LimitHelpers;
using Library.Logic.Localization;
using Library.Logic.MaterialFilter;
using Library.Logic.Network;
using Library.Logic.News;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.ScriptGenerators;
using Library.Logic.SendToMax;
using Library.Logic.ShellExecutor;
using Library.Logic.Subscriptions;
using Library.Logic.TempFolderCleaner;
using Library.Logic.Updater;
using Library.Logic.Updater.Builders;
using Library.Logic.Updater.Checkers;
using Library.Logic.UpdateProviders;
using Library.Logic.Users;
using Library.Logic.VendorFilter;
using Library.OS.Processes;
using Library.OS.Registry;
using Library.OS.SendCommands;
using Library.Services.Categories;
using Library.Services.Collections;
using Library.Services.CryptHelper;
using Library.Services.Items;
using Library.Services.Network;
using Library.Services.News;
using Library.Services.Vendors;
using Library.Wpf.Helpers;
using Library.Wpf.PartedText.Builders;
using Library.Logic.Buttons;
using Library.Logic.DropFirstImage;
using Library.Logic.ImageDragAndDrop;
using Library.Logic.ItemDragAndDrop;
using Library.Logic.MaxVersionChecker;
using Library.Logic.Restart;

namespace Library
{
    /// <summary>
    /// Joins the classes of every part in one container, each as a single instance.
    /// </summary>
    public static class Bootstrapper
    {
        /// <param name="apiUrl">The one address of the API and the news, or null for the addresses of ConfigurationTokens.</param>
        public static DependencyInjectionContainer CreateContainer(string apiUrl)
        {
            var apiUrls = apiUrl == null ? ConfigurationTokens.BaseUrls : new[] { apiUrl };
            var newsUrls = apiUrl == null ? ConfigurationTokens.BaseNewsUrls : new[] { apiUrl };

            var container = new DependencyInjectionContainer();
            container.Configure(block =>
            {
                // Infrastructure and OS
                block.RegisterSingleton<IOsInfoProvider, OsInfoProvider>();
                block.RegisterSingleton<IIdentityProvider, IdentityProvider>();
                block.RegisterSingleton<IDirectoryProvider>(scope => new DirectoryProvider(ConfigurationTokens.LocalAppDataFolderName));
                block.RegisterSingleton<IFileProvider, FileProvider>();
                block.RegisterSingleton<IProcessRunner, ProcessRunner>();
                block.RegisterSingleton<INetworkChecker, NetworkChecker>();
                block.RegisterSingleton<ISimpleFileDownloader, SimpleFileDownloader>();
                block.RegisterSingleton<IRegistryProvider, RegistryProvider>();
                block.RegisterSingleton<IRegistryAppSettingsProvider, RegistryAppSettingsProvider>();
                block.RegisterSingleton<IProcessesProvider, ProcessesProvider>();
                block.RegisterSingleton<ISendCommandsProvider, SendCommandsProvider>();

                // Analytics
                block.RegisterSingleton<IGoogleTracker, GoogleTracker>();
                block.RegisterSingleton<ILogger, Logger>();
                block.RegisterSingleton<IUtmParametersProvider, UtmParametersProvider>();
                block.RegisterSingleton<AmplitudeTrackerOld>();
                block.RegisterSingleton<AmplitudeTrackerNew>();
                block.RegisterSingleton<IAmplitudeTracker, AmplitudeTracker>();

                // API
                block.RegisterSingleton<IPingApi>(scope => new PingApi(ConfigurationTokens.ApiKey));
                block.RegisterSingleton<IBaseUrlProvider>(scope => new BaseUrlProvider(scope.Locate<IPingApi>(), apiUrls));
                block.RegisterSingleton<IBaseNewsUrlProvider>(scope => new BaseNewsUrlProvider(scope.Locate<IPingApi>(), newsUrls));
                block.RegisterSingleton<IRequestErrorHandler, RequestErrorHandler>();
                block.RegisterSingleton<ILibraryApiClient, LibraryApiClient>();
                block.ExportFrom<ILibraryApiClient>()
                    .MemberAsSingleton(client => client.UpdateApi)
                    .MemberAsSingleton(client => client.UsersApi)
                    .MemberAsSingleton(client => client.ModelsApi)
                    .MemberAsSingleton(client => client.CategoriesApi)
                    .MemberAsSingleton(client => client.CollectionsApi)
                    .MemberAsSingleton(client => client.ItemsApi)
                    .MemberAsSingleton(client => client.NewsApi)
                    .MemberAsSingleton(client => client.PurchasesApi)
                    .MemberAsSingleton(client => client.SubscriptionsApi)
                    .MemberAsSingleton(client => client.VendorsApi)
                    .MemberAsSingleton(client => client.ComplaintsApi)
                    .MemberAsSingleton(client => client.UserGroupsApi);
                block.RegisterSingleton<IImageApi, ImageApi>();
                block.RegisterSingleton<IItemDownloaderApi, ItemDownloaderApi>();

                // Services
                block.RegisterSingleton<ICryptHelper, CryptHelper>();
                block.RegisterSingleton<INetworkCheckService, NetworkCheckService>();
                block.RegisterSingleton<IItemsService, ItemsService>();
                block.RegisterSingleton<ICollectionsService, CollectionsService>();
                block.RegisterSingleton<INewsService, NewsService>();
                block.RegisterSingleton<ICategoriesService, CategoriesService>();
                block.RegisterSingleton<IVendorsService, VendorsService>();
                block.RegisterSingleton<IFileDownloader, FileDownloader>();

                // Data
                block.RegisterSingleton<DatabaseProvider>(scope => new DatabaseProvider(ConfigurationTokens.LocalAppDataFolderName));
                block.RegisterSingleton<IDatabase>(scope => scope.Locate<DatabaseProvider>());
                block.RegisterSingleton<IImageValidator, ImageValidator>();
                block.RegisterSingleton<ICacheFolderProvider, CacheFolderProvider>();
                block.RegisterSingleton<IVendorsRepository, VendorsRepository>();
                block.RegisterSingleton<ICategoriesRepository, CategoriesRepository>();
                block.RegisterSingleton<IItemsRepository, ItemsRepository>();
                block.RegisterSingleton<ICollectionsRepository, CollectionsRepository>();
                block.RegisterSingleton<IVendorsProvider, VendorsProvider>();
                block.RegisterSingleton<ICategoriesProvider, CategoriesProvider>();
                block.RegisterSingleton<IItemsProvider, ItemsProvider>();
                block.RegisterSingleton<ICollectionsProvider, CollectionsProvider>();
                block.RegisterSingleton<IUserGroupsProvider, UserGroupsProvider>();
                block.RegisterSingleton<IArchiveExtractor, SevenZipArchiveExtractor>();
                block.RegisterSingleton<IPartedTextBuilder, PartedTextBuilder>();

                // Logic
                block.RegisterSingleton<IRegistrySettingsProvider, RegistrySettingsProvider>();
                block.RegisterSingleton<ExceptionHandler>();
                block.RegisterSingleton<IExceptionHandler>(scope => scope.Locate<ExceptionHandler>());
                block.RegisterSingleton<ITranslationService, TranslationService>();
                block.RegisterSingleton<ILanguageProvider>(scope => scope.Locate<ITranslationService>());
                block.RegisterSingleton<IEntryAssemblyProvider, EntryAssemblyProvider>();
                block.RegisterSingleton<IApplicationInfoProvider, ApplicationInfoProvider>();
                block.RegisterSingleton<IApplicationNameProvider>(scope => scope.Locate<IApplicationInfoProvider>());
                block.RegisterSingleton<IApplicationVersionProvider>(scope => scope.Locate<IApplicationInfoProvider>());
                block.RegisterSingleton<IApplicationModeProvider, ApplicationModeProvider>();
                block.RegisterSingleton<IUserProvider, UserProvider>();
                block.RegisterSingleton<ISubscriptionProvider, SubscriptionProvider>();
                block.RegisterSingleton<IDownloadTimeLimitHelper, DownloadTimeLimitHelper>();
                block.RegisterSingleton<IDownloadTotalLimitHelper, DownloadTotalLimitHelper>();
                block.RegisterSingleton<IHashSumChecker, HashSumChecker>();
                block.RegisterSingleton<IDownloadTaskQueue, DownloadTaskQueue>();
                block.RegisterSingleton<IItemVersionHandler, ItemVersionHandler>();
                block.RegisterSingleton<IUpdateProvidersService, UpdateProvidersService>();
                block.RegisterSingleton<IBasketService, BasketService>();
                block.RegisterSingleton<ICategoryDownloader, CategoryDownloader>();
                block.RegisterSingleton<INewsProvider, NewsProvider>();
                block.RegisterSingleton<IScriptGenerator, ScriptGenerator>();
                block.RegisterSingleton<ISendToMaxService, SendToMaxService>();
                block.RegisterSingleton<IShellExecutor, ShellExecutor>();
                block.RegisterSingleton<ITempFolderCleaner, TempFolderCleaner>();
                block.RegisterSingleton<IUpdateChecker, UpdateChecker>();
                block.RegisterSingleton<IUpdateNeededChecker, UpdateNeededChecker>();
                block.RegisterSingleton<IUpdateInfoBuilder, UpdateInfoBuilder>();
                block.RegisterSingleton<IVersionInfoBuilder, VersionInfoBuilder>();
                block.RegisterSingleton<IUpdateProvider, UpdateProvider>();
                block.RegisterSingleton<ICacheFileProvider, CacheFileProvider>();
                block.RegisterSingleton<IItemsApplicationModeApplyer, ItemsApplicationModeApplyer>();
                block.RegisterSingleton<IItemsFilterApplyer, ItemsFilterApplyer>();
                block.RegisterSingleton<IItemsSelector, ItemsSelector>();
                block.RegisterSingleton<ICategoriesSelector, CategoriesSelector>();
                block.RegisterSingleton<IFilterAddRejected, FilterAddRejected>();
                block.RegisterSingleton<IFilterAddRejectedVisible, FilterAddRejectedVisible>();
                block.RegisterSingleton<IFilterByAuthor, FilterByAuthor>();
                block.RegisterSingleton<IFilterByCategoriesQuery, FilterByCategoriesQuery>();
                block.RegisterSingleton<IFilterByDownloaded, FilterByDownloaded>();
                block.RegisterSingleton<IFilterByFree, FilterByFree>();
                block.RegisterSingleton<IFilterByGrade, FilterByGrade>();
                block.RegisterSingleton<IFilterByHasWebsite, FilterByHasWebsite>();
                block.RegisterSingleton<IFilterByItemsQuery, FilterByItemsQuery>();
                block.RegisterSingleton<IFilterByPaid, FilterByPaid>();
                block.RegisterSingleton<IFilterByPro, FilterByPro>();
                block.RegisterSingleton<IFilterByPurchased, FilterByPurchased>();
                block.RegisterSingleton<IFilterByTrianglesNumber, FilterByTrianglesNumber>();
                block.RegisterSingleton<IFilterByVendorKnown, FilterByVendorKnown>();
                block.RegisterSingleton<IFormFilter, FormFilter>();
                block.RegisterSingleton<IMaterialFilter, MaterialFilter>();
                block.RegisterSingleton<IVendorFilter, VendorFilter>();
                block.RegisterSingleton<IMaxVersionChecker, MaxVersionChecker>();
                block.RegisterSingleton<IButtonsInListPageVisibilityProvider, ButtonsInListPageVisibilityProvider>();
                block.RegisterSingleton<IButtonsInShowItemVisibilityProvider, ButtonsInShowItemVisibilityProvider>();
                block.RegisterSingleton<IDropFirstImageLockProvider, DropFirstImageLockProvider>();
                block.RegisterSingleton<IImageDragAndDropLockProvider, ImageDragAndDropLockProvider>();
                block.RegisterSingleton<IItemDragAndDropLockProvider, ItemDragAndDropLockProvider>();
                block.RegisterSingleton<ISendToMaxVisibilityProvider, SendToMaxVisibilityProvider>();
                block.RegisterSingleton<IDispatcherHelper, DispatcherHelperWrapper>();
                block.RegisterSingleton<IRestartProvider, RestartProvider>();
            });

            return container;
        }
    }
}
