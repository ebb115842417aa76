using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Library.Data.Database;
using Library.Data.Providers.Categories;
using Library.Data.Providers.Collections;
using Library.Data.Providers.Items;
using Library.Data.Providers.UserGroups;
using Library.Data.Providers.Vendors;
using Library.Data.Repository.Items;
using Library.Domain.Enums;
using Library.Domain.Models;
using Library.Services.Exceptions;
using Library.Services.Items;
using Library.Services.Network;
using Xunit;

namespace Library.Tests.Data
{
    public class CatalogueTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture _program;

        public CatalogueTests(ProgramFixture program)
        {
            _program = program;
        }

        [Fact]
        public async Task SyncedCatalogueIsReadBackFromTheDatabaseByNewProviders()
        {
            await _program.SyncAsync();

            using var restarted = _program.CreateContainer();
            var database = restarted.Locate<DatabaseProvider>();
            await database.InitializeDatabaseAsync();
            Assert.False(database.IsDataBaseRecreated);
            await restarted.Locate<Library.Logic.UpdateProviders.IUpdateProvidersService>().InitializeAllAsync();

            var vendors = (await restarted.Locate<IVendorsProvider>().GetItemsAsync()).Value;
            Assert.Equal(new[] { "First Vendor", "Second Vendor" }, vendors.Select(v => v.EnglishName).OrderBy(n => n));
            var chairs = (await restarted.Locate<ICategoriesProvider>().GetItemByIdAsync(2)).Value;
            Assert.Equal("Furniture", chairs.Parent.EnglishName);
            var free = (await restarted.Locate<ICategoriesProvider>().GetItemByIdAsync(4)).Value;
            Assert.True(free.IsFree);

            var chair = (await restarted.Locate<IItemsProvider>().GetItemByIdAsync(Seed.Chair)).Value;
            Assert.Equal(("Chair", "First Vendor", "Chairs", ItemState.NotCached), (chair.EnglishName, chair.Vendor.EnglishName, chair.Category.EnglishName, chair.State));
            Assert.Equal(new[] { ItemMaterial.Concrete, ItemMaterial.Paper }, chair.ItemMaterials.ToArray());
            Assert.Equal(new[] { Seed.Chair, Seed.Stool }, (await restarted.Locate<IItemsProvider>().GetItemsAsync(2)).Value.Select(i => i.Id).Concat(
                (await restarted.Locate<IItemsProvider>().GetItemsAsync(4)).Value.Select(i => i.Id)));
            Assert.Equal(5, (await restarted.Locate<IItemsRepository>().GetItemsByIdAsync(new[] { Seed.Chair, Seed.Table, Seed.Lamp, Seed.Script, Seed.Stool })).Value.Count());
        }

        [Fact]
        public async Task CollectionsAreKeptOnTheServerAndInTheDatabase()
        {
            await _program.SyncAsync();
            var token = _program.Settings.Token;
            var collections = _program.Locate<ICollectionsProvider>();

            var kitchen = (await collections.AddCollectionAsync(token, "Kitchen")).Value;
            Assert.False((await collections.UpdateCollectionAsync(token, kitchen.Id, "Kitchen 2")).IsFaulted);
            var added = (await collections.AddCollectionItemAsync(token, kitchen.Id, Seed.Chair)).Value;
            Assert.Equal(Seed.Chair, added.Item.Id);
            await collections.AddCollectionItemAsync(token, kitchen.Id, Seed.Lamp);
            Assert.True((await collections.AddShareCollectionAsync(token, kitchen.Id)).Value.CanBeShared);
            var copy = (await collections.AddCopyCollectionAsync(token, kitchen.Id)).Value;
            Assert.Equal(new[] { Seed.Chair, Seed.Lamp }, copy.Items.Select(i => i.Item.Id).OrderBy(i => i));
            Assert.False((await collections.DeleteCollectionItemAsync(token, kitchen.Id, added)).IsFaulted);

            // the server, the cache and a provider reading the database agree
            var server = (await _program.Locate<Services.Collections.ICollectionsService>().GetCollectionAsync(token, kitchen.Id)).Value;
            var cached = (await collections.GetCollectionAsync(kitchen.Id)).Value;
            var reread = _program.Container.Locate<CollectionsProvider>();
            await reread.InitializeCacheAsync();
            var stored = (await reread.GetCollectionAsync(kitchen.Id)).Value;
            foreach (var names in new[] { server.Items.Select(i => i.Id), cached.Items.Select(i => i.Item.Id), stored.Items.Select(i => i.Item.Id) })
                Assert.Equal(new[] { Seed.Lamp }, names);
            Assert.Equal("Kitchen 2", stored.Name);

            Assert.False((await collections.DeleteCollectionAllItemsAsync(token, copy.Id)).IsFaulted);
            Assert.Empty((await collections.GetCollectionAsync(copy.Id)).Value.Items);
            Assert.False((await collections.DeleteCollectionAsync(token, copy.Id)).IsFaulted);
            Assert.True((await collections.GetCollectionAsync(copy.Id)).IsFaulted);
        }

