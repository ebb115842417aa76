using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;
using System.Xml.Linq;
using Library._3dsMax.Logic1;
using Library.Common;
using Library.Data.Providers.Items;
using Library.Data.Repository.Items;
using Library.Domain.Entities;
using Library.Domain.Models;
using Library.Logic.DownloadQueue;
using Library.Logic.LimitHelpers;
using Library.Logic.Subscriptions;
using Library.OS.Registry;
using Xunit;

namespace Library.Tests.Start
{
    public class StartTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture _program;

        public StartTests(ProgramFixture program)
        {
            _program = program;
        }

        private static string ProgramPath => new Uri(typeof(Program).Assembly.CodeBase).LocalPath;

        private (int Code, string Output) RunProgram(string argument)
        {
            var start = new ProcessStartInfo("mono", $"\"{ProgramPath}\" \"{argument}\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables[Program.ApiUrlVariable] = _program.Server.BaseUrl;
            start.EnvironmentVariables["XDG_DATA_HOME"] = _program.Folder;
            using var process = Process.Start(start);
            var errors = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd() + errors.Result;
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        private async Task<Item> StoredAsync(string id) =>
            (await _program.Locate<IItemsRepository>().GetItemsByIdAsync(new[] { id })).Value.Single();

        [Fact]
        public async Task TheProgramRegistersItselfAndDownloadsTheItemOfALink()
        {
            await _program.SyncAsync();
            var (code, output) = RunProgram($"{ConfigurationTokens.CommandPrefix}//{DownloadItemService.DownloadItemCommand}?id={Seed.Chair}");

            Assert.True(code == 0, output);
            Assert.Equal(Item.DownloadingStates.AlreadyLoaded, (await StoredAsync(Seed.Chair)).State);
            Assert.True(File.Exists(Path.Combine(_program.Settings.LibraryPath, "Cache", Seed.Chair, "Chair.max")));
            Assert.True(File.Exists(Path.Combine(_program.Settings.LibraryPath, "Cache", Seed.Chair, "maps", "wood.jpg")));
            var command = _program.Locate<IRegistryProvider>().TryGetValue(RegistryTokens.RegistryUrlProtocolShellOpenCommandKey, string.Empty).Value;
            Assert.Equal($"\"{ProgramPath}\" \"%1\"", command);
        }

        [Fact]
        public async Task AWrongHashOrAFailedDownloadLeavesAnErrorState()
        {
            await _program.SyncAsync();
            foreach (var id in new[] { Seed.Vase, Seed.Shelf })
            {
                var item = (await _program.Locate<IItemsProvider>().GetItemByIdAsync(id)).Value;
                await _program.Locate<IDownloadTaskQueue>().AddTaskAsync(item, false);
                Assert.Equal(ItemState.DownloadingError, item.State);
                Assert.Equal(Item.DownloadingStates.GettingDownloadingLinkError, (await StoredAsync(id)).State);
                Assert.Empty(Directory.GetFiles(Path.Combine(_program.Settings.LibraryPath, "Cache", id)));
            }
        }

        [Fact]
        public async Task APaidItemIsRefusedUntilItIsBought()
        {
            await _program.SyncAsync();
            var items = _program.Locate<IItemsProvider>();
            var queue = _program.Locate<IDownloadTaskQueue>();
            var limits = new ILimitHelper[] { _program.Locate<IDownloadTimeLimitHelper>(), _program.Locate<IDownloadTotalLimitHelper>() };
            async Task<int[]> CountsAsync()
            {
                foreach (var limit in limits) await limit.IsLimitExpiredAsync();
                return await Task.WhenAll(limits.Select(limit => limit.GetCurrentCountAsync()));
            }

            var counts = await CountsAsync();

            var table = (await items.GetItemByIdAsync(Seed.Table)).Value;
            await queue.AddTaskAsync(table, true);
            Assert.Equal(ItemState.DownloadingError, table.State);
            Assert.Equal(counts, await CountsAsync());

            await _program.Locate<ISubscriptionProvider>().PurchaseAsync(new[] { Seed.Table });
            _program.Server.MarkPaid(ServerFixture.Email);
            await _program.SyncAsync();
            table = (await items.GetItemByIdAsync(Seed.Table)).Value;
            await queue.AddTaskAsync(table, true);
            Assert.Equal(ItemState.Cached, table.State);
        }

        [Fact]
        public async Task DownloadItemServiceWatchesTheStatesThatTheProgramWrites()
        {
            await _program.SyncAsync();
            var repository = _program.Locate<IItemsRepository>();
            async Task SetStateAsync(string id, int state)
            {
                var item = await StoredAsync(id);
                item.State = state;
                await repository.UpdateItemAsync(item);
            }

            // the program's part: the links open nothing, and the test writes the states
            var links = Path.Combine(Environment.CurrentDirectory, ConfigurationTokens.CommandPrefix);
            Directory.CreateDirectory(links);
            foreach (var id in new[] { Seed.Table, Seed.Lamp, Seed.Stool })
                Process.Start("ln", $"-sf /bin/true \"{Path.Combine(links, $"{DownloadItemService.DownloadItemCommand}?id={id}")}\"").WaitForExit();
            try
            {
                await SetStateAsync(Seed.Table, Item.DownloadingStates.AlreadyLoaded);
                Assert.Equal(DownloadItemResult.Success, await new DownloadItemService().DownloadAsync(Seed.Table));

                await SetStateAsync(Seed.Lamp, Item.DownloadingStates.InstallingToSoftwareError);
                var retried = new DownloadItemService().DownloadAsync(Seed.Lamp);
                await Task.Delay(TimeSpan.FromSeconds(2.5));
                await SetStateAsync(Seed.Lamp, Item.DownloadingStates.AlreadyLoaded);
                Assert.Equal(DownloadItemResult.Success, await retried);

                await SetStateAsync(Seed.Stool, Item.DownloadingStates.NotLoaded);
                Assert.Equal(DownloadItemResult.BeginDownloadingError, await new DownloadItemService().DownloadAsync(Seed.Stool));
                Assert.Equal(DownloadItemResult.AnyFail, await new DownloadItemService().DownloadAsync(Seed.Table, Seed.Stool));
            }
            finally
            {
                Directory.Delete(links, true);
            }
        }

        [Fact]
        public void SettingsEditorAddsTheButtonOnceWithABackup()
        {
            var cui = Path.Combine(_program.Folder, "MaxUI.cui");
            var attributes = new[] { "2", "CTB_MACROBUTTON", "0", "0", "0", "3", "MB_TYPE_ACTION", "647394", "-1", "Library", "LibraryOpen", "Library", "Library" };
            new XDocument(new XElement("ADSK_CUI", new XElement("CUIWindows", new XElement("Window", new XAttribute("name", "Main Toolbar"), new XElement("Items"))))).Save(cui);

            Assert.Equal("ButtonAdded", SettingsEditorService.InsertButton(cui, attributes));
            Assert.Equal("LibraryOpen", XDocument.Load(cui).Descendants("Item").Single().Attribute("actionID").Value);
            Assert.Single(Directory.GetFiles(_program.Folder, "MaxUI_*_BackUp.cui"));
            Assert.Equal("ButtonExist", SettingsEditorService.InsertButton(cui, attributes));
            Assert.Single(XDocument.Load(cui).Descendants("Item"));

            new XDocument(new XElement("ADSK_CUI", new XElement("CUIWindows"))).Save(cui);
            Assert.Contains("Main Toolbar", SettingsEditorService.InsertButton(cui, attributes));
        }

        [Fact]
        public void AssemblyResolverLoadsFromTheProgramFolder()
        {
            var folder = Path.Combine(_program.Folder, "plugins");
            Directory.CreateDirectory(folder);
            var name = "Resolved" + Guid.NewGuid().ToString("N");
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule(name, name + ".dll").DefineType("Marker", TypeAttributes.Public).CreateType();
            builder.Save(name + ".dll");

            AssemblyResolver.ResolveFrom(folder);
            Assert.Equal(Path.Combine(folder, name + ".dll"), Assembly.Load(name).Location);
        }
    }
}
