using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Logging;

namespace GARSALIA.CAD
{
    /// <summary>
    /// Type-level serialization marker. The schema number read back by GetSavedSchema decides
    /// whether the legacy cache block is present.
    /// </summary>
    [Blur(-100, 2)]
    public abstract class CADModel : IDisposable, IBlurSerializable
    {
        public enum AnalysisPrepState
        {
            None = 0,
            Success = 1,
            Fail = 2,
            Invalid = 3,
            Ready = Success,
            // The CAD toy's names: a model that could not be read, one whose caches failed, one not prepared.
            Error = Invalid,
            Failed = Fail,
            Unprepared = None
        }

        public class ExportToFileOptions
        {
            public ExportToFileOptions()
            {
                BrepCompression = CompressBrepType.None;
                CompressTessellation = false;
                RemoveBrep = false;
                RemoveAttributes = false;
            }

            public enum CompressBrepType
            {
                None = 0,
                Low = 1,
                Medium = 2,
                High = 3
            }

            public CompressBrepType BrepCompression { get; set; }

            public bool CompressTessellation { get; set; }

            public bool RemoveBrep { get; set; }

            public bool RemoveAttributes { get; set; }
        }

        [Blur("CachedExtractedGeomInfo", 1)]
        public class CachedExtractedGeomInfo : IBlurSerializable
        {
            public CachedExtractedGeomInfo(string entityPath, NVector3 selectionPoint, NVector3 selectionNormal, bool gotPointAndNormal, NMesh faceMesh, GeometryBase geom)
            {
                EntityPath = entityPath;
                SelectionPoint = selectionPoint;
                SelectionNormal = selectionNormal;
                GotPointAndNormal = gotPointAndNormal;
                FaceMesh = faceMesh;
                Geom = geom;
            }

            public virtual void Serialize(BlurSerializer s)
            {
                s.Write(EntityPath);
                s.Write(SelectionPoint);
                s.Write(SelectionNormal);
                s.Write(GotPointAndNormal);
                // The mesh and geometry are written as objects so the serializer can record their
                // runtime type and a null value. The reading constructor casts the result of
                // ReadObject back to the declared type.
                s.Write((object)FaceMesh);
                s.Write((object)Geom);
            }

            protected CachedExtractedGeomInfo(BlurSerializer s)
            {
                int schema = s.GetSavedSchema(this);

                EntityPath = s.ReadString();

                // Data saved before schema 1 holds the two vectors in the legacy layout. Newer
                // data uses the generic reader, so both branches must keep reading point before
                // normal.
                if (schema < 1)
                {
                    SelectionPoint = NVector3.ReadLegacyVector(s);
                    SelectionNormal = NVector3.ReadLegacyVector(s);
                }
                else
                {
                    SelectionPoint = s.Read<NVector3>();
                    SelectionNormal = s.Read<NVector3>();
                }

                GotPointAndNormal = s.ReadBool();
                FaceMesh = (NMesh)s.ReadObject();
                Geom = (GeometryBase)s.ReadObject();
            }

            public string EntityPath { get; }

            public NVector3 SelectionPoint { get; }

            public NVector3 SelectionNormal { get; }

            public bool GotPointAndNormal { get; }

            public NMesh FaceMesh { get; }

            public GeometryBase Geom { get; }
        }

        public class FaceBoundaryData
        {
            public FaceBoundaryData()
            {
                Loops = new List<CADModel.FaceBoundaryData.Loop>();
            }

            public FaceBoundaryData(FaceBoundaryData rhs)
            {
                // The copy skips null loops and deep-copies each remaining loop, so scaling the
                // copy never moves the source points.
                Loops = rhs.Loops != null ? rhs.Loops.Where(l => l != null).Select(l => new Loop(l)).ToList() : new List<Loop>();
            }

            public List<Loop> Loops { get; } = new List<Loop>();

            public void Scale(double s)
            {
                // An early exit for a factor of exactly one avoids walking every point. Any other
                // value, including zero or a negative, is applied to every edge.
                if (s == 1.0) return;

                if (Loops.HasElements())
                    Loops.ForEach(l => l.Scale(s));
            }

