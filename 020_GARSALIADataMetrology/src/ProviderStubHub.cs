using System.Threading;
using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.CloudOperations;
using GARSALIA.Fitting.Geometry;
using GARSALIA.GDT;
using GARSALIA.Meshing;

namespace GARSALIA.Data.Metrology {
    /// <summary>
    /// Shared registry of replaceable analysis services. Every slot starts filled by the static
    /// constructor, so callers can read any property without first registering an implementation.
    /// </summary>
    public static class ProviderStubHub {
        static ITranslate translator;
        static ICADAnalysis cadAnalysis;
        static IGDTAnalysis gdtAnalysis;
        static ICloudOperations _cloudOperations;
        static IMeshingOperations meshingOperations;
        static IFeatureExtractionProvider featureExtractionProvider;
        static ICADImporter cadImporter;
        static ICADAlignment cadAlignment;
        static IEntitlement entitlement;

        /// <summary>
        /// Runs once before first use of the class, installing default implementations. Later
        /// assignments through the setters replace them for all callers.
        /// </summary>
        static ProviderStubHub() {
            Translator = new TranslateTestDouble();
            CADAnalysis = CADAnalysisFactoryTestDouble.GetInstance();
            GDTAnalysis = GDTAnalysisFactoryTestDouble.GetInstance();
            CloudOperations = CloudOperationsFactoryTestDouble.GetInstance();
            MeshingOperations = MeshingOperationsFactoryTestDouble.GetInstance();
            FeatureExtractionProvider = FeatureExtractionProviderFactoryTestDouble.GetInstance();
            CADImporter = CADImporterFactoryTestDouble.GetInstance();
            CADAlignment = CADAlignmentFactoryTestDouble.GetInstance();
            Entitlement = new DefaultEntitlement();
        }

        public static ITranslate Translator {
            get => translator;
            // Interlocked.Exchange publishes the new reference atomically with a full fence, so a
            // thread swapping a provider never leaves another thread reading a torn or
            // stale-ordered value. The getter does a plain read, so a caller may still hold the
            // previous provider after a swap. Null is not rejected here.
            set => Interlocked.Exchange(ref translator, value);
        }

        public static ICADAnalysis CADAnalysis {
            get => cadAnalysis;
            set => Interlocked.Exchange(ref cadAnalysis, value);
        }

        public static IGDTAnalysis GDTAnalysis {
            get => gdtAnalysis;
            set => Interlocked.Exchange(ref gdtAnalysis, value);
        }

        public static ICloudOperations CloudOperations {
            get => _cloudOperations;
            set => Interlocked.Exchange(ref _cloudOperations, value);
        }

        public static IMeshingOperations MeshingOperations {
            get => meshingOperations;
            set => Interlocked.Exchange(ref meshingOperations, value);
        }

        public static IFeatureExtractionProvider FeatureExtractionProvider {
            get => featureExtractionProvider;
            set => Interlocked.Exchange(ref featureExtractionProvider, value);
        }

        public static ICADImporter CADImporter {
            get => cadImporter;
            set => Interlocked.Exchange(ref cadImporter, value);
        }

        public static ICADAlignment CADAlignment {
            get => cadAlignment;
            set => Interlocked.Exchange(ref cadAlignment, value);
        }

        public static IEntitlement Entitlement {
            get => entitlement;
            set => Interlocked.Exchange(ref entitlement, value);
        }
    }
}
