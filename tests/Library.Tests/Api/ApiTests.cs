using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
using Library.Api.Collections.Requests;
using Library.Api.Items.Requests;
using Library.Domain.DTO;
using Library.Domain.Enums;
using Xunit;

namespace Library.Tests.Api
{
    public class ApiTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _fixture;

        public ApiTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        private Library.Api.LibraryApiClient Client => _fixture.Client;

        [Fact]
        public async Task BaseUrlIsTheFirstAddressThatAnswersThePing()
        {
            Assert.Equal(_fixture.Server.BaseUrl, await _fixture.BaseUrlProvider.GetBaseUrlAsync());
            Assert.True(await _fixture.BaseUrlProvider.IsBaseUrlExistedAsync());

            var none = new Library.Api.BaseUrl.BaseUrlProvider(new Library.Api.Ping.PingApi("key"), new[] { ServerFixture.DeadUrl });
            Assert.False(await none.IsBaseUrlExistedAsync());
            await Assert.ThrowsAsync<InvalidOperationException>(() => none.GetBaseUrlAsync());
        }

        [Fact]
        public async Task UpdateInfoAndManifest()
        {
            var update = await Client.UpdateApi.GetUpdateInfoAsync("user@example.com");
            Assert.Equal("2.0.0.0", update.Version);
            Assert.Equal("updates/Setup.exe", update.Path);

            var manifest = await Client.ModelsApi.GetManifestAsync("models");
            Assert.Equal(_fixture.Server.BaseUrl + "updates/models.zip", manifest.Url);
            Assert.Equal(32, manifest.HashSum.Length);
        }

        [Fact]
        public async Task CategoriesAndVendors()
        {
            var all = (await Client.CategoriesApi.GetCategoriesAsync()).Result;
            Assert.Contains(all, c => c.EnglishName == "Chairs" && c.CategoryId == 1);
            Assert.Equal(new[] { "Chairs" }, (await Client.CategoriesApi.GetCategoriesAsync(categoryId: 1)).Result.Select(c => c.EnglishName));
            Assert.Equal(new[] { "Chairs" }, (await Client.CategoriesApi.GetCategoriesAsync(searchQuery: "chai")).Result.Select(c => c.EnglishName));

            var created = await Client.CategoriesApi.CreateAsync("Sofas", 1, await _fixture.LoginAsync());
            Assert.Contains((await Client.CategoriesApi.GetCategoriesAsync(categoryId: 1)).Result, c => c.Id.ToString() == created.Result && c.Name == "Sofas");

            Assert.Contains((await Client.VendorsApi.GetVendorsAsync()).Result, v => v.EnglishName == "First Vendor" && v.Touches == 10);
        }

        [Fact]
        public async Task ItemsInfoPartsSearchItemTagsAndLink()
        {
            var info = (await Client.ItemsApi.GetInfoAsync()).Result;
            var parts = await Task.WhenAll(Enumerable.Range(0, info.PartsCount).Select(page => Client.ItemsApi.GetPartAsync(page)));
            var items = parts.SelectMany(p => p.Result).ToList();
            Assert.Equal(info.TotalCount, items.Count);
            Assert.Equal(items.Count, items.Select(i => i.Id).Distinct().Count());
            Assert.Equal(new[] { Seed.Chair, Seed.Stool }, (await Client.ItemsApi.GetPartAsync(0, categoryId: 2)).Result.Select(i => i.Id).Concat((await Client.ItemsApi.GetPartAsync(0, categoryId: 4)).Result.Select(i => i.Id)));

            Assert.Equal(new[] { Seed.Chair }, (await Client.ItemsApi.SearchAsync(searchQuery: "CHAIR")).Result.Select(i => i.Id));
            Assert.Equal(new[] { Seed.Chair, Seed.Stool }, (await Client.ItemsApi.SearchAsync(colorIndexes: new[] { 3 })).Result.Select(i => i.Id));
            Assert.Empty((await Client.ItemsApi.SearchAsync(categoryId: 3, searchQuery: "chair")).Result);

            var item = (await Client.ItemsApi.GetItemAsync(Seed.Chair)).Result;
            Assert.Equal("Chair", item.EnglishName);
            Assert.Equal(new[] { 11, 12 }, item.Images.Select(i => i.Id));

            var tags = (await Client.ItemsApi.GetItemTagsAsync(Seed.Chair)).Result;
            Assert.Equal(new[] { "wood", "chair" }, tags.ItemTags.Select(t => t.Name));
            Assert.Equal(new[] { "chair" }, tags.CategoryTags.Select(t => t.Name));

            var link = (await Client.ItemsApi.GetItemLinkAsync(Seed.Chair)).Result;
            using var web = new WebClient();
            using var md5 = MD5.Create();
            Assert.Equal(link.Hash, string.Concat(md5.ComputeHash(web.DownloadData(link.Link)).Select(b => b.ToString("x2"))));
            Assert.Equal(item.Hash, link.Hash);
        }