            public List<NVector3> GetPoints()
            {
                List<NVector3> pointsOnFace = new List<NVector3>();

                if (Loops.HasElements())
                    pointsOnFace = Loops.Where(l => l != null).SelectMany(l => l.GetPoints()).ToList();

                return pointsOnFace;
            }

            public class Loop
            {
                public Loop()
                {
                    Edges = new List<Edge>();
                }

                public Loop(Loop rhs)
                {
                    Edges = rhs.Edges != null ? rhs.Edges.Where(ed => ed != null).Select(ed => new Edge(ed)).ToList() : new List<Edge>();
                }

                public void Scale(double s)
                {
                    if (s == 1.0) return;

                    if (Edges.HasElements())
                        Edges.ForEach(ed => ed.Scale(s));
                }

                public List<Edge> Edges { get; } = new List<Edge>();

                public List<NVector3> GetPoints()
                {
                    List<NVector3> pointsOnLoop = new List<NVector3>();

                    if (Edges.HasElements())
                        pointsOnLoop = Edges.Where(ed => ed != null).SelectMany(ed => ed.GetPoints()).ToList();

                    return pointsOnLoop;
                }

                public class Edge
                {
                    public Edge()
                    {
                        Points = new List<NVector3>();
                    }

                    public Edge(Edge rhs)
                    {
                        // Invalid points are dropped when copying. As a result, a copied edge can
                        // have fewer points than its source, which shifts the segment indices
                        // built from it.
                        Points = rhs.Points != null ? rhs.Points.Where(p => p.IsValid()).ToList() : new List<NVector3>();
                    }
                    /// <summary>
                    /// The setter can replace the list with null. GetPoints and the copy
                    /// constructor guard against that, but Scale and the line builder rely on
                    /// HasElements.
                    /// </summary>
                    public List<NVector3> Points { get; set; } = new List<NVector3>();

                    public List<NVector3> GetPoints()
                    {
                        List<NVector3> points = new List<NVector3>();

                        if (Points.HasElements())
                            points = Points.Where(p => p.IsValid()).ToList();

                        return points;
                    }

