/*
 * Settable shape for one category read from the categories endpoint. CategoryId, UserIndex, Score
 * and Type are nullable, so a missing value stays null instead of becoming 0.
 */
using Library.Api.Base;

namespace Library.Api.Categories.Responses
{
    public class CategoryResponse
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public int? CategoryId { get; set; }
        public int? UserIndex { get; set; }
        public double? Score { get; set; }
        public int? Type { get; set; }
    }
}
