/*
 * Named collection of ItemState values that adds nothing to Collection, so it behaves exactly like
 * its base.
 */
namespace Library.Domain.Models
{
    using System.Collections.ObjectModel;

    public class ItemStateList : Collection<ItemState>
    {
    }
}
