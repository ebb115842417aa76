/*
 * Declares a listing of ProcessModel entries and two ways to send into one of them: an async item
 * drop chosen by ItemUseType, and a synchronous file drop by source path. Each result comes in a
 * TryResult.
 */
using System.Threading.Tasks;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Logic.ScriptGenerators.Enums;
using Library.Logic.SendToMax.Models;

namespace Library.Logic.SendToMax
{
    public interface ISendToMaxService
    {
        #region Public methods

        TryResult<ProcessModel[]> GetMaxProcessModels();

        Task<TryResult> DropItemAsync(ProcessModel process, ItemUseType itemUseType, ModelItem item);

        /// <summary>
        /// Unlike DropItemAsync, this takes a file path instead of a ModelItem and runs
        /// synchronously.
        /// </summary>
        TryResult DropFile(ProcessModel process, string sourceFile);

        #endregion
    }
}
