/*
 * Fetches news entries from the news service and turns the chosen ones into NewsInfo objects for
 * display. GetNewsAsync picks at most one entry for each of the modal, popup and horizontal types.
 * GetMaintenanceNewsAsync picks one maintenance modal entry. In both, selection prefers a critical
 * entry and otherwise takes the highest Index. CreateNewsInfo resolves the image against the base
 * news URL and builds the parted description texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Library.Api.BaseUrl;
using Library.Domain.DTO;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.Services.News;
using Library.Wpf.PartedText.Builders;

namespace Library.Logic.News
{
    public class NewsProvider : INewsProvider
    {
        private readonly INewsService _newsService;
        private readonly IPartedTextBuilder _partedTextBuilder;
        private readonly IBaseNewsUrlProvider _baseNewsUrlProvider;

        public NewsProvider(INewsService newsService, IPartedTextBuilder partedTextBuilder, IBaseNewsUrlProvider baseNewsUrlProvider)
        {
            _newsService = newsService;
            _partedTextBuilder = partedTextBuilder;
            _baseNewsUrlProvider = baseNewsUrlProvider;
        }

        /// <summary>
        /// An empty response, or a service fault, gives a failed result. Otherwise any of the three
        /// NewsInfo values may be null when no entry of that type came back.
        /// </summary>
        public async Task<TryResult<TypedNewsInfo>> GetNewsAsync(int lastIndex, string utmSource)
        {
            var newsResult = await _newsService.GetAsync(lastIndex, NewsDestinationType.Client, NewsType.All, utmSource, CancellationToken.None).ConfigureAwait(false);
            if (newsResult.IsFaulted)
            {
                return newsResult.ChangePayload();
            }

            if (!newsResult.Value.Any())
            {
                return new Exception("Нет новых новостей").ToFailedTryResult();
            }

            // Sorting by Index in descending order makes SelectNews fall back to the newest entry.
            // With indexes 9 (not critical) and 4 (critical), entry 4 is chosen.
            var sortedNews = newsResult.Value.OrderByDescending(n => n.Index).ToArray();
            var modalNews = sortedNews.Where(n => n.Type == NewsType.Modal).ToArray();
            var popupNews = sortedNews.Where(n => n.Type == NewsType.Popup).ToArray();
            var horizontalNews = sortedNews.Where(n => n.Type == NewsType.Horizontal).ToArray();

            // The base URL is fetched once and shared by all three types.
            var baseUrl = await _baseNewsUrlProvider.GetBaseUrlAsync().ConfigureAwait(false);

            return new TypedNewsInfo(CreateNewsInfo(baseUrl, SelectNews(modalNews)),
                                     CreateNewsInfo(baseUrl, SelectNews(popupNews)),
                                     CreateNewsInfo(baseUrl, SelectNews(horizontalNews)));
        }

        public async Task<TryResult<NewsInfo>> GetMaintenanceNewsAsync(int lastIndex)
        {
            var newsResult = await _newsService.GetAsync(lastIndex, NewsDestinationType.Client, NewsType.Modal, null, CancellationToken.None).ConfigureAwait(false);
            if (newsResult.IsFaulted)
            {
                return newsResult.ChangePayload();
            }

            if (!newsResult.Value.Any())
            {
                return new Exception("Нет новых новостей").ToFailedTryResult();
            }

            // The Type check is applied again on the client side, even though only modal news was
            // requested.
            var sortedNews = newsResult.Value
                                       .Where(n => n.Type == NewsType.Modal)
                                       .Where(n => n.IsMaintenance)
                                       .OrderByDescending(n => n.Index)
                                       .ToArray();

            // No maintenance news among them is reported as a failure, as no news at all is.
            if (!sortedNews.Any())
            {
                return new Exception("Нет новых новостей").ToFailedTryResult();
            }

            // A critical maintenance entry wins over a newer non-critical one. Otherwise the
            // highest Index is taken.
            var currentNews = sortedNews.FirstOrDefault(n => n.IsCritical) ?? sortedNews.First();

            var baseUrl = await _baseNewsUrlProvider.GetBaseUrlAsync().ConfigureAwait(false);
            return CreateNewsInfo(baseUrl, currentNews);
        }

        private static NewsDto SelectNews(IEnumerable<NewsDto> news)
        {
            // Returns null for an empty sequence, which CreateNewsInfo passes through as a null
            // NewsInfo.
            return news.FirstOrDefault(n => n.IsCritical) ?? news.FirstOrDefault();
        }

        private NewsInfo CreateNewsInfo(string baseUrl, NewsDto currentNews)
        {
            if (currentNews == null)
            {
                return null;
            }

            // The Uri(Uri, string) constructor resolves a relative Image against the base URL. A
            // base ending in "/news/" with "a.png" gives ".../news/a.png", but a base ending in
            // "/news" replaces the last segment and gives ".../a.png". An absolute Image replaces
            // the base entirely.
            var imageUrl = new Uri(new Uri(baseUrl), currentNews.Image).ToString();
            var description = _partedTextBuilder.Build(currentNews.Description).ToArray();
            var englishDescription = _partedTextBuilder.Build(currentNews.EnglishDescription).ToArray();
            var buttons = currentNews.Buttons.Select(button => new NewsButtonInfo(button.Text, button.Uri)).ToArray();

            return new NewsInfo(currentNews.Index,
                                imageUrl,
                                description,
                                englishDescription,
                                currentNews.IsCritical,
                                currentNews.IsMaintenance,
                                currentNews.Delay,
                                currentNews.IsShowOnExit,
                                buttons);
        }
    }
}
