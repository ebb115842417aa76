using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Library.Common;
using Library.Data.Providers.Collections;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Infrastructure.Extensions;
using Library.Logic.ApplicationMode;
using Library.Logic.CacheFileProvider;
using Library.Logic.DownloadQueue;
using Library.Logic.ExceptionHandler;
using Library.Logic.HashSumChecker;
using Library.Logic.MaxVersionChecker;
using Library.Logic.Network;
using Library.Logic.News;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.ScriptGenerators;
using Library.Logic.ScriptGenerators.Enums;
using Library.Logic.ShellExecutor;
using Library.Logic.TempFolderCleaner;
using Library.Logic.UpdateProviders;
using Library.Logic.Updater.Checkers;
using Library.OS.Registry;
using Library.Services.Network;
using Library.Wpf.PartedText.TextParts;
using Microsoft.Win32;
using Xunit;

namespace Library.Tests.Logic
{
    public class LogicTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture _program;

        public LogicTests(ProgramFixture program)
        {
            _program = program;
        }

        private async Task<ModelItem> DownloadAsync(string id)
        {
            await _program.SyncAsync();
            var item = (await _program.Locate<IItemsProvider>().GetItemByIdAsync(id)).Value;
            await _program.Locate<IDownloadTaskQueue>().AddTaskAsync(item, false);
            Assert.Equal(ItemState.Cached, item.State);
            return item;
        }

        [Fact]
        public void TypedSettingsAreWrittenReadBackAndCleared()
        {
            var registry = _program.Locate<IRegistryProvider>();
            _program.Settings.NavigationSize = 321;
            _program.Settings.IsTopmostEnabled = true;
            _program.Settings.Locale = System.Globalization.CultureInfo.GetCultureInfo("ru-RU");

            var reread = new RegistrySettingsProvider(registry);
            Assert.Equal((321, true, "ru"), (reread.NavigationSize, reread.IsTopmostEnabled, reread.Locale.Name));

            _program.Settings.Locale = null;
            Assert.False(registry.TryGetValue(RegistryTokens.RegistrySettingsKey, "Locale").IsFound);
            Assert.Equal(string.Empty, new RegistrySettingsProvider(registry).Locale.Name);

            registry.TrySetValue(RegistryTokens.RegistrySettingsKey, "NavigationSize", "not a number", RegistryValueKind.String);
            Assert.Equal(230, new RegistrySettingsProvider(registry).NavigationSize);
        }

        [Fact]
        public void PublicRecordsHideTheUser()
        {
            var records = _program.Settings.GetAllPublicRecords().Value.Select(r => r.Key).ToList();
            Assert.Contains("LibraryPath", records);
            Assert.DoesNotContain("Token", records);
            Assert.DoesNotContain("Email", records);
        }

        [Fact]
        public void ApplicationModeIsSavedAndAnnounced()
        {
            var modes = _program.Locate<IApplicationModeProvider>();
            var changes = 0;
            modes.ApplicationModeChanged += (s, e) => changes++;
            modes.SetApplicationMode(ApplicationModeType.Moderation);
            Assert.Equal(1, changes);
            Assert.Equal(ApplicationModeType.Moderation, new RegistrySettingsProvider(_program.Locate<IRegistryProvider>()).ApplicationModeType);
            modes.SetApplicationMode(ApplicationModeType.Mode3D);
        }

        [Fact]
        public async Task UpdateIsFoundAndItsInstallerDownloaded()
        {
            var update = (await _program.Locate<IUpdateChecker>().GetUpdateInfoAsync(ServerFixture.Email)).Value;
            Assert.Equal("2.0.0.0", update.Version.ToString());
            Assert.Equal("Новая версия\nисправления", update.Description);
            var checker = _program.Locate<IUpdateNeededChecker>();
            Assert.True(checker.CheckIsUpdateNeeded(new Library.Logic.Updater.Models.VersionInfo(1, 9, 9, 9), update));
            Assert.False(checker.CheckIsUpdateNeeded(new Library.Logic.Updater.Models.VersionInfo(2, 0, 0, 0), update));

            var installer = Path.Combine(_program.Folder, "Setup.exe");
            Assert.False((await _program.Locate<IFileDownloader>().TryDownloadFileAsync(update.Path, installer, true)).IsFaulted);
            Assert.Equal("installer 2.0.0.0", File.ReadAllText(installer));
        }

        [Fact]
        public async Task NewsDescriptionsAreCutIntoTextAndLinks()
        {
            var news = (await _program.Locate<INewsProvider>().GetNewsAsync(0, null)).Value;
            Assert.Equal(1, news.ModalNewsInfo.Index);
            Assert.Equal(2, news.PopupNewsInfo.Index);
            Assert.Null(news.HorizontalNewsInfo);
            Assert.Equal(_program.Server.BaseUrl + "news/1.png", news.ModalNewsInfo.Image);
            var parts = news.ModalNewsInfo.EnglishDescription.ToArray();
            Assert.Equal("New version: ", Assert.IsType<TextPart>(parts[0]).Text);
            Assert.Equal("https://site.example/new", Assert.IsType<LinkPart>(parts[1]).Link);

            Assert.True((await _program.Locate<INewsProvider>().GetMaintenanceNewsAsync(4)).IsFaulted);
        }

        [Fact]
        public async Task NoMaintenanceNewsIsNoNews()
        {
            var maintenance = await _program.Locate<INewsProvider>().GetMaintenanceNewsAsync(0);
            Assert.True(maintenance.IsFaulted);
        }

