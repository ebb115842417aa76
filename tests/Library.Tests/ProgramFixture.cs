using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Grace.DependencyInjection;
using Library.Archives;
using Library.Data.Database;
using Library.Domain.DTO;
using Library.Domain.Models;
using Library.Logic.ApplicationInfo;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.UpdateProviders;
using Library.Services.Items;
using LibraryServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Library.Tests
{
    /// <summary>
    /// The program's container pointed at the replacement server, with its data in a temporary folder and the
    /// user of the seed signed in; analytics hits go to the server through the proxy of the run.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        static ProgramFixture()
        {
            // the log's folder is fixed once in a process: the run's own, not a fixture's folder
            RuntimeHelpers.RunClassConstructor(typeof(Library.Analytics.Impl.Logger.Logger).TypeHandle);
        }

        public ProgramFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "library-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Server = new Server();
            Server.Start();
            Environment.SetEnvironmentVariable("http_proxy", Server.BaseUrl);
            Environment.SetEnvironmentVariable("no_proxy", "localhost");

            Container = CreateContainer();
            Settings = Locate<IRegistrySettingsProvider>();
            Settings.LibraryPath = Path.Combine(Folder, "Library");
            Settings.Email = ServerFixture.Email;
            Settings.Token = Locate<Library.Api.Users.IUsersApi>().LoginAsync(ServerFixture.Email, ServerFixture.Password, "hardware", "en").Result.Result;
            Locate<DatabaseProvider>().InitializeDatabaseAsync().Wait();
            Locate<IUpdateProvidersService>().InitializeAllAsync().Wait();
        }

        public string Folder { get; }
        public Server Server { get; }
        public DependencyInjectionContainer Container { get; }
        public IRegistrySettingsProvider Settings { get; }

        public T Locate<T>() => Container.Locate<T>();

        /// <summary>
        /// A container as the program makes it, as at a restart of the program.
        /// </summary>
        public DependencyInjectionContainer CreateContainer()
        {
            var container = Bootstrapper.CreateContainer(Server.BaseUrl);
            container.Configure(block => block.ExportInstance<IEntryAssemblyProvider>(new ProgramAssembly()));
            return container;
        }

        public async Task SyncAsync()
        {
            var result = await Locate<IUpdateProvidersService>().UpdateAllAsync(Settings.Email, Settings.Token);
            Assert.False(result.IsFaulted, result.Exception?.ToString());
        }

        /// <summary>
        /// Uploads an item of the signed-in user into the scripts category through the program's items service: a model
        /// archive and a main image, a PNG unless other bytes are given.
        /// </summary>
        public async Task<ItemDto> UploadAsync(string name, byte[] image = null)
        {
            var archive = (await Locate<IArchiveExtractor>().CompressAsync(null, new[] { new FileByContent { DestinationFileName = name + ".max", SourceFileContent = new byte[] { 5, 6, 7 } } })).Value;
            var imageFile = Path.Combine(Folder, name + ".png");
            File.WriteAllBytes(imageFile, image ?? new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var uploaded = await Locate<IItemsService>().UploadItemAsync(new UploaderModelItem { Name = name, CategoryId = 3, VendorId = 1, Type = ItemType.Model, Path = archive, Image = imageFile }, Settings.Token);
            File.Delete(archive);
            Assert.False(uploaded.IsFaulted, uploaded.Exception?.ToString());
            return uploaded.Value;
        }

        public void Dispose()
        {
            Container.Dispose();
            Server.Dispose();
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// The program's assembly, which the test host's domain lacks as its entry assembly.
        /// </summary>
        private sealed class ProgramAssembly : IEntryAssemblyProvider
        {
            public System.Runtime.InteropServices._Assembly Get() => typeof(Program).Assembly;
        }
    }
}
