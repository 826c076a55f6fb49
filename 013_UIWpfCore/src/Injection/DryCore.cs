using DryIoc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using UI.BusinessLogic.ViewModels;
using UI.Graphics3D.Views;
using UI.Interfaces;
using UI.Localization;
using UI.WpfCore.Views;

using Expop = System.Composition.ExportAttribute;

using GARSALIA.Logging;
using UI.Injection;
using UI.Injection.Dry;

namespace UI.WpfCore.Injection
{
    /// <summary>
    /// Startup container that catalogs assemblies from the configured folder and registers their
    /// exports with DryIoc.
    /// </summary>
    public class DryCore : MvvmCore<global::UI.Injection.DryCannoli>
    {
        private static DryCore _current = null;

        protected DryCore() { }

        protected DryCore(MvvmCoreSettings settings) : base(settings)
        {

        }
        /// <summary>
        /// Only the first call creates the instance; later calls return it and ignore their
        /// settings argument.
        /// </summary>
        public static DryCore Initialize(MvvmCoreSettings settings = null)
        {
            if (_current != null)
            {
                return _current;
            }

            _current = new DryCore(settings ?? new MvvmCoreSettings());
            return _current;

        }

        /// <summary>
        /// Decides by full file path which files are cataloged; the default excludes any path
        /// containing "Prism". Setting it to null is treated as accept-all.
        /// </summary>
        public static Predicate<string> Catalogable { get; set; } = f => { return !f.Contains("Prism"); };


