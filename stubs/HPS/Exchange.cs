// Stand-in for the HOOPS Exchange sprocket of HOOPS Visualize (class HPS.Exchange) and the Parasolid sprocket
// (class HPS.Parasolid). The option kits keep what is set on them; files cannot be read: classifying a file
// throws Native.Absent and an import reports IOResult.UnableToLoadLibraries.

namespace HPS
{
    public class Exchange
    {
        public enum Units { Default, Millimeter, Centimeter, Meter, Inch, Foot, Yard, Micrometer, Kilometer, Point }
        public enum BRepMode { TessellationOnly, BRepOnly, BRepAndTessellation }
        public enum ImportMode { Complete, Incremental }
        public enum AnnotationCaptureFitting { PMIOnly, PMIFittingAndCaptures, CaptureSkip }

        public class JT { public enum TessellationLevel { Low, Medium, High } }
        public class STEP { public enum Field { ProductName, NextAssemblyUsageOccurrenceID, NextAssemblyUsageOccurrenceName, NextAssemblyUsageOccurrenceDescription, Both } }
        public class ProE
        {
            public enum ConstructionEntities { Off, On, All }
            public enum FamilyTable { BRepOnly, BRepOrTessellation, BRepOrTessellationOrGeneric, Base }
            public enum SessionColor { LastCreoVersion, ExchangeDefault, UserDefined, BaseColor }
        }
        public class Tessellation
        {
            public enum Level { ExtraLow, Low, Medium, High, ExtraHigh, UserDefined }
            public enum Accuracy { None, Standard, Accurate, GridAccurate, Minimum }
            public class Chord { public enum Limit { Default, Ratio, Height } }
        }

        public class CommonMeasurementOperator
        {
            public class MeasurementInsertedEvent : Event
            {
                internal MeasurementInsertedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
                public MeasurementInsertedEvent() { }
            }

            public class MeasurementDeletedEvent : Event
            {
                internal MeasurementDeletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
                public MeasurementDeletedEvent() { }
            }
        }

        public class Component : HPS.Component
        {
            internal Component(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public Component() { }
            /// <summary>The HOOPS Exchange entity (A3DEntity*) behind this component.</summary>
            public IntPtr GetExchangeEntity() => throw Native.Absent("Exchange.Component.GetExchangeEntity");
        }

        public class CADModel : HPS.CADModel
        {
            internal CADModel(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public CADModel() { }
            public CADModel(HPS.CADModel in_that) : base(getCPtr(in_that).Handle, false) { }
            /// <summary>The HOOPS Exchange model file (A3DAsmModelFile*) behind this model.</summary>
            public IntPtr GetExchangeEntity() => throw Native.Absent("Exchange.CADModel.GetExchangeEntity");
            /// <summary>Whether Visualize owns the Exchange model file (and deletes it with the model).</summary>
            public bool GetEntityOwnership() => throw Native.Absent("Exchange.CADModel.GetEntityOwnership");
            /// <summary>Re-reads the Exchange data; the notifier reports that the libraries could not be loaded.</summary>
            public ReloadNotifier Reload() => new ReloadNotifier();
        }

        public class ImportNotifier : IONotifier
        {
            internal ImportNotifier(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ImportNotifier() { }
            public ImportNotifier(IONotifier in_that) : base(getCPtr(in_that).Handle, false) { }
            /// <summary>
            /// This throws the IOException from Native.Absent instead of returning the imported
            /// model. In this stub Wait returns at once and Status reports UnableToLoadLibraries,
            /// so code that waits and then asks for the model reaches this throw.
            /// </summary>
            public CADModel GetCADModel() => throw Native.Absent("Exchange.ImportNotifier.GetCADModel");
        }

        public class ReloadNotifier : IONotifier
        {
            internal ReloadNotifier(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ReloadNotifier() { }
        }

        public class TranslationOptionsKit : SprocketKit
        {
            internal TranslationOptionsKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public TranslationOptionsKit() { }
        }

        public class ModelFileImportOptionsKit : SprocketKit
        {
            internal ModelFileImportOptionsKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ModelFileImportOptionsKit() { }
            /// <summary>
            /// This returns a new, empty kit. The library's GetDefault returns a kit filled with
            /// the default import settings.
            /// </summary>
            public static ModelFileImportOptionsKit GetDefault() => new ModelFileImportOptionsKit();
        }

