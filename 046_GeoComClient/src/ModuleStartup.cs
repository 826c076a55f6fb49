/*
 * Installs the resource resolver the first time this type is used.
 */
using EmbeddedResources;
class ModuleStartup {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ModuleStartup() {
        ResourceResolver.Install();
    }
}
