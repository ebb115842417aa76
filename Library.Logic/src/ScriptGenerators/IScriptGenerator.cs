/*
 * Declares async generation of a string from a ModelItem and an ItemUseType, returned in a
 * TryResult. ISendToMaxService.DropItemAsync takes the same item and use-type pair.
 */
using System.Threading.Tasks;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Logic.ScriptGenerators.Enums;

namespace Library.Logic.ScriptGenerators
{
    public interface IScriptGenerator
    {
        #region Public methods

        Task<TryResult<string>> GenerateAsync(ModelItem item, ItemUseType itemUseType);

        #endregion
    }
}