                    public void Scale(double s)
                    {
                        if (Points.HasElements())
                            Points = Points.Select(p => p * s).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// This is one millimetre expressed in the default profile's length units. For example, it
        /// is 1.0 when the default is millimetres and about 0.03937 when it is inches. It is
        /// computed once, when the type is first initialized, so later changes to the default
        /// profile are not reflected.
        /// </summary>
        private static readonly double MaxOffAxisDistToAddNewPointInches = UnitOfLength.Convert(1.0, UnitOfLength.UnitType.Millimeters, UnitsProfile.Default.LengthUnits);

        protected string _fileName;
        protected CADModelUnits _units;
        protected object _cadModelImpl;
        private bool _disposed;

        public abstract CADModel MakeDeepCopy();

        /// <summary>
        /// This serializes everything except the _extractedGeomCache, which will be recreated as needed.
        /// </summary>
        /// <param name="s"></param>
        public virtual void Serialize(BlurSerializer s)
        {
            // Write order must match the reading constructor exactly: file name, units, then prep
            // state. Reordering or inserting a field without a schema check breaks loading of
            // saved models.
            s.Write(_fileName);
            s.Write(_units);
            s.Write(PrepForAnalysisState);
        }

        private Dictionary<string, CachedExtractedGeomInfo> _extractedGeomCache = new Dictionary<string, CachedExtractedGeomInfo>();
        protected CADModel(BlurSerializer s)
        {
            int schema = s.GetSavedSchema(this);

            _fileName = s.ReadString();
            _units = s.Read<CADModelUnits>();
            PrepForAnalysisState = s.Read<AnalysisPrepState>();

            // Schema 1 files stored the extracted-geometry cache after the prep state. It is read
            // here only so the stream position stays in step with the writer. The dictionary is
            // then discarded, because Serialize never writes the cache and the entries are rebuilt
            // on demand.
            if (schema == 1)
            {
                s.ReadDictionaryStringOb<CachedExtractedGeomInfo>();
            }
            // If there is any data in _extractedGeomCache, it must be recreated every time the object is read in.
            _extractedGeomCache = new Dictionary<string, CachedExtractedGeomInfo>();
        }

        public string FileName { get { return _fileName; } }

        public CADModelUnits Units { get { return _units; } }

        public object CADModelImpl { get { return _cadModelImpl; } }

        public AnalysisPrepState PrepForAnalysisState { get; protected set; }

        protected CADModel()
        {
            _fileName = "";
            _units = CADModelUnits.Unknown;
            _cadModelImpl = null;
            PrepForAnalysisState = AnalysisPrepState.None;
        }

        /// <summary>
        /// Copy constructor - make a shallow copy.
        /// Derived classes should copy any additional helpful arguments into it's impl.
        /// </summary>
        /// <param name="other"></param>
        protected CADModel(CADModel other)
        {
            _fileName = other._fileName;
            _units = other._units;
            PrepForAnalysisState = other.PrepForAnalysisState;
            // Let the derived class handle the part where they share a pointer in _impl.
        }

        protected CADModel(string fileName, CADModelUnits units, object cadModelImpl)
        {
            _fileName = fileName;
            _units = units;
            _cadModelImpl = cadModelImpl;
            PrepForAnalysisState = AnalysisPrepState.None;
        }

        /// <summary>
        /// Every field this base class owns is exchanged, including the implementation object, so
        /// ownership of the disposable implementation moves along with it. The disposed flag is not
        /// swapped.
        /// </summary>
        public void SwapData(CADModel rhs)
        {
            string fileName = _fileName;
            CADModelUnits units = _units;
            object impl = _cadModelImpl;
            AnalysisPrepState prepState = PrepForAnalysisState;
            _fileName = rhs._fileName;
            _units = rhs._units;
            _cadModelImpl = rhs._cadModelImpl;
            PrepForAnalysisState = rhs.PrepForAnalysisState;
            rhs._fileName = fileName;
            rhs._units = units;
            rhs._cadModelImpl = impl;
            rhs.PrepForAnalysisState = prepState;
        }

        /// <summary>
        /// Get the scale factor that should be applied when creating a transform for a cad model with units of shapeUnit to an object with units units.
        /// This is just 1/GetCADModelScale.
        /// </summary>
        /// <param name="fromUnits"></param>
        /// <returns></returns>
        public double GetScaleFromUnitsProfileToCAD(UnitsProfile fromUnits)
        {
            // The reciprocal of the CAD-to-profile factor. If the CAD model is in inches and the
            // profile is in millimetres, the forward factor is 25.4, so this returns about
            // 0.03937. A zero forward factor would produce infinity.
            return 1.0 / GetScaleFromCADToUnitsProfile(fromUnits);
        }

        /// <summary>
        /// Get the scale factor that should be applied when creating a transform for an object with units shapeUnit to a cad model with units units.
        /// </summary>
        /// <param name="toUnits"></param>
        /// <returns></returns>
        public double GetScaleFromCADToUnitsProfile(UnitsProfile toUnits)
        {
            UnitsProfile cadUnits = GetCADUnitsProfile();
            return UnitOfLength.GetConversionFactor(cadUnits, toUnits);
        }

        public UnitsProfile GetCADUnitsProfile()
        {
            UnitsProfile cadUnits = new UnitsProfile();

            // An Unknown unit falls back to millimetres. Any value not listed leaves the profile
            // at whatever a new UnitsProfile holds by default.
            switch (Units)
            {
                case CADModelUnits.Unknown:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Millimeters;
                    break;
                case CADModelUnits.Millimeter:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Millimeters;
                    break;
                case CADModelUnits.Centimeter:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Centimeters;
                    break;
                case CADModelUnits.Meter:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Meters;
                    break;
                case CADModelUnits.Kilometer:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Kilometers;
                    break;
                case CADModelUnits.Point:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Points;
                    break;
                case CADModelUnits.Pica:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Picas;
                    break;
                case CADModelUnits.Inch:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Inches;
                    break;
                case CADModelUnits.Foot:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Feet;
                    break;
                case CADModelUnits.Yard:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Yards;
                    break;
                case CADModelUnits.Mile:
                    cadUnits.LengthUnits = UnitOfLength.UnitType.Miles;
                    break;
            }

            return cadUnits;
        }

        /// <summary>
        /// Outputs the list of full model tree paths in the cad model. (vector gets replaced.) Also outputs the types of each entity in the
        /// path list if pathTypes is non-null.
        /// </summary>
        /// <param name="pathsInOrder">Output paths in the tree</param>
        /// <param name="facesOnly">Filter type to faces only (from #pluglib)</param>
        public virtual void EnumerateCADPaths(out List<string> pathsInOrder, out Dictionary<string, int> pathTypes, bool facesOnly = false)
        {
            pathsInOrder = null;
            pathTypes = null;
        }

        public virtual void DumpModelTree(out List<string> results)
        {
            results = null;
        }

        public virtual List<IntPtr> GetEntityPointersFromPath(string entityPath)
        {
            return null;
        }

        /// <summary>
        /// Creates a NMesh from the CAD model CAD tessellation.
        /// 
        /// If specificBrep is provided, it should be an IntPtr returned by GetEntityPointersFromPath that points to an entity that this CADModel knows
        /// how to interpret.  In that case, a mesh for just the referenced entity will be created. Otherwise a mesh for the entire model will be created.
        /// specificBrepTransform will be the NTransform, if one exists, for the node that is referenced by specificBrep.
        /// </summary>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public virtual NMesh CreateMeshFromCADTessellation(UnitsProfile unitsProfile, CADTessellationParams tessParams,
            bool forceReTessellationToMatchParams, IntPtr specificBrep,
            out NTransform specificBrepTransform, bool includeHidden,
            out bool oneOrMoreFailed, CancellationToken cancelToken = new CancellationToken())
        {
            specificBrepTransform = null;
            oneOrMoreFailed = false;
            return null;
        }

