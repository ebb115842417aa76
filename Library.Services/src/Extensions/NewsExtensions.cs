/*
 * Converts a NewsResponse into a NewsDto. Plain fields are copied, Type and Destination go through
 * ToEnum with NewsType.New and NewsDestinationType.Unknown as defaults, and each button and UTM
 * entry is rebuilt as its own DTO in a new array.
 */
using System.Linq;
using Library.Api.News.Responses;
using Library.Domain.DTO;
using Library.Infrastructure.Extensions;

namespace Library.Services.Extensions
{
    public static class NewsExtensions
    {
        public static NewsDto ToDto(this NewsResponse response)
        {
            // Buttons and Utms are enumerated directly, with no EmptyIfNull step as in the
            // collection mapping, so Select throws when either is null; both arrays keep the
            // response's order.
            return new NewsDto
            {
                Id = response.Id,
                Index = response.Index,
                Type = response.Type.ToEnum(defaultValue: NewsType.New),
                Image = response.Image,
                Description = response.Description,
                EnglishDescription = response.EnglishDescription,
                IsCritical = response.IsCritical,
                IsMaintenance = response.IsMaintenance,
                Destination = response.Destination.ToEnum(defaultValue: NewsDestinationType.Unknown),
                Delay = response.Delay,
                IsShowOnExit = response.IsShowOnExit,
                Buttons = response.Buttons.Select(button => new NewsButtonDto
                    {
                        Text = button.Text,
                        Uri = button.Uri
                    })
                    .ToArray(),
                Utms = response.Utms.Select(utm => new NewsUtmDto
                    {
                        Source = utm.Source,
                    })
                    .ToArray()
            };
        }
    }
}
