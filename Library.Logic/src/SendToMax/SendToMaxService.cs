/*
 * Finds running 3ds Max processes and sends library items to them. GetMaxProcessModels turns each
 * process named 3dsmax into a ProcessModel with a shortened title and its main window handle.
 * DropItemAsync generates a script for an item and passes the file path to DropFile. DropFile
 * drops the file on the MXS_Scintilla child window inside the chosen process's main window. A
 * failure from the process lookup or the script generator is returned as the result, and no later
 * step runs.
 */
using System.Linq;
using System.Threading.Tasks;
using Library.Domain.Models;
using Library.Infrastructure;
using Library.Infrastructure.Extensions;
using Library.OS.Processes;
using Library.OS.SendCommands;
using Library.Logic.ScriptGenerators;
using Library.Logic.ScriptGenerators.Enums;
using Library.Logic.SendToMax.Models;

namespace Library.Logic.SendToMax
{
    public class SendToMaxService : ISendToMaxService
    {
        private const string MaxProcessName = "3dsmax";
        private const string MaxProcessChildHandleName = "MXS_Scintilla";
        /// <summary>
        /// Turns a title such as "scene.max - Autodesk 3ds Max 2020" into "scene.max - 2020".
        /// Titles that don't match are kept unchanged.
        /// </summary>
        private const string MaxProcessTitlePattern = @"^(.*) - Autodesk 3ds Max (\d+)$";
        private const string MaxProcessTitleReplace = "$1 - $2";

        private readonly IScriptGenerator _scriptGenerator;
        private readonly IProcessesProvider _processesProvider;
        private readonly ISendCommandsProvider _sendCommandsProvider;


        public SendToMaxService(IScriptGenerator scriptGenerator, IProcessesProvider processesProvider, ISendCommandsProvider sendCommandsProvider)
        {
            _scriptGenerator = scriptGenerator;
            _processesProvider = processesProvider;
            _sendCommandsProvider = sendCommandsProvider;
        }


        public TryResult<ProcessModel[]> GetMaxProcessModels()
        {
            TryResult<System.Diagnostics.Process[]> maxProcesses = _processesProvider.GetProcesses(MaxProcessName);
            
            // On failure, the lookup error is passed on under the ProcessModel[] result type. On
            // success, the array converts implicitly to a successful result.
            return maxProcesses.IsFaulted
                ? (TryResult<ProcessModel[]>)maxProcesses.ChangePayload<System.Diagnostics.Process[]>()
                : maxProcesses.Value.Select(process => new ProcessModel
                {
                    Title = System.Text.RegularExpressions.Regex.Replace(process.MainWindowTitle, MaxProcessTitlePattern, MaxProcessTitleReplace),
                    MainWindowHandle = process.MainWindowHandle
                }).ToArray();
        }

        public async Task<TryResult> DropItemAsync(ProcessModel process, ItemUseType itemUseType, ModelItem item)
        {
            TryResult<string> scriptPath = await _scriptGenerator.GenerateAsync(item, itemUseType).ConfigureAwait(false);
            // The script is only dropped when generation succeeded. Otherwise the generator's
            // error is returned as this call's result.
            return scriptPath.IsFaulted
                ? scriptPath.ChangePayload<string>()
                : DropFile(process, scriptPath.Value);
        }

        /// <summary>
        /// The handle is the one captured when the process list was read, so it comes from an
        /// earlier call to GetMaxProcessModels.
        /// </summary>
        public TryResult DropFile(ProcessModel process, string sourceFile)
        {
            return _sendCommandsProvider.DropFile(process.MainWindowHandle, MaxProcessChildHandleName, sourceFile);
        }
    }
}