        [Fact]
        public async Task DropsAreCountedPerUser()
        {
            var token = await _fixture.LoginAsync();
            var first = (await Client.ItemsApi.PostDropItemAsync(Seed.Chair, token)).Result;
            var second = (await Client.ItemsApi.PostDropFreeItemAsync(Seed.Chair, token)).Result;
            Assert.Equal(first.Used + 1, second.Used);
            Assert.Equal(ResponseStatus.Error, (await Client.ItemsApi.PostDropPaidItemAsync(Seed.Chair, token)).Status);
            Assert.True((await Client.ItemsApi.PostDropPaidItemAsync(Seed.Table, token)).Result.Used > second.Used);
        }

        [Fact]
        public async Task UploadCreatesUpdatesAndDeletesAnItem()
        {
            var token = await _fixture.LoginAsync();
            var model = new byte[] { 1, 2, 3, 4 };
            var link = (await Client.ItemsApi.CreateItemLinkAsync(token)).Result;
            using (var web = new WebClient()) web.UploadData(link, "PUT", model);
            using var md5 = MD5.Create();
            var hash = string.Concat(md5.ComputeHash(model).Select(b => b.ToString("x2")));
            var image = Path.GetTempFileName();
            File.WriteAllBytes(image, new byte[] { 9 });

            var created = await Client.ItemsApi.UploadItemAsync(new ItemUploadRequest { Name = "Sofa", CategoryId = 2, VendorId = 1, ItemType = 1, Price = 150.5m, Tags = new[] { "soft" }, FileLink = link, FileHash = hash, FileSize = model.Length },
                new FileInfo(image), new[] { new FileInfo(image) }, token);
            Assert.Equal("Sofa", created.Name);
            Assert.Equal(150.5m, created.Price);
            Assert.Equal(hash, created.Hash);
            Assert.True((await Client.ItemsApi.IsItemExistAsync("Sofa", 2, token)).Result.IsItemExist);
            Assert.Contains((await Client.ItemsApi.GetOwnedAsync(token)).Result, i => i.Id == created.Id);

            var renamed = await Client.ItemsApi.UpdateItemModelAsync(created.Id, new ItemUploadRequest { Name = "Big sofa" }, null, token);
            Assert.Equal("Big sofa", renamed.Name);
            Assert.Equal(2, (await Client.ItemsApi.UpdateAdditionalImagesAsync(created.Id, new[] { new FileInfo(image), new FileInfo(image) }, token)).Images.Length);
            Assert.NotNull(await Client.ItemsApi.UploadItemDataAsync(created.Id, new[] { new FileInfo(image) }, token));

            var wrongHash = (await Client.ItemsApi.CreateItemLinkAsync(token)).Result;
            using (var web = new WebClient()) web.UploadData(wrongHash, "PUT", model);
            var error = await Assert.ThrowsAsync<Exception>(() => Client.ItemsApi.UploadItemAsync(new ItemUploadRequest { Name = "X", FileLink = wrongHash, FileHash = "0" }, null, token: token));
            Assert.Contains("hash", error.Message);
            Assert.Equal(ResponseStatus.Ok, (await Client.ItemsApi.DeleteItemLinkAsync(wrongHash, token)).Status);

            Assert.Equal(ResponseStatus.Ok, (await Client.ItemsApi.DeleteItemAsync(created.Id, token)).Status);
            Assert.Equal(ResponseStatus.Error, (await Client.ItemsApi.GetItemAsync(created.Id)).Status);
        }

        [Fact]
        public async Task VotesAndComplaints()
        {
            var token = await _fixture.LoginAsync();
            var voted = (await Client.ItemsApi.VoteAsync(Seed.Lamp, new ItemVoteRequest { Direction = ItemVoteDirection.Dislike }, token)).Result;
            Assert.Equal((1, ItemVoteDirection.Dislike), (voted.Dislikes, voted.Direction));
            Assert.Equal(1, (await Client.ItemsApi.GetVotingStatusAsync(Seed.Lamp)).Result.Dislikes);

            var complaint = (await Client.ComplaintsApi.AddAsync(Seed.Lamp, 2, "low quality", token)).Result;
            Assert.Equal(complaint.Id, (await Client.ComplaintsApi.GetAsync(Seed.Lamp, token)).Result.Id);
        }

