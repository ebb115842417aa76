/*
 * Lets the current application domain load assemblies that it cannot find by itself, from extra
 * folders. Each ResolveFrom call adds an AssemblyResolve handler bound to one folder, and the
 * static list keeps every resolver created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Library._3dsMax.Logic1
{
    public class AssemblyResolver
    {
        private static readonly List<AssemblyResolver> AssemblyResolvers = new List<AssemblyResolver>();

        private readonly string _assembliesPath;

        private AssemblyResolver(string assembliesPath) => 
            _assembliesPath = assembliesPath;

        public static void ResolveFrom(string assembliesPath)
        {
            var resolver = new AssemblyResolver(assembliesPath);
            resolver.AddAssemblyResolveHandler();
            AssemblyResolvers.Add(resolver);
        }

        private void AddAssemblyResolveHandler() => 
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;

        private Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var dllFilePath = Path.Combine(_assembliesPath, new AssemblyName(args.Name).Name + ".dll");
            if (File.Exists(dllFilePath))
                return Assembly.LoadFrom(dllFilePath);

            var exeFilePath = Path.Combine(_assembliesPath, new AssemblyName(args.Name).Name + ".exe");
            return File.Exists(exeFilePath) ? Assembly.LoadFrom(exeFilePath) : null;
        }
    }
}
