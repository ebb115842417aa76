using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Grace.DependencyInjection;
using Library._3dsMax.Logic1;
using Library.Api.Users;
using Library.Common;
using Library.Data.Database;
using Library.Data.Providers.Categories;
using Library.Data.Providers.Items;
using Library.Data.Providers.Vendors;
using Library.Infrastructure.Extensions;
using Library.Infrastructure.Identity;
using Library.Logic.DownloadQueue;
using Library.Logic.ExceptionHandler;
using Library.Logic.Localization;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.UpdateProviders;

namespace Library
{
    /// <summary>
    /// The start of the library: registers itself as the handler of Hamster: links, opens the database and the
    /// caches, then either syncs the catalogue for the user of the settings or downloads the item of the link
    /// it is given. Its console shows what it did and what failed.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The setting of the run that points the API and the news at one address.
        /// </summary>
        public const string ApiUrlVariable = "LIBRARY_API_URL";

        public static int Main(string[] args)
        {
            using (var container = Bootstrapper.CreateContainer(Environment.GetEnvironmentVariable(ApiUrlVariable)))
            {
                return RunAsync(container, args).GetAwaiter().GetResult();
            }
        }

        /// <param name="args">A Hamster://DownloadItem?id= link, or --login with an email and a password, or nothing.</param>
        public static async Task<int> RunAsync(IExportLocatorScope scope, string[] args)
        {
            scope.Locate<ExceptionHandler>().Notified += (sender, exception) => Console.Error.WriteLine($"Failed: {exception.Message}");
            var settings = scope.Locate<IRegistrySettingsProvider>();
            settings.ResetInstallPath();
            settings.ResetUrlProtocol();
            if (!settings.LibraryPath.IsSignificant())
            {
                settings.LibraryPath = Path.Combine(scope.Locate<Infrastructure.IO.IDirectoryProvider>().GetLocalAppDataFolder(), "Library");
            }

            Console.WriteLine($"Registered as the handler of {ConfigurationTokens.CommandPrefix} links; library folder {settings.LibraryPath}");

            await scope.Locate<DatabaseProvider>().InitializeDatabaseAsync().ConfigureAwait(false);
            var updates = scope.Locate<IUpdateProvidersService>();
            var initialized = await updates.InitializeAllAsync().ConfigureAwait(false);
            if (initialized.IsFaulted)
            {
                Console.WriteLine($"The local catalogue is empty or unreadable: {initialized.Exception?.Message}");
            }

            if (args.Length == 3 && args[0] == "--login")
            {
                return await LogInAsync(scope, settings, args[1], args[2]).ConfigureAwait(false);
            }

            var link = args.FirstOrDefault(arg => arg.StartsWith(ConfigurationTokens.CommandPrefix, StringComparison.OrdinalIgnoreCase));
            return link == null
                ? await SyncAsync(scope, settings, updates).ConfigureAwait(false)
                : await DownloadAsync(scope, link).ConfigureAwait(false);
        }

        private static async Task<int> LogInAsync(IExportLocatorScope scope, IRegistrySettingsProvider settings, string email, string password)
        {
            var hardwareId = await scope.Locate<IIdentityProvider>().GetHardwareIdAsync().ConfigureAwait(false);
            var login = await scope.Locate<IUsersApi>().LoginAsync(email, password, hardwareId, scope.Locate<ITranslationService>().GetLanguage()).ConfigureAwait(false);
            if (login.Status == Api.Base.ResponseStatus.Error)
            {
                Console.Error.WriteLine($"Failed to log in: {login.Error}");
                return 1;
            }

            settings.Email = email;
            settings.Token = login.Result;
            Console.WriteLine($"Logged in as {email}");
            return 0;
        }

        private static async Task<int> SyncAsync(IExportLocatorScope scope, IRegistrySettingsProvider settings, IUpdateProvidersService updates)
        {
            var synced = await updates.UpdateAllAsync(settings.Email, settings.Token).ConfigureAwait(false);
            if (synced.IsFaulted)
            {
                Console.Error.WriteLine($"Failed to sync the catalogue: {synced.Exception?.Message}");
                return 1;
            }

            var vendors = await scope.Locate<IVendorsProvider>().GetItemsAsync().ConfigureAwait(false);
            var categories = await scope.Locate<ICategoriesProvider>().GetAllItemsAsync().ConfigureAwait(false);
            var items = await scope.Locate<IItemsProvider>().GetItemsAsync().ConfigureAwait(false);
            Console.WriteLine($"Catalogue synced for {settings.Email ?? "a guest"}: {vendors.Value.Count} vendors, {categories.Value.Count} categories, {items.Value.Count} items");
            return 0;
        }

        /// <summary>
        /// Downloads the item of a Hamster://DownloadItem?id= link through the queue and waits until it is done.
        /// </summary>
        private static async Task<int> DownloadAsync(IExportLocatorScope scope, string link)
        {
            var uri = new Uri(link);
            var id = HttpUtility.ParseQueryString(uri.Query)["id"];
            if (!uri.Host.IsEqualsIgnoreCase(DownloadItemService.DownloadItemCommand) || !id.IsSignificant())
            {
                Console.Error.WriteLine($"Unknown command: {link}");
                return 1;
            }

            var item = await scope.Locate<IItemsProvider>().GetItemByIdAsync(id).ConfigureAwait(false);
            if (item.IsFaulted)
            {
                Console.Error.WriteLine($"Failed to download {id}: {item.Exception.Message}");
                return 1;
            }

            await scope.Locate<IDownloadTaskQueue>().AddTaskAsync(item.Value, true).ConfigureAwait(false);
            Console.WriteLine($"Item {id}: {item.Value.State}");
            return item.Value.State == Domain.Models.ItemState.Cached ? 0 : 1;
        }
    }
}