        protected override void Initialize()
        {

            // The base initialization runs first, so the settings and container are set up before
            // assemblies are scanned.
            base.Initialize();
            // The core's settings are what the Bootstrapper resolves to set after the shell is made.
            DryCannoli.DryContainer.RegisterInstance(_settings);

            if (string.IsNullOrEmpty(_settings.DefaultPath) == false)
            {
                var target = new List<Assembly>();

                Catalogable ??= f => true;

                // Both .dll and .exe files are scanned, because executables can also carry
                // exports.
                var dllFiles = Directory.GetFiles(_settings.DefaultPath, "*.dll");
                var exeFiles = Directory.GetFiles(_settings.DefaultPath, "*.exe");
                var candidateFiles = dllFiles.ToList();
                candidateFiles.AddRange(exeFiles);
                var excludedFileNames = candidateFiles.Where(f => !Catalogable(f)).Select(System.IO.Path.GetFileName).ToList();
                var catalogedFileNames = candidateFiles.Where(f => Catalogable(f)).Select(System.IO.Path.GetFileName).ToList();

                // Keys are normalized full paths compared without case, so an assembly already
                // loaded from this folder is reused instead of being loaded a second time.
                var loadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
                foreach (Assembly asm1 in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Dynamic assemblies and those loaded from bytes have no file location and
                    // could never match a file on disk.
                    if (!asm1.IsDynamic && !string.IsNullOrEmpty(asm1.Location))
                    {
                        string full = Path.GetFullPath(asm1.Location);
                        loadedAssemblies.TryAdd(full, asm1);
                    }
                }

                // Inspire.exe path (could discover types / exports)
                string inspireExePath = Path.GetFullPath(Path.Combine(_settings.DefaultPath, "Inspire.exe"));
                var inspireEntryAsm = Assembly.GetEntryAssembly();
                foreach (var filepath in candidateFiles.Where(f => Catalogable(f)))
                {
                    Assembly assembly = null;
                    bool isExeCandidate = Path.GetFileName(filepath).EndsWith(".exe", StringComparison.OrdinalIgnoreCase);

                    try
                    {
                        // Resolve full normalized path for current candidate
                        string full = Path.GetFullPath(filepath);

                        // 1) If already in domain use the existing reference.
                        if (loadedAssemblies.TryGetValue(full, out var existing))
                        {
                            assembly = existing;
                        }

                        // 2) Not yet loaded → protect ourselves from BadImageFormatException before calling LoadFrom.
                        else 
                        {
                            // Native DLLs in the folder would make LoadFrom throw
                            // BadImageFormatException, so the PE header is checked first.
                            if (!IsLikelyValidManagedAssembly(filepath))
                            {
                                // Skip
                                continue;
                            }

                            // Safe to load
                            assembly = Assembly.LoadFrom(filepath);
                        }

                        // ---- Post-resolution registration ----

                        // Add every resolved assembly
                        if (assembly != null)
                        {
                            // Assemblies that are already loaded are added as well, so their
                            // exports still get registered.
                            target.Add(assembly);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Skip invalid DLL/EXE silently
                        continue;
                    }
                }
                // The list keeps the folder's file order, with .dll files before .exe files.
                RegisterWithMef(target);
                
            }
            else
            {
                // With no folder configured, only the WPF framework assembly is handed to the
                // registration step.
                RegisterWithMef(new List<Assembly>() { typeof(System.Windows.Controls.ViewBase).Assembly });
            }
        }

        /// <summary>
        /// Registers exports from every given assembly, then logs a debug warning if no
        /// RadPaneGroup-related registration exists afterwards.
        /// </summary>
        private static void RegisterWithMef(IEnumerable<Assembly> catalog)
        {
            var script = catalog.ToList();
            var logService = LogItFactory.Instance?.GetLogger("DryCore");
            // Check for RadPaneGroupRegionAdapter exports in Inspire specifically
            foreach (var asm in script)
            {
                var asmName = asm.GetName().Name;
                // This block only inspects the assembly named Inspire. Any reflection failure here
                // is swallowed so that registration below still runs.
                if (asmName == "Inspire")
                {
                    try
                    {
                        var types = asm.GetTypes();
                        var adapterType = types.FirstOrDefault(t => t.Name == "RadPaneGroupRegionAdapter");
                        if (adapterType != null)
                        {
                            var attrs = adapterType.GetCustomAttributes(false);
                            var exportAttrs = adapterType.GetCustomAttributes(typeof(Expop), false);
                        }

                        // Count all exports
                        var allExports = types.Where(t => t.GetCustomAttributes(typeof(Expop), false).Any()).ToList();
                        foreach (var exp in allExports.Take(10))
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            // An assembly that throws during export scanning is not caught here and aborts
            // startup.
            DryCannoli.DryContainer.RegisterExportsV2(script);
            // Matches by name substring on both the service type and the implementation type. A
            // missing registration is only logged and never throws.
            if (!DryCannoli.DryContainer.GetServiceRegistrations().Where(r => r.ServiceType.Name.Contains("RadPaneGroup") ||
                (r.ImplementationType?.Name.Contains("RadPaneGroup") ?? false)).ToList().Any())
            {

                if (logService != null)
                    logService.Debug("[DryCore] WARNING: No RadPaneGroup registrations found after MEF scanning!");
            }

        }

        /// <summary>
        /// Checks if a file is a managed .NET assembly by inspecting PE headers.
        /// Returns true if CLI header present (managed code).
        /// </summary>
        /// <param name="path">Path to the DLL/EXE to validate.</param>
        internal static bool IsLikelyValidManagedAssembly(string path)
        {
            using Stream file = new FileStream(path, FileMode.Open, FileAccess.Read);
            using BinaryReader br = new BinaryReader(file);

            // PE files start with a DOS header; e_lfanew at 0x3C has offset to NT headers.
            if (file.Length < 0x40) return false;

            file.Position = 0x3C;
            uint peOffset = br.ReadUInt32();
            // A zero e_lfanew falls back to 0x80, the usual offset of the NT headers after a
            // standard DOS stub.
            if (peOffset == 0) peOffset = 0x80;
            // Rejects a header offset with fewer than 256 bytes after it, so the later
            // fixed-offset reads stay inside the file.
            if (peOffset > file.Length - 0x100) return false;

            file.Position = peOffset;
            if (br.ReadUInt32() != 0x00004550) return false; // 'PE\0\0'

            // IMAGE_FILE_HEADER
            file.Position += 20; // skip IMAGE_FILE_HEADER fields
            // The optional header starts 24 bytes after the PE signature: a 4-byte signature plus
            // a 20-byte file header.
            ushort optionalHeaderMagic = br.ReadUInt16(); // PE32 (0x10B) or PE32+ (0x20B)

            // Compute Optional Header Data Directory[14] offset (CLR header RVA) per PE layout.
            ushort cliOffset = 0;
            switch (optionalHeaderMagic)
            {
                case 0x10B: // IMAGE_NT_OPTIONAL_HDR32_MAGIC
                    // Data directory 14 lies 208 bytes into a PE32 optional header. For example, a
                    // peOffset of 0x80 gives 128 + 232 = 360.
                    cliOffset = (ushort)(peOffset + 24 + 208);
                    break;
                case 0x20B: // IMAGE_NT_OPTIONAL_HDR64_MAGIC
                    // In PE32+ the directory is 16 bytes later because of the 64-bit image base
                    // and stack and heap fields. The sum is truncated to ushort, so a peOffset
                    // near 65 KB or more would wrap around.
                    cliOffset = (ushort)(peOffset + 24 + 224);
                    break;
                default:
                    return false;
            }

            // IMAGE_DATA_DIRECTORY[14] RVA (first DWORD at that entry).
            file.Position = cliOffset;
            // A non-zero CLR header RVA means managed code. Open and read errors are not caught
            // here and surface to the caller's catch.
            return br.ReadUInt32() != 0u; // if RVA == 0, no CLR header → likely raw native / corrupt
        }

    }

}
