/*
 * Contracts for reading the running program's version, location and name, and for supplying its
 * entry assembly.
 */
using Library.Analytics.Providers;
using Library.Logic.Updater.Models;

namespace Library.Logic.ApplicationInfo
{
    public interface IApplicationInfoProvider : IApplicationNameProvider, IApplicationVersionProvider
    {
        VersionInfo GetVersionInfo();

        string GetLocation();
    }

    /// <summary>
    /// Lets the assembly lookup be replaced, for example in tests.
    /// </summary>
    public interface IEntryAssemblyProvider
    {
        System.Runtime.InteropServices._Assembly Get();
    }
}