        [Fact]
        public async Task MaxScriptIsMadeForAnItemAndCleanedUp()
        {
            var chair = await DownloadAsync(Seed.Chair);
            var script = (await _program.Locate<IScriptGenerator>().GenerateAsync(chair, ItemUseType.SendTo3dsMax)).Value;
            var text = File.ReadAllText(script);
            Assert.Contains($"@\"{Path.Combine(_program.Settings.LibraryPath, "Cache", Seed.Chair, "Chair.max")}\"", text);
            Assert.Contains("\"send\"", text);
            Assert.Contains("\"Model\"", text);

            var vendorItem = new ModelItem { Id = "x", Type = ItemType.Asset };
            Assert.True((await _program.Locate<IScriptGenerator>().GenerateAsync(vendorItem, ItemUseType.DragAndDrop)).IsFaulted);
            Assert.True((await _program.Locate<IScriptGenerator>().GenerateAsync(chair, (ItemUseType)99)).IsFaulted);

            _program.Locate<ITempFolderCleaner>().Execute();
            Assert.False(File.Exists(script));
        }

        [Fact]
        public void MaxVersionsAreChecked()
        {
            var checker = _program.Locate<IMaxVersionChecker>();
            Assert.True(checker.IsSupportedVersion("2016 - 64bit"));
            Assert.True(checker.IsSupportedVersion("2012 - 32bit"));
            Assert.False(checker.IsSupportedVersion("2016 - 32bit"));
            Assert.False(checker.IsSupportedVersion("2009 - 64bit"));
            Assert.False(checker.IsSupportedVersion("version 2020 - 64bit"));
            Assert.False(checker.IsSupportedVersion("2012 - 32bit and more"));
        }

        [Fact]
        public async Task DeletedItemLeavesServerCollectionsFilesAndCache()
        {
            var token = _program.Settings.Token;
            var own = await DownloadAsync((await _program.UploadAsync("Own")).Id);
            var collection = (await _program.Locate<ICollectionsProvider>().AddCollectionAsync(token, "Mine")).Value;
            await _program.Locate<ICollectionsProvider>().AddCollectionItemAsync(token, collection.Id, own.Id);

            Assert.False((await _program.Locate<IUpdateProvidersService>().DeleteItemAsync(own, token)).IsFaulted);
            Assert.True((await _program.Locate<IItemsProvider>().GetItemByIdAsync(own.Id)).IsFaulted);
            Assert.Empty((await _program.Locate<ICollectionsProvider>().GetCollectionAsync(collection.Id)).Value.Items);
            Assert.False(Directory.Exists(Path.Combine(_program.Settings.LibraryPath, "Cache", own.Id)) && Directory.EnumerateFiles(Path.Combine(_program.Settings.LibraryPath, "Cache", own.Id)).Any());
            Assert.True((await _program.Locate<Services.Items.IItemsService>().GetItemAsync(own.Id, token)).IsFaulted);
        }

        [Fact]
        public async Task CategoryIsExportedWithItsImages()
        {
            await _program.SyncAsync();
            var folder = Path.Combine(_program.Folder, "Export");
            var furniture = (await _program.Locate<Library.Data.Providers.Categories.ICategoriesProvider>().GetItemByIdAsync(1)).Value;
            var states = await _program.Locate<ICategoryDownloader>().DownloadCategoryAsync(furniture, folder, true, false, false, 2);

            Assert.Equal(new[] { Seed.Lamp, Seed.Chair }, states.Select(s => s.Item.Id));
            // the professional lamp's link is refused on the seed's initial tariff, so it fails and has no files
            Assert.Equal(new[] { ItemState.DownloadingError, ItemState.Completed }, states.Select(s => s.ItemState).ToArray());
            Assert.Single(Directory.GetFiles(folder, "*.7z", SearchOption.AllDirectories));
            Assert.Equal(2, Directory.GetFiles(folder, "*.png", SearchOption.AllDirectories).Count(f => Path.GetFileName(Path.GetDirectoryName(f)) == "images"));

            // exported again without overwriting, the chair keeps its archive and main image
            states = await _program.Locate<ICategoryDownloader>().DownloadCategoryAsync(furniture, folder, false, false, false, 2);
            Assert.EndsWith(".7z", states[1].ResultFolder);
        }

        [Fact]
        public async Task CachedImagesAreRemovedAndHashesChecked()
        {
            var chair = await DownloadAsync(Seed.Chair);
            Assert.False((await _program.Locate<IItemsProvider>().DownloadImageAsync(chair, Domain.Enums.ImageSize.Small)).IsFaulted);
            Assert.True(File.Exists(chair.MainImage.SmallImage));

            await _program.Locate<ICacheFileProvider>().RemoveImagesInCacheAsync();
            for (var wait = 0; wait < 50 && File.Exists(chair.MainImage.SmallImage); wait++) await Task.Delay(100);
            Assert.False(File.Exists(chair.MainImage.SmallImage));
            Assert.True(File.Exists(Path.Combine(_program.Settings.LibraryPath, "Cache", Seed.Chair, "Chair.max")));

            var file = Path.Combine(_program.Folder, "hashed");
            File.WriteAllText(file, "abc");
            var hashes = _program.Locate<IHashSumChecker>();
            Assert.True(hashes.CheckFile(file, "900150983CD24FB0D6963F7D28E17F72").Value);
            Assert.False(hashes.CheckFile(file, "00000000000000000000000000000000").Value);
            Assert.True(hashes.CheckFile(Path.Combine(_program.Folder, "missing"), "00").IsFaulted);
        }

        [Fact]
        public void ShellExecutorHandsAFailedStartToTheExceptionHandler()
        {
            Exception notified = null;
            _program.Locate<ExceptionHandler>().Notified += (s, e) => notified = e;
            _program.Locate<IShellExecutor>().Execute(Path.Combine(_program.Folder, "no such program"), "");
            Assert.NotNull(notified);
        }
    }
}