        /// <summary>
        /// Create a triangle mesh that covers the face.  An important note:  This mesh likely will not have any points exactly on the actual
        /// boundary of the face - because it will have been expensive to first compute a more accurate face boundary, then throw away that knowledge,
        /// then push points off to create a nearly perfect tessellation, and lastly throw that data away and re-create a tessellation.
        /// Do not try to do that either.
        /// </summary>
        /// <param name="unitsProfile"></param>
        /// <param name="tessParams"></param>
        /// <param name="forceReTessellationToMatchParams"></param>
        /// <param name="facePath"></param>
        /// <returns></returns>
        public virtual NMesh GetMeshFromFaceTessellation(UnitsProfile unitsProfile, CADTessellationParams tessParams,
            bool forceReTessellationToMatchParams, string facePath)
        {
            return null;
        }

        public virtual Dictionary<string, List<NVector3>> GetPointsFromEdgeTessellation(UnitsProfile unitsProfile,
            HashSet<string> edgePaths, double maxOffAxisDistToAddNewPoint)
        {
            return null;
        }

        public virtual CADEdgePoint ExtractClosestEdgePointFromCADFaceSelection(bool edgePointOnly, UnitsProfile unitsProfile,
            NVector3 pointOnCADFace, string faceEntityPath,
            int loopIndex = -1, int edgeIndex = -1,
            double edgePointSpacingD1 = 0, double edgePointSpacingD2 = 0, double edgePointSpacingD3 = 0)
        {
            return null;
        }

        public virtual List<CADEdgePoint> ExtractClosestEdgePointsFromCADFaceSelections(bool edgePointOnly, UnitsProfile unitsProfile,
            List<NVector3> pointsOnCADFace, string faceEntityPath,
            List<int> loopIndices = null, List<int> edgeIndices = null,
            double edgePointSpacingD1 = 0, double edgePointSpacingD2 = 0, double edgePointSpacingD3 = 0)
        {
            return null;
        }

