/*
 * Contract for an async update of items to their newer versions.
 */
using System.Threading.Tasks;

namespace Library.Logic.ItemVersionHandler
{
    public interface IItemVersionHandler
    {
        Task UpdateItemsAsync();
    }
}
