using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Library.Analytics.Logger;
using Library.Common;
using Library.Data.Providers.Items;
using Library.Domain.Models;
using Library.Logic.ApplicationMode;
using Library.Logic.Basket;
using Library.Logic.DownloadQueue;
using Library.Logic.ExceptionHandler;
using Library.Logic.ExceptionHandler.Models;
using Library.Logic.Filters;
using Library.Logic.ItemsSelector;
using Library.Logic.LimitHelpers;
using Library.Logic.MaterialFilter;
using Library.Logic.RegistrySettingsProvider;
using Library.Logic.Subscriptions;
using Library.Logic.Users;
using Library.Logic.VendorFilter;
using Library.OS.Registry;
using Xunit;

namespace Library.Tests.Logic
{
    public class SelectionTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture _program;

        public SelectionTests(ProgramFixture program)
        {
            _program = program;
        }

        private async Task<string[]> FurnitureAsync(bool isProAvailable = true) =>
            (await _program.Locate<IItemsSelector>().GetItemsByCategoryAsync(1, isProAvailable)).Value.Select(item => item.Id).ToArray();

        [Fact]
        public async Task ItemListFollowsModeFiltersAndSorting()
        {
            await _program.SyncAsync();
            var modes = _program.Locate<IApplicationModeProvider>();
            modes.SetApplicationMode(ApplicationModeType.Mode3D);
            _program.Settings.SortItemType = Library.Logic.Comparers.Models.SortItemType.PopularFirst;
            Assert.Equal(new[] { Seed.Lamp, Seed.Table, Seed.Chair }, await FurnitureAsync());
            _program.Settings.SortItemType = Library.Logic.Comparers.Models.SortItemType.OldFirst;
            Assert.Equal(new[] { Seed.Table, Seed.Lamp, Seed.Chair }, await FurnitureAsync(false));

            async Task AssertFilteredAsync(Action apply, Action clean, params string[] expected)
            {
                apply();
                Assert.Equal(expected, await FurnitureAsync());
                clean();
            }

            await AssertFilteredAsync(_program.Locate<IFilterByFree>().FilterOnlyFree, _program.Locate<IFilterByFree>().CleanFilterOnlyFree, Seed.Chair);
            await AssertFilteredAsync(_program.Locate<IFilterByPaid>().FilterOnlyPaid, _program.Locate<IFilterByPaid>().CleanFilterOnlyPaid, Seed.Table);
            await AssertFilteredAsync(_program.Locate<IFilterByPro>().FilterOnlyPro, _program.Locate<IFilterByPro>().CleanFilterOnlyPro, Seed.Lamp);
            await AssertFilteredAsync(() => _program.Locate<IFilterByGrade>().FilterOnlyGradeEquals(4), _program.Locate<IFilterByGrade>().CleanFilterOnlyGrade, Seed.Table);
            await AssertFilteredAsync(() => _program.Locate<IFilterByTrianglesNumber>().FilterOnlyTrianglesNumberRange(1000, 2000), _program.Locate<IFilterByTrianglesNumber>().CleanFilterOnlyTrianglesNumberRange, Seed.Chair);

            var vendors = _program.Locate<IVendorFilter>();
            await vendors.RefreshVendorMarksAsync();
            vendors.MarkVendorCollection.Single(mark => mark.Vendor.Id == 2).IsChecked = true;
            var chair = (await _program.Locate<IItemsProvider>().GetItemByIdAsync(Seed.Chair)).Value;
            var chairVendor = chair.Vendor;
            chair.Vendor = null;
            Assert.Equal(new[] { Seed.Table }, await FurnitureAsync());
            chair.Vendor = chairVendor;
            vendors.DeselectAllVendors();

            await _program.Locate<IDownloadTaskQueue>().AddTaskAsync(chair, false);
            await AssertFilteredAsync(_program.Locate<IFilterByDownloaded>().FilterOnlyDownloaded, _program.Locate<IFilterByDownloaded>().CleanFilterOnlyDownloaded, Seed.Chair);

            var query = _program.Locate<IFilterByItemsQuery>();
            await query.FilterItemsByQueryAsync("lamp", null, null, _program.Settings.Token);
            Assert.Equal(new[] { Seed.Lamp }, (await query.GetFilteredItemsAsync()).Select(item => item.Id));
            var categories = _program.Locate<IFilterByCategoriesQuery>();
            await categories.FilterCategoriesByQueryAsync("chai", 0, _program.Settings.Token);
            Assert.Equal(new[] { 2 }, (await categories.GetFilteredCategoriesAsync()).Select(category => category.Id));

            modes.SetApplicationMode(ApplicationModeType.MyItems);
            Assert.Empty(await FurnitureAsync());
            modes.SetApplicationMode(ApplicationModeType.Mode2D);
            Assert.Empty(await FurnitureAsync());
            modes.SetApplicationMode(ApplicationModeType.Mode3D);

            // of the scripts, the author's own upload only
            var own = await _program.UploadAsync("Own");
            await _program.SyncAsync();
            _program.Locate<IFilterByAuthor>().FilterOnlyAuthor(ServerFixture.Email, "User");
            Assert.Equal(new[] { own.Id }, (await _program.Locate<IItemsSelector>().GetItemsByCategoryAsync(3, true)).Value.Select(item => item.Id));
            _program.Locate<IFilterByAuthor>().CleanFilterOnlyAuthor();
        }