        public virtual Tuple<NVector3, NVector3> GetExactPointAndNormalOnCADFeatureFromApproximation(UnitsProfile unitsProfile,
            NVector3 approximatePoint, string entityPath)
        {
            return null;
        }

        public virtual CachedExtractedGeomInfo GetExtractedGeomFromCache(string path)
        {
            return null;
        }

        public virtual void AddExtractedGeomToCache(string path, CachedExtractedGeomInfo geomInfo)
        {
        }

        public virtual void ClearExtractedGeomCache()
        {
            // Only this base dictionary is cleared. The virtual get and add methods in the base
            // class never touch it.
            _extractedGeomCache.Clear();
        }

        /// <summary>
        /// Extract a geometry from the cad model using the point provided. This will try to find the feature geometry referenced by the approxPoint.
        /// This is the uncached version that does the real work.
        /// </summary>
        /// <param name="unitsProfile"></param>
        /// <param name="pointOnCADModel"></param>
        /// <param name="entityPath"></param>
        /// <param name="enableSlotSearch"></param>
        /// <returns></returns>
        public virtual CADGeometryExtractResults ExtractGeometryFromCAD(UnitsProfile unitsProfile, NVector3 pointOnCADModel, string entityPath, bool enableSlotSearch)
        {
            return new CADGeometryExtractResults();
        }

        /// <summary>
        /// Default no-processingFlags version of ExtractGDTFromCAD
        /// </summary>
        public virtual List<GDTBase> ExtractGDTFromCAD(UnitsProfile unitsProfile, bool proceedOnIgnorableError)
        {
            return null;
        }

        /// <summary>
        /// Extracts GD&amp;T from the CAD model.
        /// Note: We do not know buy may want to return a full CADGDT object instead of a GDTBase object if there is more information associated with GDT
        /// that needs to be returned. That information should be stored in CADGDT, and the full GDT info then set to inside of it, if needed.
        /// </summary>
        /// <param name="unitsProfile"></param>
        /// <returns></returns>
        public virtual List<GDTBase> ExtractGDTFromCAD(UnitsProfile unitsProfile,
            bool proceedOnIgnorableError, ProcessingFlags processingFlags)
        {
            return null;
        }

        /// <summary>
        /// Extract a simple list of items from a CAD model. The items only have the name, id, entity path, type, and maybe visibility
        /// information of the item.  The type information will only be set to: instance, node, object, or transform.  They only have some
        /// basic and common structural information.  They do not have items like Csysts or other placeholder nodes.
        /// </summary>
        /// <param name="unitsProfile"></param>
        /// <returns></returns>
        public virtual List<CADTreeNode> ExtractItemsFromCAD(UnitsProfile unitsProfile)
        {
            return null;
        }

        public virtual bool ReverseFaceNormals(List<string> facesToReverse, CancellationToken cancelToken)
        {
            return false;
        }

        public virtual bool DeleteFacesFromModel(List<string> facesToDelete, CancellationToken cancelToken)
        {
            return false;
        }

        public virtual int GetCADEntityID(IntPtr entity)
        {
            return 0;
        }

        public virtual void SetCADEntityID(IntPtr entity, int ID)
        {
        }

        public virtual string GetCADEntityName(IntPtr entity)
        {
            return "";
        }

        public virtual void SetCADEntityName(IntPtr entity, string name)
        {
        }

        public virtual int GetCADEntityType(IntPtr entity)
        {
            return -1;
        }

        public virtual bool ExportToFile(string exportFilePath, ExportToFileOptions exportOptions)
        {
            return false;
        }

