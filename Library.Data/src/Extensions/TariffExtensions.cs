/*
 * Maps a subscription API tariff response onto the domain Tariff model. Scalar fields are copied
 * one to one, and each nested tariff term and item discount goes through EmptyIfNull and then its
 * own ToModel extension before the results are collected.
 */
using System.Linq;
using Library.Api.Subscriptions.Responses;
using Library.Domain.Models;
using Library.Infrastructure.Extensions;

namespace Library.Data.Extensions
{
    /// <summary>
    /// Represents a class to extend <see cref="TariffResponse"/>.
    /// </summary>
    public static class TariffExtensions
    {
        /// <summary>
        /// Creates the model <see cref="Tariff"/> from the response.
        /// </summary>
        /// <param name="response">The response.</param>
        public static Tariff ToModel(this TariffResponse response)
        {
            // ToArray runs the Select projections right away, so the model holds finished arrays
            // rather than deferred queries. A null response throws on its first property read.
            return new Tariff
            {
                Id = response.Id,
                Name = response.Name,
                EnglishName = response.EnglishName,
                Description = response.Description,
                EnglishDescription = response.EnglishDescription,
                IsInitial = response.IsInitial,
                IsExtendable = response.IsExtendable,
                IsShowExpiry = response.IsShowExpiry,
                IsProAvailable = response.IsProAvailable,
                TariffTerms = response.TariffTerms
                    .EmptyIfNull()
                    .Select(t => t.ToModel()).ToArray(),
                ItemDiscounts = response.ItemDiscounts
                    .EmptyIfNull()
                    .Select(t => t.ToModel()).ToArray()
            };
        }
    }
}
