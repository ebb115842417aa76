// Example of the 3ds Max host's part, which can't be had here: what a MAXScript startup would do
// with the plug-in side, and no more.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Library._3dsMax.Logic1;

namespace MaxHost
{
    public static class Program
    {
        /// <param name="args">The folder of the program Library, then the ids of the items to download.</param>
        public static int Main(string[] args)
        {
            AssemblyResolver.ResolveFrom(args[0]);
            return Run(args);
        }

        /// <summary>
        /// Apart from Main, so that the assemblies it needs are loaded once they can be resolved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Run(string[] args)
        {
            var cui = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MaxHost.cui");
            Console.WriteLine("Button: " + SettingsEditorService.InsertButton(cui, new[]
            {
                "2", "CTB_MACROBUTTON", "0", "0", "0", "3", "MB_TYPE_ACTION", "647394", "-1", "Library", "LibraryOpen", "Library", "Library"
            }));

            var failed = 0;
            for (var i = 1; i < args.Length; i++)
            {
                var result = new DownloadItemService().DownloadAsync(args[i]).GetAwaiter().GetResult();
                Console.WriteLine($"{args[i]}: {result}");
                failed += result == DownloadItemResult.Success ? 0 : 1;
            }

            return failed;
        }
    }
}