        /// <summary>
        /// This will be called at the start of anaysis to perform any preprocessing on CAD model required to support analysis activities.
        /// It will be called before analysis begins to start processing a model in order to prepare it for analysis.
        /// This needs to handle the case where it has already been called, so it needs to know what the current state of the analysis prep is.
        /// </summary>
        /// <param name="cancelToken">A cancellation token to support user canceling the preprocessing before it finishes.</param>
        public virtual void PrepareForAnalysis(CancellationToken cancelToken, bool flushCachedData = true, bool generateUniqueIDs = true,
            bool generateCaches = true)
        {
            // The base version leaves the model in the None state. Derived models are expected to
            // set Success, Fail or Invalid once preparation finishes.
            PrepForAnalysisState = AnalysisPrepState.None;
        }

        /// <summary>
        /// Get the number of breps + poly breps in the CAD model. 
        /// </summary>
        /// <returns>The number of breps + poly breps in the CAD model.</returns>
        public virtual int GetNumBrepsAndPolyBreps()
        {
            return 0;
        }

        /// <summary>
        /// Get the number of representation items (nodes) in the CAD model. These are often instance children, and can exist multiple times per
        /// CAD model.
        /// </summary>
        /// <returns>The number representation items (nodes) in the CAD model.</returns>
        public virtual int GetNumRepItems()
        {
            return 0;
        }

        public virtual Tuple<GeometryBase, double, NMesh, string> GetNominalForActualFeature(UnitsProfile unitsProfile,
            GeometryBase actualFeature, double proximityTolerance)
        {
            // With no match, the distance is reported as double.MaxValue, so any comparison
            // against a proximity tolerance fails.
            return new Tuple<GeometryBase, double, NMesh, string>(null, double.MaxValue, null, null);
        }

        public virtual IList<CADGeometryExtractAutoResult> ExtractFeatures(UnitsProfile unitsProfile, List<Type> desiredTypes, double proximityTolerance,
            double requiredValidPointRatio, IProgress<ProgressUpdate> progListener, IEnumerable<string> facePaths)
        {
            return null;
        }

        public virtual (List<NVector3> samplePoints, List<NVector3> sampleDirections) SimulateMeasurements(UnitsProfile unitsProfile,
            List<string> entityPaths, double measurementSpacing, double noiseMagnitude, double planarOffset, double radialOffset)
        {
            return (null, null);
        }

        public virtual List<List<NVector3>> GetFaceBoundaryPoints(UnitsProfile unitsProfile, string entityPath, bool outerLoopOnly, double maxOffAxisDistToAddNewPoint)
        {
            return null;
        }

        public virtual FaceBoundaryData GetFaceBoundaryData(UnitsProfile unitsProfile, string entityPath, bool outerLoopOnly,
            double maxOffAxisDistToAddNewPoint)
        {
            return null;
        }

        /// <summary>
        /// Internal edges are edges that span a hole or slot etc on a face where neither end point is the outer boundary of the face.
        /// There could be multiple internal edges that make up a feature at once - it's like mathematical topology where we chain edges
        /// together into a feature, though using more than the basic topological information - as we actually look at them as points in
        /// space instead of entities in a TOSM.
        /// </summary>
        /// <param name="entityPaths"></param>
        /// <returns></returns>
        public virtual List<List<Tuple<int, int>>> GetInternalEdgesForFeature(ICollection<string> entityPaths)
        {
            return null;
        }

        /// <summary>
        /// Explodes the CADModel and returns a CADFolder with each item in a CADFolder by itself.
        /// </summary>
        /// <param name="unitsProfile"></param>
        /// <returns></returns>
        public virtual CADFolder ExplodeCADModel(string rootName, UnitsProfile unitsProfile)
        {
            return null;
        }

        public virtual void MirrorCADModel(UnitsProfile unitsProfile, NVector3 mirrorPoint, NVector3 mirrorDirection)
        {
        }

        public virtual void TransformCADModel(UnitsProfile unitsProfile, NTransform T, string label)
        {
        }

        /// <summary>
        /// Gets the bounding box for the model. If one has not been computed, computes it then saves and returns it.
        /// </summary>
        /// <param name="unitsProfile"></param>
        /// <returns></returns>
        public virtual BoundingBox GetOrComputeModelBoundingBox(UnitsProfile unitsProfile)
        {
            return null;
        }