        [Fact]
        public async Task PurchasesAndSubscribingAnswerUnpaidAndTheBasketKeepsTheDiscount()
        {
            await _program.SyncAsync();
            var subscriptions = _program.Locate<ISubscriptionProvider>();
            var purchase = (await subscriptions.PurchaseAsync(new[] { Seed.Table })).Value;
            var subscribe = (await subscriptions.SubscribeAsync(2, 2)).Value;
            Assert.False(purchase.Paid || subscribe.Paid);
            Assert.Empty((await subscriptions.GetActivePurchasesAsync()).Value);
            Assert.True((await subscriptions.GetActiveSubscriptionAsync()).Value.Tariff.IsInitial);
            Assert.Single((await subscriptions.GetAvailableTariffsAsync()).Value);

            _program.Server.MarkPaid(ServerFixture.Email);
            await subscriptions.UpdateSubscriptionAsync();
            await subscriptions.UpdatePurchasesAsync();
            Assert.Equal(new[] { Seed.Table }, (await subscriptions.GetActivePurchasesAsync()).Value.Select(p => p.ItemId));
            _program.Locate<IFilterByPurchased>().FilterOnlyPurchased();
            Assert.Equal(new[] { Seed.Table }, await FurnitureAsync());
            _program.Locate<IFilterByPurchased>().CleanFilterOnlyPurchased();

            var table = (await _program.Locate<IItemsProvider>().GetItemByIdAsync(Seed.Table)).Value;
            var basket = _program.Locate<IBasketService>();
            await basket.DeleteAllItemsAsync();
            await basket.AddItemAsync(table);
            Assert.Equal(120m, await basket.GetTotalPriceAsync());

            var restored = _program.Container.Locate<BasketService>();
            var changed = new TaskCompletionSource<bool>();
            restored.ItemsChanged += (s, items) => changed.TrySetResult(true);
            restored.RestoreItemsFromSave();
            await Task.WhenAny(changed.Task, Task.Delay(5000));
            Assert.Equal(new[] { Seed.Table }, (await restored.GetItemsAsync()).Select(item => item.Id));
        }

        [Fact]
        public async Task MaterialsAreSortedByTheirTranslatedNames()
        {
            var materials = _program.Locate<IMaterialFilter>();
            _program.Settings.Locale = CultureInfo.GetCultureInfo("en");
            await materials.ShowMaterialMarksAsync();
            Assert.Equal(new[] { ItemMaterial.Brick, ItemMaterial.Ceramics, ItemMaterial.Concrete }, materials.MarkMaterialCollection.Take(3).Select(m => m.ItemMaterial).ToArray());

            _program.Settings.Locale = CultureInfo.GetCultureInfo("ru");
            await materials.ShowMaterialMarksAsync();
            Assert.Equal(new[] { ItemMaterial.Concrete, ItemMaterial.Paper, ItemMaterial.Gypsum }, materials.MarkMaterialCollection.Take(3).Select(m => m.ItemMaterial).ToArray());
            Assert.Equal("ru", _program.Locate<Library.Logic.Localization.ITranslationService>().GetLanguage());
        }

        [Fact]
        public async Task TrackedExceptionsReachTheAnalytics()
        {
            var handler = _program.Locate<IExceptionHandler>();
            var hits = _program.Server.Hits.Count;
            handler.HandleException(new InvalidOperationException("not tracked"), ExceptionType.Handled, true, NotificationMode.Suppress, TrackingMode.Disabled);
            handler.HandleException(new InvalidOperationException("tracked"), ExceptionType.Handled, true, NotificationMode.Suppress, TrackingMode.Enabled);

            for (var wait = 0; wait < 50 && _program.Server.Hits.Count == hits; wait++) await Task.Delay(100);
            await Task.Delay(300);
            var hit = Assert.Single(_program.Server.Hits.Skip(hits));
            Assert.Contains("ec=exception", hit);
            Assert.Contains("tracked", Uri.UnescapeDataString(hit));
            Assert.DoesNotContain("not tracked", Uri.UnescapeDataString(hit));
        }
    }
}