        /// <summary>A configuration of a multi-configuration file (e.g. JT, SolidWorks).</summary>
        public class Configuration
        {
            private readonly string _name;
            private readonly Configuration[] _subconfigurations;
            public Configuration(string in_name, Configuration[] in_subconfigurations = null)
            {
                _name = in_name;
                _subconfigurations = in_subconfigurations ?? new Configuration[0];
            }
            public string GetName() => _name;
            public Configuration[] GetSubconfigurations() => _subconfigurations;
        }

        /// <summary>Import options; each setter records its value and returns the kit.</summary>
        public class ImportOptionsKit : SprocketKit
        {
            internal ImportOptionsKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ImportOptionsKit() { }
            private readonly Dictionary<string, object[]> _options = new Dictionary<string, object[]>();
            /// <summary>
            /// Options live only in this dictionary, and a later call for the same name replaces
            /// the earlier values. File.Import ignores its kit, so no option set here ever affects
            /// an import, unlike the library, where the import reads these settings from the kit.
            /// </summary>
            private ImportOptionsKit Set(string option, params object[] values) { _options[option] = values; return this; }
            private ImportOptionsKit Unset(string option) { _options.Remove(option); return this; }
            /// <summary>
            /// Like ModelFileImportOptionsKit.GetDefault, this gives a kit with nothing recorded
            /// rather than the library's default settings.
            /// </summary>
            public static ImportOptionsKit GetDefault() => new ImportOptionsKit();
            public bool ShowConfiguration(out string[] out_configuration)
            {
                out_configuration = _options.TryGetValue("Configuration", out object[] v) ? v[0] as string[] : null;
                return out_configuration != null;
            }
            public ImportOptionsKit SetActiveFilter(bool v0) => Set("ActiveFilter", v0);
            public ImportOptionsKit SetAnnotationCaptureFitting(AnnotationCaptureFitting v0) => Set("AnnotationCaptureFitting", v0);
            public ImportOptionsKit SetAttributes(bool v0) => Set("Attributes", v0);
            public ImportOptionsKit SetBRepMode(BRepMode v0) => Set("BRepMode", v0);
            public ImportOptionsKit SetCatiaV4LogicalNameSearching(bool v0) => Set("CatiaV4LogicalNameSearching", v0);
            public ImportOptionsKit SetComputePreferredOpenShellOrientation(bool v0) => Set("ComputePreferredOpenShellOrientation", v0);
            public ImportOptionsKit SetConfiguration(string[] v0) => Set("Configuration", v0);
            public ImportOptionsKit SetConstructionAndReferences(bool v0) => Set("ConstructionAndReferences", v0);
            public ImportOptionsKit SetDefaultUnits(Units v0) => Set("DefaultUnits", v0);
            public ImportOptionsKit SetDrawings(bool v0) => Set("Drawings", v0);
            public ImportOptionsKit SetExternalProductOccurrence(bool v0) => Set("ExternalProductOccurrence", v0);
            public ImportOptionsKit SetFeatureTrees(bool v0) => Set("FeatureTrees", v0);
            public ImportOptionsKit SetGeometryDefaultColor(RGBAColor v0) => Set("GeometryDefaultColor", v0);
            public ImportOptionsKit SetHiddenObjects(bool v0) => Set("HiddenObjects", v0);
            public ImportOptionsKit SetIFCEdges(bool v0) => Set("IFCEdges", v0);
            public ImportOptionsKit SetIFCFaceOptimization(bool v0) => Set("IFCFaceOptimization", v0);
            public ImportOptionsKit SetIFCMetadata(bool v0) => Set("IFCMetadata", v0);
            public ImportOptionsKit SetIFCOwnerHistoryOptimization(bool v0) => Set("IFCOwnerHistoryOptimization", v0);
            public ImportOptionsKit SetInventorEmbeddedTessellation(bool v0) => Set("InventorEmbeddedTessellation", v0);
            public ImportOptionsKit SetJTTessellationLevel(JT.TessellationLevel v0) => Set("JTTessellationLevel", v0);
            public ImportOptionsKit SetMode(ImportMode v0) => Set("Mode", v0);
            public ImportOptionsKit SetPDF3DStreamIndex(int v0) => Set("PDF3DStreamIndex", v0);
            public ImportOptionsKit SetPMI(bool v0) => Set("PMI", v0);
            public ImportOptionsKit SetPMIDefaultColor(RGBColor v0, bool v1) => Set("PMIDefaultColor", v0, v1);
            public ImportOptionsKit SetPMIDefaultUnits(Units v0) => Set("PMIDefaultUnits", v0);
            public ImportOptionsKit SetPMIFlipping(bool v0) => Set("PMIFlipping", v0);
            public ImportOptionsKit SetPMIPrecision(int v0) => Set("PMIPrecision", v0);
            public ImportOptionsKit SetPRCReadHelper(bool v0) => Set("PRCReadHelper", v0);
            public ImportOptionsKit SetProEConstructionEntities(ProE.ConstructionEntities v0) => Set("ProEConstructionEntities", v0);
            public ImportOptionsKit SetProEDatum(bool v0) => Set("ProEDatum", v0);
            public ImportOptionsKit SetProEDimensionTolerance(bool v0) => Set("ProEDimensionTolerance", v0);
            public ImportOptionsKit SetProEExplodedViews(bool v0) => Set("ProEExplodedViews", v0);
            public ImportOptionsKit SetProEFamilyTableSource(ProE.FamilyTable v0) => Set("ProEFamilyTableSource", v0);
            public ImportOptionsKit SetProEHomeView(bool v0) => Set("ProEHomeView", v0);
            public ImportOptionsKit SetProEMissingBoolean(bool v0) => Set("ProEMissingBoolean", v0);
            public ImportOptionsKit SetProEMissingFlexibleComponent(bool v0) => Set("ProEMissingFlexibleComponent", v0);
            public ImportOptionsKit SetProESessionColor(ProE.SessionColor v0) => Set("ProESessionColor", v0);
            public ImportOptionsKit SetProESkeletons(bool v0) => Set("ProESkeletons", v0);
            public ImportOptionsKit SetProESubpartPMI(bool v0) => Set("ProESubpartPMI", v0);
            public ImportOptionsKit SetRemovedViews(bool v0) => Set("RemovedViews", v0);
            public ImportOptionsKit SetRhinoForceRenderedModeColors(bool v0) => Set("RhinoForceRenderedModeColors", v0);
            public ImportOptionsKit SetSTEPFirstColorPreference(bool v0) => Set("STEPFirstColorPreference", v0);
            public ImportOptionsKit SetSTEPNamePreference(STEP.Field v0) => Set("STEPNamePreference", v0);
            public ImportOptionsKit SetSTEPOrientationHealing(bool v0) => Set("STEPOrientationHealing", v0);
            public ImportOptionsKit SetSTEPShellBasedSurfaceModelSplitting(bool v0) => Set("STEPShellBasedSurfaceModelSplitting", v0);
            public ImportOptionsKit SetSTEPValidationProperties(bool v0) => Set("STEPValidationProperties", v0);
            public ImportOptionsKit SetSearchRootDirectory(bool v0, bool v1) => Set("SearchRootDirectory", v0, v1);
            public ImportOptionsKit SetSolids(bool v0) => Set("Solids", v0);
            public ImportOptionsKit SetSolidworksDisplayVisibleDatum(bool v0) => Set("SolidworksDisplayVisibleDatum", v0);
            public ImportOptionsKit SetSurfaces(bool v0) => Set("Surfaces", v0);
            public ImportOptionsKit SetTessellationAccuracy(Tessellation.Accuracy v0, bool v1, bool v2, int v3) => Set("TessellationAccuracy", v0, v1, v2, v3);
            public ImportOptionsKit SetTessellationCleanup(bool v0) => Set("TessellationCleanup", v0);
            public ImportOptionsKit SetTessellationLevel(Tessellation.Chord.Limit v0, double v1, double v2) => Set("TessellationLevel", v0, v1, v2);
            public ImportOptionsKit SetTessellationLevel(Tessellation.Level v0) => Set("TessellationLevel", v0);
            public ImportOptionsKit SetTessellationMaximumEdgeLength(double v0) => Set("TessellationMaximumEdgeLength", v0);
            public ImportOptionsKit SetTessellationPreservesUVPoints(bool v0) => Set("TessellationPreservesUVPoints", v0);
            public ImportOptionsKit SetUnigraphicsFittedCamera(bool v0) => Set("UnigraphicsFittedCamera", v0);
            public ImportOptionsKit SetWireframes(bool v0) => Set("Wireframes", v0);
            /// <summary>
            /// Of the Unset methods, only UnsetConfiguration removes a name that a setter of this
            /// stub stores. The others remove names that nothing here writes, so they change
            /// nothing, whereas the library clears the option.
            /// </summary>
            public ImportOptionsKit UnsetCatiaV4LogicalNameForRootDirectory() => Unset("CatiaV4LogicalNameForRootDirectory");
            public ImportOptionsKit UnsetCatiaV5Cache() => Unset("CatiaV5Cache");
            public ImportOptionsKit UnsetConfiguration() => Unset("Configuration");
            public ImportOptionsKit UnsetIFCAttributeXMLFile() => Unset("IFCAttributeXMLFile");
            public ImportOptionsKit UnsetIFCCodePageName() => Unset("IFCCodePageName");
            public ImportOptionsKit UnsetIncrementalComponentPaths() => Unset("IncrementalComponentPaths");
            public ImportOptionsKit UnsetLocation() => Unset("Location");
            public ImportOptionsKit UnsetNURBSConversion() => Unset("NURBSConversion");
            public ImportOptionsKit UnsetPMISubstitutionFont() => Unset("PMISubstitutionFont");
            public ImportOptionsKit UnsetProECodePageName() => Unset("ProECodePageName");
            public ImportOptionsKit UnsetSTEPCodePageName() => Unset("STEPCodePageName");
            public ImportOptionsKit UnsetSearchDirectories() => Unset("SearchDirectories");
            public ImportOptionsKit UnsetSearchDirectoriesByFile() => Unset("SearchDirectoriesByFile");
            public ImportOptionsKit UnsetSewingTolerance() => Unset("SewingTolerance");
            public ImportOptionsKit UnsetTextureDirectories() => Unset("TextureDirectories");
            public ImportOptionsKit UnsetUnigraphicsPreferredReferenceSets() => Unset("UnigraphicsPreferredReferenceSets");
        }