        /// <summary>
        /// This returns one list per element path, in the collection's enumeration order. Each
        /// entry pairs a segment between consecutive boundary points with its loop index and edge
        /// index. For example, an edge with 4 points yields 3 segments, and an edge with 0 or 1
        /// point yields none.
        /// </summary>
        public List<List<Tuple<Line, int, int>>> GetFaceBoundingLineListsFromElementPaths(ICollection<string> elementPaths)
        {
            List<List<Tuple<Line, int, int>>> elementLines = new List<List<Tuple<Line, int, int>>>(elementPaths.Count);
            UnitsProfile units = UnitsProfile.Default;

            foreach (string elementPath in elementPaths)
            {
                // This can be very slow - it may have to look through the whole model.
                FaceBoundaryData data = GetFaceBoundaryData(units, elementPath, false, MaxOffAxisDistToAddNewPointInches);
                // A single path with no boundary data makes the whole call return null, even if
                // earlier paths succeeded. Callers therefore cannot get partial results from this
                // method.
                if (data == null)
                    return null;

                List<Tuple<Line, int, int>> ls = new List<Tuple<Line, int, int>>();
                // The list is added before it is filled, so a face whose loops or edges are empty
                // still gets an empty slot. This keeps the outer index aligned with the input
                // paths.
                elementLines.Add(ls);

                if (data.Loops.HasElements())
                {
                    for (int li = 0; li < data.Loops.Count; li++)
                    {
                        var loop = data.Loops[li];

                        if (loop.Edges.HasElements())
                        {
                            for (int ei = 0; ei < loop.Edges.Count; ei++)
                            {
                                var edge = loop.Edges[ei];
                                // Points are read directly here, not through GetPoints, so invalid
                                // points are not filtered out before segments are built.
                                if (edge.Points.HasElements() && edge.Points.Count > 1)
                                {
                                    for (int i = 0; i < edge.Points.Count - 1; i++)
                                    {
                                        var pt0 = edge.Points[i];
                                        var pt1 = edge.Points[i + 1];
                                        ls.Add(new Tuple<Line, int, int>(new Line(pt0, pt1), li, ei));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return elementLines;
        }

        /// <summary>
        /// Get the bounding boxes for these element paths. Paths for which no bounding box can be computed are skipped.
        /// </summary>
        /// <param name="elementPaths"></param>
        /// <returns></returns>
        public List<BoundingBox> GetBoundingBoxesFromElementPaths(ICollection<string> elementPaths)
        {
            List<BoundingBox> bbs = new List<BoundingBox>(elementPaths.Count);
            // A default-constructed profile is used, which the inline note takes to be
            // millimetres. This is unlike GetPoints and the line-list method, which use
            // UnitsProfile.Default.
            UnitsProfile units = new UnitsProfile(); // cheaper to just work them in mm
            CADTessellationParams tessParams = new CADTessellationParams();

            foreach (string elementPath in elementPaths)
            {
                // A face with no mesh or no box is skipped silently. Because of that, the result
                // can be shorter than the input, and its indices do not line up with the input
                // paths.
                BoundingBox bb = GetMeshFromFaceTessellation(units, tessParams, false, elementPath)?.GetBoundingBox();
                if (bb != null)
                    bbs.Add(bb);
            }

            return bbs;
        }

        public List<NVector3> GetPoints(string elementPath)
        {
            // This is not a cheap operation!
            FaceBoundaryData data = GetFaceBoundaryData(UnitsProfile.Default, elementPath, false, MaxOffAxisDistToAddNewPointInches);
            if (data == null)
                return null;

            return data.GetPoints();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose is idempotent. The flag is set before the implementation is released, so a
            // second call does nothing even if that release throws.
            if (_disposed)
                return;

            _disposed = true;
            if (disposing)
            {
                // The implementation is released only when it implements IDisposable. Objects
                // shared with a shallow copy are released by whichever model is disposed first.
                var disposable = _cadModelImpl as IDisposable;
                disposable?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