        [Fact]
        public async Task AnUnknownCollectionAndAServerFailureChangeNothing()
        {
            await _program.SyncAsync();
            var collections = _program.Locate<ICollectionsProvider>();
            var before = (await collections.GetCollectionsAsync()).Value.Count;

            Assert.IsType<System.Collections.Generic.KeyNotFoundException>((await collections.DeleteAccessCollectionAsync(_program.Settings.Token, 987654)).Exception);
            Assert.True((await collections.AddCollectionItemAsync(_program.Settings.Token, 987654, Seed.Chair)).IsFaulted);
            Assert.Equal(before, (await collections.GetCollectionsAsync()).Value.Count);
            var service = _program.Locate<Services.Collections.ICollectionsService>();
            Assert.IsType<Services.Exceptions.CollectionsServiceNotFoundException>((await service.GetCollectionAsync(_program.Settings.Token, 987654)).Exception);
            Assert.IsType<Services.Exceptions.CollectionsServiceException>((await service.GetCollectionAsync("bad token", 987654)).Exception);

            // a bad token fails the sync before any cache is changed
            var vendors = (await _program.Locate<IVendorsProvider>().GetItemsAsync()).Value.Count;
            var result = await _program.Locate<Library.Logic.UpdateProviders.IUpdateProvidersService>().UpdateAllAsync(_program.Settings.Email, "bad token");
            Assert.True(result.IsFaulted);
            Assert.Equal(vendors, (await _program.Locate<IVendorsProvider>().GetItemsAsync()).Value.Count);
        }

        [Fact]
        public async Task CategoryImageIsDownloadedValidatedAndReused()
        {
            await _program.SyncAsync();
            var categories = _program.Locate<ICategoriesProvider>();
            var chairs = (await categories.GetItemByIdAsync(2)).Value;

            Assert.False((await categories.DownloadImageAsync(chairs)).IsFaulted);
            var image = chairs.MainImage.SmallImage;
            Assert.Equal(Path.Combine(_program.Settings.LibraryPath, "Cache", "2", "Images", "170.png"), image);
            var downloads = _program.Server.Requests.Count(r => r == "GET api/v1/images/categories/2");

            Assert.False((await categories.DownloadImageAsync(chairs)).IsFaulted);
            Assert.Equal(image, chairs.MainImage.SmallImage);
            Assert.Equal(downloads, _program.Server.Requests.Count(r => r == "GET api/v1/images/categories/2"));

            File.WriteAllText(image, "not an image");
            Assert.False((await categories.DownloadImageAsync(chairs)).IsFaulted);
            Assert.Equal(downloads + 1, _program.Server.Requests.Count(r => r == "GET api/v1/images/categories/2"));
        }

        [Fact]
        public async Task UserGroupsAreFetchedOnceAndRefreshed()
        {
            var groups = _program.Locate<IUserGroupsProvider>();
            Assert.Equal(new[] { "Authors" }, (await groups.GetGroupsAsync(_program.Settings.Token)).Value.Select(g => g.Name));
            var calls = _program.Server.Requests.Count(r => r == "GET api/v1/usergroups");
            await groups.GetGroupsAsync(_program.Settings.Token);
            Assert.Equal(calls, _program.Server.Requests.Count(r => r == "GET api/v1/usergroups"));

            Assert.Equal(new[] { "Authors" }, (await groups.UpdateGroupsAsync(_program.Settings.Token)).Value.Select(g => g.Name));
            Assert.Equal(calls + 1, _program.Server.Requests.Count(r => r == "GET api/v1/usergroups"));
        }