        /// <summary>Reads CAD files through HOOPS Exchange.</summary>
        public class File
        {
            public enum Format
            {
                Unsupported, ACIS, CADDS, CATIAV4, CATIAV5, CGR, COLLADA, CreoProE, DWG, DXF, IDEAS, IFC, IGES, Inventor, JT,
                KeyholeMarkupLanguage, LatticeXVL, OneSpaceDesigner, Parasolid, PDF, PRC, Rhino, NXUnigraphics, SolidEdge,
                SolidWorks, STEP, StereoLithography, ThreeDStudioMax, ThreeDXML, Universal3D, VDAFS, VRML, WavefrontObject,
                Revit, GLTF, DWF, FBX, STEPXML, ThreeMF, Invalid = 1000, STL = StereoLithography
            }

            /// <summary>
            /// GetFormat and GetConfigurations throw an IOException with
            /// IOResult.UnableToLoadLibraries for every file name, including null or empty ones.
            /// The library opens the file and returns its format or its list of configurations.
            /// </summary>
            public static Format GetFormat(string in_file_name) => throw Native.Absent("Exchange.File.GetFormat(" + in_file_name + ")");
            public static Configuration[] GetConfigurations(string in_file_name) => throw Native.Absent("Exchange.File.GetConfigurations(" + in_file_name + ")");
            /// <summary>The import cannot start; the notifier reports that the libraries could not be loaded.</summary>
            public static ImportNotifier Import(string in_file_name, ImportOptionsKit in_options) => new ImportNotifier();
            /// <summary>
            /// Like the overload above, this ignores both the model-file pointer and the options.
            /// It returns a notifier with no import behind it.
            /// </summary>
            public static ImportNotifier Import(IntPtr in_model_file, ModelFileImportOptionsKit in_options) => new ImportNotifier();
        }
    }

    /// <summary>
    /// The Parasolid classes have only their constructors. Its File class is empty and the
    /// tessellation kits store no settings, while the library's Parasolid sprocket provides file
    /// import and export and setters on these kits.
    /// </summary>
    public class Parasolid
    {
        public class Component : HPS.Component
        {
            internal Component(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public Component() { }
        }

        public class CADModel : HPS.CADModel
        {
            internal CADModel(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public CADModel() { }
        }

        public class ImportNotifier : IONotifier
        {
            internal ImportNotifier(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ImportNotifier() { }
        }

        public class FacetTessellationKit : SprocketKit
        {
            internal FacetTessellationKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public FacetTessellationKit() { }
        }

        public class LineTessellationKit : SprocketKit
        {
            internal LineTessellationKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public LineTessellationKit() { }
        }

        public class File { }
    }
}
