using System;
using System.Threading.Tasks;
using Library.Api;
using Library.Api.BaseUrl;
using Library.Api.Ping;
using Library.Common;
using LibraryServer;

namespace Library.Tests
{
    /// <summary>
    /// The replacement server on a free loopback port, and the API client pointed at it past a dead address.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string Email = "user@example.com";
        public const string Password = "secret";

        /// <summary>A loopback port where nothing listens.</summary>
        public static readonly string DeadUrl = new Server().BaseUrl;

        public ServerFixture()
        {
            Server = new Server();
            Server.Start();
            ErrorHandler = new RequestErrorHandler();
            BaseUrlProvider = new BaseUrlProvider(new PingApi(ConfigurationTokens.ApiKey), new[] { DeadUrl, Server.BaseUrl });
            NewsUrlProvider = new BaseNewsUrlProvider(new PingApi(ConfigurationTokens.ApiKey), new[] { Server.BaseUrl });
            Client = new LibraryApiClient(BaseUrlProvider, NewsUrlProvider, ErrorHandler);
        }

        public Server Server { get; }
        public RequestErrorHandler ErrorHandler { get; }
        public BaseUrlProvider BaseUrlProvider { get; }
        public BaseNewsUrlProvider NewsUrlProvider { get; }
        public LibraryApiClient Client { get; }

        public async Task<string> LoginAsync() =>
            (await Client.UsersApi.LoginAsync(Email, Password, "hardware", "en")).Result;

        public void Dispose() => Server.Dispose();
    }
}
