/*
 * Builds a collection key in the form "Name(Id)" from a collection item.
 */
using Library.Domain.Models;

namespace Library.Logic.Helpers
{
    public static class CollectionAnalyticKeyHelper
    {
        public static string GetCollectionKey(CollectionItem collection)
        {
            return $"{collection.Name}({collection.Id})";
        }
    }
}