        [Fact]
        public async Task ItemsServiceSearchesAndLinksAndTheNetworkIsChecked()
        {
            Assert.True(await _program.Locate<INetworkCheckService>().GetIsConnectedAsync());

            var items = _program.Locate<IItemsService>();
            Assert.Equal(new[] { Seed.Lamp }, (await items.SearchAsync(null, 1, "lam", null)).Value.Select(i => i.Id));
            var link = (await items.GetItemLinkAsync(Seed.Chair, _program.Settings.Token)).Value;
            Assert.Equal(32, link.Hash.Length);
            Assert.EndsWith("files/" + Seed.Chair + ".zip", link.Link);
            Assert.IsType<ItemsServiceException>((await items.GetItemLinkAsync("missing", _program.Settings.Token)).Exception);
        }

        [Fact]
        public async Task AnAuthorUploadsAnItemThroughATemporaryLink()
        {
            var items = _program.Locate<IItemsService>();
            var token = _program.Settings.Token;
            var sofa = await _program.UploadAsync("Sofa");
            Assert.Equal(sofa.Id, (await items.IsItemExistAsync("Sofa", 3, token)).Value.Id);
            var image = Path.Combine(_program.Folder, "Sofa.png");
            var replaced = await items.UploadItemAsync(new UploaderModelItem { Name = "Sofa", CategoryId = 3, IsReplaceAdditionalImages = true, AdditionalImages = new[] { image, image } }, token);
            Assert.Equal((sofa.Id, 2), (replaced.Value.Id, replaced.Value.AdditionalImages.Length));

            // the same item without a replace flag, an item without a model, and another's item, whose link is deleted
            Assert.Equal("Item exist", (await items.UploadItemAsync(new UploaderModelItem { Name = "Sofa", CategoryId = 3 }, token)).Exception.Message);
            Assert.Equal("Item model not exist", (await items.UploadItemAsync(new UploaderModelItem { Name = "Bench", CategoryId = 3 }, token)).Exception.Message);
            var model = Path.Combine(_program.Folder, "model.7z");
            File.WriteAllBytes(model, new byte[] { 1 });
            var links = _program.Server.Requests.Count(r => r == "POST api/v1/items/TempLink");
            Assert.Equal("Item main image is missing", (await items.UploadItemAsync(new UploaderModelItem { Name = "Bench", CategoryId = 3, Path = model }, token)).Exception.Message);
            Assert.Equal(links, _program.Server.Requests.Count(r => r == "POST api/v1/items/TempLink"));
            Assert.True((await items.UploadItemAsync(new UploaderModelItem { Name = "Chair", Path = model, IsReplaceModel = true }, token, Seed.Chair)).IsFaulted);
            Assert.Contains("DELETE api/v1/items/TempLink", _program.Server.Requests);
        }

        [Fact]
        public async Task VotesAndTagsOfAnItem()
        {
            var items = _program.Locate<IItemsService>();
            var voted = (await items.VoteAsync(Seed.Lamp, ItemVoteDirection.Dislike, _program.Settings.Token)).Value;
            Assert.Equal((1, ItemVoteDirection.Dislike), (voted.Dislikes, voted.Direction));
            Assert.Equal(1, (await items.GetVotingStatusAsync(Seed.Lamp)).Value.Dislikes);

            var tags = (await items.GetItemTagsAsync(Seed.Chair)).Value;
            Assert.Equal(new[] { "wood", "chair" }, tags.ItemTags.Select(t => t.Name));
            Assert.Equal(new[] { "chair" }, tags.CategoryTags.Select(t => t.Name));
        }

        [Fact]
        public async Task AnItemImageThatIsNoImageIsRefused()
        {
            var uploaded = await _program.UploadAsync("Broken", Encoding.UTF8.GetBytes("no image"));
            await _program.SyncAsync();
            var item = (await _program.Locate<IItemsProvider>().GetItemByIdAsync(uploaded.Id)).Value;

            Assert.True((await _program.Locate<IItemsProvider>().DownloadImageAsync(item, ImageSize.Small)).IsFaulted);
            Assert.Null(item.MainImage.SmallImage);
            Assert.Empty(Directory.GetFiles(Path.Combine(_program.Settings.LibraryPath, "Cache", uploaded.Id, "Images")));
        }
    }
}