        [Fact]
        public async Task CollectionsOfAUserAndSharedAccess()
        {
            var token = await _fixture.LoginAsync();
            var api = Client.CollectionsApi;
            var created = (await api.AddCollectionAsync(token, new CollectionRequest { Name = "Kitchen" })).Result;
            Assert.Equal("Kitchen", (await api.EditCollectionAsync(token, created.Id, new CollectionRequest { Name = "Kitchen" })).Result.Name);
            var added = (await api.AddItemCollectionAsync(token, created.Id, Seed.Chair)).Result;
            Assert.Equal(Seed.Chair, added.Id);
            Assert.Equal(new[] { Seed.Chair }, added.Collection.Items.Select(i => i.Id));
            Assert.Equal(created.Id, (await api.GetCollectionsInfoAsync(token)).Result.Single(c => c.Id == created.Id).Id);
            Assert.True((await api.AddShareCollectionAsync(token, created.Id)).Result.CanBeShared);

            var other = (await Client.UsersApi.RegisterAsync("reader@example.com", "Reader", "pw", "hw", "en")).Result.AccessToken;
            Assert.Equal("User", (await api.AddAccessCollectionAsync(other, created.Id)).Result.OwnerName);
            var copy = (await api.AddCopyCollectionAsync(other, created.Id)).Result;
            Assert.Equal(new[] { Seed.Chair }, copy.Items.Select(i => i.Id));
            Assert.Equal(ResponseStatus.Ok, (await api.DeleteAccessCollectionAsync(other, created.Id)).Status);
            var notFound = await Assert.ThrowsAsync<SendRequestException<Response>>(() => api.DeleteAccessCollectionAsync(other, created.Id));
            Assert.Equal(HttpStatusCode.Conflict, notFound.StatusCode);

            Assert.Empty((await api.DeleteItemCollectionAsync(token, created.Id, Seed.Chair)).Result.Items);
            await api.AddItemCollectionAsync(token, created.Id, Seed.Lamp);
            Assert.Empty((await api.DeleteAllItemsCollectionAsync(token, created.Id)).Result.Items);
            Assert.False((await api.DeleteShareCollectionAsync(token, created.Id)).Result.CanBeShared);
            Assert.Equal(ResponseStatus.Ok, (await api.DeleteCollectionAsync(token, created.Id)).Status);
            Assert.DoesNotContain((await api.GetCollectionsAsync(token)).Result, c => c.Id == created.Id);
        }

        [Fact]
        public async Task NewsByDestinationTypeAndSource()
        {
            var news = (await Client.NewsApi.GetNewsAsync(0, NewsDestinationType.Client, NewsType.All, null)).Result;
            Assert.Equal(new[] { 1, 2 }, news.Select(n => n.Id));
            Assert.Equal(new[] { 1, 4 }, (await Client.NewsApi.GetNewsAsync(0, NewsDestinationType.Client, NewsType.Modal, "partner")).Result.Select(n => n.Id));
            Assert.Equal(new[] { 2 }, (await Client.NewsApi.GetNewsAsync(1, NewsDestinationType.Client, NewsType.All, null)).Result.Select(n => n.Id));
        }

        [Fact]
        public async Task PurchasesAnswerUnpaidUntilTheTestMarksThemPaid()
        {
            var token = (await Client.UsersApi.RegisterAsync("buyer@example.com", "Buyer", "pw", "hw", "en")).Result.AccessToken;
            var bought = (await Client.PurchasesApi.PurchaseAsync(token, new[] { Seed.Table })).Result;
            Assert.False(bought.Paid);
            Assert.StartsWith(_fixture.Server.BaseUrl, bought.ReturnUrl);
            Assert.Empty((await Client.PurchasesApi.GetActivePurchasesAsync(token)).Result);

            _fixture.Server.MarkPaid("buyer@example.com");
            Assert.Equal(new[] { Seed.Table }, (await Client.PurchasesApi.GetActivePurchasesAsync(token)).Result.Select(p => p.ItemId));
        }

