/*
 * Installs the resource resolver through its static constructor. EnsureInitialized does nothing by
 * itself. Calling it, as the Decompressor constructor does, forces the static constructor to run
 * first, so the resolver is in place once the call returns.
 */
using EmbeddedResources;
namespace RuntimeInit {
    class ModuleInitializer {
        private static bool flag;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized() { return; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ModuleInitializer() { }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ModuleInitializer() { InstallResolver(); }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InstallResolver() { ResourceResolver.Install(); }
    }
}
