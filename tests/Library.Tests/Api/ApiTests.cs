using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Library.Api.Abstract;
using Library.Api.Base;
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
        public async Task ModelsManifest()
        {
            var manifest = await Client.ModelsApi.GetManifestAsync("models");
            Assert.Equal(_fixture.Server.BaseUrl + "updates/models.zip", manifest.Url);
            Assert.Equal(32, manifest.HashSum.Length);
        }

        [Fact]
        public async Task Complaints()
        {
            var token = await _fixture.LoginAsync();
            var complaint = (await Client.ComplaintsApi.AddAsync(Seed.Lamp, 2, "low quality", token)).Result;
            Assert.Equal(complaint.Id, (await Client.ComplaintsApi.GetAsync(Seed.Lamp, token)).Result.Id);
        }

        [Fact]
        public async Task UsersRegisterLogInAndProperties()
        {
            var users = Client.UsersApi;
            var registered = (await users.RegisterAsync("new@example.com", "New", "pw", "hw", "ru")).Result;
            Assert.True((await users.CheckIsEmailRegisteredAsync("new@example.com")).Result);
            Assert.Equal(ResponseStatus.Error, (await users.LoginAsync("new@example.com", "wrong", "hw", "ru")).Status);

            var token = (await users.LoginAsync("new@example.com", "pw", "hw", "ru")).Result;
            Assert.Equal("new@example.com", (await users.CheckTokenAsync(token)).Result);
            var refreshed = (await users.RefreshTokenAsync(token, "hw")).Result;
            Assert.Equal("new@example.com", (await users.CheckTokenAsync(refreshed)).Result);
            Assert.Equal("ru", (await users.GetPropertiesAsync(refreshed)).Result.ClientLanguage);

            Assert.Equal("Nick", (await users.SetPublicNameAsync(refreshed, "Nick")).Result.PublicName);
            await users.SetPublicAddressAsync(refreshed, "nick");
            Assert.Equal("Nick", (await users.GetOtherUserPublicPropertiesAsync("nick")).Result.PublicName);
            Assert.Equal(registered.Name, (await users.GetPublicPropertiesAsync(refreshed)).Result.Name);
        }

        [Fact]
        public async Task ImagesAreSavedWithTheirContentType()
        {
            var images = new Library.Api.Images.ImageApi(_fixture.BaseUrlProvider, new Library.Logic.Network.SimpleFileDownloader());
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Assert.Equal("image/png", (await images.TryDownloadImageAsync(2, path, null)).Value["Content-Type"]);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(path).Take(4));
            Assert.False((await images.TryDownloadImageAsync(Seed.Chair, path, ImageSize.Small, null)).IsFaulted);
            Assert.False((await images.TryDownloadImageByIdAsync(12, path, ImageSize.Large, null)).IsFaulted);

            var missing = await images.TryDownloadImageByIdAsync(999, path, ImageSize.Large, null);
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)Assert.IsType<WebException>(missing.Exception).Response).StatusCode);
            File.Delete(path);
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