        [Fact]
        public async Task SubscriptionsTariffsAndDiscount()
        {
            var token = (await Client.UsersApi.RegisterAsync("subscriber@example.com", "S", "pw", "hw", "en")).Result.AccessToken;
            var api = Client.SubscriptionsApi;
            Assert.True((await api.GetActiveSubscriptionAsync(token)).Result.Tariff.IsInitial);
            var tariffs = (await api.GetTariffsAsync()).Result;
            Assert.Equal(20, tariffs.Single(t => t.Id == 2).ItemDiscounts.Single().Discount);

            var subscribed = (await api.SubscribeAsync(token, 2, 2)).Result;
            Assert.False(subscribed.Paid);
            Assert.True((await api.GetActiveSubscriptionAsync(token)).Result.Tariff.IsInitial);
            Assert.Equal(ResponseStatus.Error, (await api.SubscribeAsync(token, 2, 1)).Status);
            Assert.Equal(0, (await api.GetDiscountAsync(token)).Result.Discount);
        }

        [Fact]
        public async Task UserGroups()
        {
            var token = await _fixture.LoginAsync();
            Assert.Equal(new[] { "Authors" }, (await Client.UserGroupsApi.GetUserGroupsAsync(token, false)).Result.Select(g => g.Name));
            Assert.Equal(2, (await Client.UserGroupsApi.GetUserGroupsAsync(token, true)).Result.Count);
        }

        [Fact]
        public async Task UsersRegisterLogInAndProperties()
        {
            var users = Client.UsersApi;
            var registered = (await users.RegisterAsync("new@example.com", "New", "pw", "hw", "ru")).Result;
            Assert.Equal(ResponseStatus.Error, (await users.RegisterAsync("new@example.com", "New", "pw", "hw", "ru")).Status);
            Assert.True((await users.CheckIsEmailRegisteredAsync("new@example.com")).Result);
            Assert.Equal(ResponseStatus.Error, (await users.LoginAsync("new@example.com", "wrong", "hw", "ru")).Status);

            var token = (await users.LoginAsync("new@example.com", "pw", "hw", "ru")).Result;
            Assert.Equal("new@example.com", (await users.CheckTokenAsync(token)).Result);
            var refreshed = (await users.RefreshTokenAsync(token, "hw")).Result;
            Assert.Equal("new@example.com", (await users.CheckTokenAsync(refreshed)).Result);
            Assert.Equal("ru", (await users.GetPropertiesAsync(refreshed)).Result.ClientLanguage);

            Assert.Equal("Nick", (await users.SetPublicNameAsync(refreshed, "Nick")).Result.PublicName);
            await users.SetPublicAddressAsync(refreshed, "nick");
            Assert.Equal(ResponseStatus.Error, (await users.CheckPublicAddressAsync("nick")).Status);
            Assert.Equal("Nick", (await users.GetOtherUserPublicPropertiesAsync("nick")).Result.PublicName);
            Assert.Equal(1, (await users.StartSessionAsync(refreshed, new Library.Api.Users.Requests.UtmParameters { Source = "s" })).Result.TotalSessionCount);
            Assert.Equal(registered.Name, (await users.GetPublicPropertiesAsync(refreshed)).Result.Name);
        }

        [Fact]
        public async Task ImagesAreSavedWithTheirContentType()
        {
            var images = new Library.Api.Images.ImageApi(_fixture.BaseUrlProvider, new Library.Logic.Network.SimpleFileDownloader());
            var path = Path.GetTempFileName();
            Assert.Equal("image/png", (await images.TryDownloadImageAsync(2, path, null)).Value["Content-Type"]);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(path).Take(4));
            Assert.False((await images.TryDownloadImageAsync(Seed.Chair, path, ImageSize.Small, null)).IsFaulted);
            Assert.False((await images.TryDownloadImageByIdAsync(12, path, ImageSize.Large, null)).IsFaulted);

            var missing = await images.TryDownloadImageByIdAsync(999, path, ImageSize.Large, null);
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)Assert.IsType<WebException>(missing.Exception).Response).StatusCode);
        }

        [Fact]
        public async Task ABadTokenRaisesUnauthorizedAndAFailedRequestThrows()
        {
            var raised = 0;
            _fixture.ErrorHandler.OnUnauthorizedError += (s, e) => raised++;

            var unauthorized = await Assert.ThrowsAsync<SendRequestException<Response<System.Collections.Generic.IReadOnlyCollection<Library.Api.Collections.Responses.CollectionResponse>>>>(
                () => Client.CollectionsApi.GetCollectionsAsync("bad token"));
            Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.StatusCode);
            Assert.Equal(1, raised);

            var failed = await Assert.ThrowsAsync<SendRequestException<Library.Api.Models.Responses.ModelResponse>>(() => Client.ModelsApi.GetManifestAsync("missing"));
            Assert.Equal(HttpStatusCode.NotFound, failed.StatusCode);
            Assert.Equal(1, raised);
        }
    }
}
