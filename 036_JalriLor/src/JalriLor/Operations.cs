/*
 * Static helpers of the partial Operations class connect managed callers to a native CAD library
 * that is reached through raw pointers and Module1 calls. The entity ID, name and type accessors
 * check for a null pointer first and return a fallback value instead of calling native code with
 * it. Other helpers map length units to the library's unit enum, list export formats, rank markup
 * nodes for sorting, log geometry sets, and turn face boundary loops into point lists. The class
 * shares process-wide state: a cancel flag, lock objects, slot-shape regexes and logger slots. The
 * logger slots start null and are filled only by InitLoggers, so any method that logs depends on
 * InitLoggers having run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.GDT;

using JalriLor;


namespace JalriLor
{
    /// <summary>
    /// The class holds a single raw pointer and nothing more. Nothing here allocates or frees what
    /// MFP points to, so the pointer stays valid only while its owner keeps the native model alive.
    /// </summary>
    public class ExchangeCADModelImpl
    {
        // Represents exchange model file (wrapper from HOOPS Exchange)
        public IntPtr MFP;
    }

    public partial class Operations
    {
        /// <summary>
        /// This is a public static int with no synchronization, so one value is shared by every
        /// caller and thread in the process.
        /// </summary>
        public static int PointProjectionCancelFlag = 0;

        static bool _exchangeInitialized = false;

        /// <summary>
        /// The value reaches callers through the out parameter of Init(out ...). NoError is the
        /// first member, so default(ExchangeInitError) is NoError.
        /// </summary>
        public enum ExchangeInitError
        {
            NoError,
            Unspecified,
            LoadLibraryFailure,
            LibraryVersion,
            License,
            InternalInit
        }

        /// <summary>
        /// The class bundles unmanaged void* pointers with the transform, tolerance and scale
        /// needed to interpret them. The garbage collector does not track those pointers, so a
        /// bundle is usable only while the native model it points into still exists.
        /// </summary>
        public class EntityBundle
        {
            public string entityPath;
            public unsafe void* pBrep;
            public unsafe void* pTopoBrepData;
            public double brepTolerance;
            public double brepScaleFactor;
            public byte faceOrientationWithinShell;
            public int faceIndex;
            public unsafe void* pEntity;
            public GARSALIA.Core.NTransform entityTransformGARSALIA;
            public A3DEEntityType eType;
        }

        /// <summary>
        /// These private lock objects are static, so every thread locks the same three instances.
        /// Each is named for a cache and is separate from the public GlobalExchangeLock.
        /// </summary>
        static Object _projectPointCloudCacheMapLock = new Object();
        static Object _edgeConnectivityMapsLock = new Object();
        static Object _tessMapLock = new Object();

        /// <summary>
        /// Each logger starts as null. InitLoggers assigns it, and code that logs through a slot
        /// before that call would dereference null.
        /// </summary>
        static ILogIt geomExtractLogger = null;
        static ILogIt geomExtractTimingLogger = null;
        static ILogIt slotExtractLogger = null;
        static ILogIt pointProjectionLogger = null;
        static ILogIt edgePointExtractLogger = null;
        static ILogIt exactPointFromApproximateLogger = null;
        static ILogIt exchangeInteropLogger = null;
        static ILogIt getNominalFromActualLogger = null;
        
        public static string ExchangeDir = null;

        /// <summary>
        /// The lock is public, so code outside this class can serialize its native-library work on
        /// the same object.
        /// </summary>
        public static Object GlobalExchangeLock = new Object();

        public static double GeomExtractMaxTolInches = 0.0;

        public static bool MatchFaceDirectionForProjection = false;

        /// <summary>
        /// The anchored patterns classify a whole string of L and C runs. "LLCLLC" matches here,
        /// but "LCLCLCLC" does not, because the $ anchor rejects anything after the second C run.
        /// </summary>
        static Regex reRoundSlot = new Regex(@"^L+C+L+C+$");
        /// <summary>
        /// The pattern needs exactly four alternating L-run/C-run pairs. "LCLCLCLC" matches, while
        /// "LCLCLC" (three pairs) does not.
        /// </summary>
        static Regex reSquareSlotWithRoundedCorners = new Regex(@"^L+C+L+C+L+C+L+C+$");
        /// <summary>
        /// The string must consist only of L characters, at least four of them. "LLLL" and "LLLLLL"
        /// match, while "LLL" and "LLLC" do not.
        /// </summary>
        static Regex reSquareSlot = new Regex(@"^L{4,}$");

        /// <summary>
        /// Each slot is assigned only while it is null, so repeated calls are cheap no-ops and a
        /// logger set elsewhere is never replaced. Seven slots receive a LogItTestDouble.
        /// </summary>
        static void InitLoggers()
        {
            if (geomExtractLogger == null)
                geomExtractLogger = new LogItTestDouble();
            if (geomExtractTimingLogger == null)
                geomExtractTimingLogger = new LogItTestDouble();
            if (slotExtractLogger == null)
                slotExtractLogger = new LogItTestDouble();
            if (pointProjectionLogger == null)
                pointProjectionLogger = new LogItTestDouble();
            if (edgePointExtractLogger == null)
                edgePointExtractLogger = new LogItTestDouble();
            if (exactPointFromApproximateLogger == null)
                exactPointFromApproximateLogger = new LogItTestDouble();
            if (getNominalFromActualLogger == null)
                getNominalFromActualLogger = new LogItTestDouble();
            // Only this slot comes from LogItFactory, under the name "ExchangeInterop".
            // CheckForDroppedGeom and LogGeomSet write their trace output through it.
            if (exchangeInteropLogger == null)
            {
                string loggerName = "ExchangeInterop";
                exchangeInteropLogger = LogItFactory.Instance.GetLogger(loggerName);
            }
        }

        /// <summary>
        /// The return value is marshalled as a one-byte bool for native callers. Init(out ...) does
        /// the actual work, and this overload drops the error detail, so a caller sees only success
        /// or failure.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Init()
        {
            ExchangeInitError err = ExchangeInitError.NoError;
            return Init(out err);
        }

        /// <summary>
        /// A null pointer returns 0 without calling native code, so 0 also stands for "no entity".
        /// </summary>
        public static unsafe int GetExchangeEntityID(IntPtr entity)
        {
            void* elementPointer = entity.ToPointer();
            if (elementPointer == null)
            {
                return 0;
            }

            return (int)Module1.GetEntityID(elementPointer);
        }


        /// <summary>
        /// A null pointer makes this a silent no-op. The int is cast to uint, so in an unchecked
        /// context -1 is passed as 4294967295.
        /// </summary>
        public static unsafe void SetExchangeEntityID(IntPtr entity, int ID)
        {
            void* elementPointer = entity.ToPointer();
            if (elementPointer != null)
            {
                Module1.SetEntityID(elementPointer, (uint)ID);
            }
        }


        /// <summary>
        /// A null pointer yields "", so callers cannot tell a null entity from one whose native
        /// name is empty.
        /// </summary>
        public static unsafe string GetExchangeEntityName(IntPtr entity)
        {
            void* elementPointer = entity.ToPointer();

            if (elementPointer == null)
            {
                return "";
            }

            return Module1.GetEntityName(elementPointer);
        }

        public static unsafe void SetExchangeEntityName(IntPtr entity, string name)
        {
            void* elementPointer = entity.ToPointer();
            if (elementPointer != null)
            {
                Module1.SetEntityName(elementPointer, name);
            }
        }

        /// <summary>
        /// A null pointer returns kA3DTypeUnknown as an int, the same value an unrecognized native
        /// entity type would be compared against.
        /// </summary>
        public static unsafe int GetExchangeEntityType(IntPtr entity)
        {
            void* entityPointer = entity.ToPointer();
            if (entityPointer == null)
            {
                return (int)A3DEEntityType.kA3DTypeUnknown;
            }
            return Module1.GetEntityType(entityPointer);
        }


        /// <summary>
        /// Ten named units map one-to-one, for example Decimeters to kA3DUnitsDeci and Microns to
        /// kA3DUnitsMicrometer. Undefined and any value not listed fall through to
        /// kA3DUnitsUnknown.
        /// </summary>
        private static A3DEUnits GetExchangeUnits(GARSALIA.Core.UnitOfLength.UnitType lengthUnits)
        {
            A3DEUnits exchangeUnits = A3DEUnits.kA3DUnitsUnknown;

            switch(lengthUnits)
            {
                case GARSALIA.Core.UnitOfLength.UnitType.Meters:
                    exchangeUnits = A3DEUnits.kA3DUnitsMeter;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Centimeters:
                    exchangeUnits = A3DEUnits.kA3DUnitsCentimeter;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Feet:
                    exchangeUnits = A3DEUnits.kA3DUnitsFoot;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Inches:
                    exchangeUnits = A3DEUnits.kA3DUnitsInch;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Millimeters:
                    exchangeUnits = A3DEUnits.kA3DUnitsMillimeter;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Decimeters:
                    exchangeUnits = A3DEUnits.kA3DUnitsDeci;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Yards:
                    exchangeUnits = A3DEUnits.kA3DUnitsYard;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Microns:
                    exchangeUnits = A3DEUnits.kA3DUnitsMicrometer;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Nanometers:
                    exchangeUnits = A3DEUnits.kA3DUnitsNanometer;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Miles:
                    exchangeUnits = A3DEUnits.kA3DUnitsMile;
                    break;

                case GARSALIA.Core.UnitOfLength.UnitType.Undefined:
                default:
                    exchangeUnits = A3DEUnits.kA3DUnitsUnknown;
                    break;
            }

            return exchangeUnits;
        }


        /// <summary>
        /// The method builds a new list of fifteen formats on every call, so a caller may change
        /// the returned list without affecting later calls. The third argument of each entry
        /// follows the "description|pattern" filter layout, and formats with several extensions,
        /// such as IGES or STEP, list their patterns separated by "; ".
        /// </summary>
        public static List<ExportFormatType> GetSupportedCADExportFormats()
        {
            ExportFormatType[] formatArray = new ExportFormatType[]
                {
                    new ExportFormatType("3D Manufacturing Format (3MF)", ".3MF", "3D Manufacturing Format 3MF (*.3MF)|*.3MF"),
                    new ExportFormatType("3D ACIS Modeler (ASCII)", ".SAT", "ACIS Text (*.SAT)|*.SAT"),
                    new ExportFormatType("3D ACIS Modeler (Binary)", ".SAB", "ACIS Binary (*.SAB)|*.SAB"),
                    new ExportFormatType("Kaydara Filmbox (FBX)", ".FBX", "Kaydara Filmbox FBX (*.FBX)|*.FBX"),
                    new ExportFormatType("Graphics Language Transmission Format - Text (glTF)", ".GLTF", "Graphics Language Transmission Format - Text (glTF) (*.GLTF)|*.GLTF"),
                    new ExportFormatType("Graphics Language Transmission Format - Binary (GLB)", ".GLB", "Graphics Language Transmission Format - Binary (GLB) (*.GLB)|*.GLB"),
                    new ExportFormatType("Initial Graphics Exchange Specification (IGES)", ".IGS", "IGES (*.IGS; *.IGES)|*.IGS; *.IGES"),
                    new ExportFormatType("Jupiter Tesselation (JT)", ".JT", "Jupiter Tesselation JT (*.JT)|*.JT"),
                    new ExportFormatType("Parasolid", ".X_T", "Parasolid (*.X_T)|*.X_T"),
                    new ExportFormatType("Product Representation Compact (PRC)", ".PRC", "PRC (*.PRC)|*.PRC"),
                    new ExportFormatType("STandard for the Exchange of Product (STEP)", ".STP", "STEP (*.STP; *.STEP; *.STPZ)|*.STP; *.STEP; *.STPZ"),
                    new ExportFormatType("Stereolithography (STL)", ".STL", "STL (*.STL)|*.STL"),
                    new ExportFormatType("Universal 3D (U3D)", ".U3D", "U3D (*.U3D)|*.U3D"),
                    new ExportFormatType("Virtual Reality Modeling Language (VRML/WRL)", ".WRL", "VRML (*.WRL; *.VRML)|*.WRL; *.VRML"),
                    new ExportFormatType("Wavefront (OBJ)", ".OBJ", "Wavefront OBJ (*.OBJ)|*.OBJ")
                };

            return new List<ExportFormatType>(formatArray);
        }




        /// <summary>
        /// The method wraps the single point, loop index and edge index in one-element lists and
        /// delegates to the list-based ExtractClosestEdgePointsFromCADFaceSelections. The three
        /// spacing values and edgePointOnly are passed through unchanged.
        /// </summary>
        public static CADEdgePoint ExtractClosestEdgePointFromCADFaceSelection([MarshalAs(UnmanagedType.U1)] bool edgePointOnly,
            CADModel cadModelHolder,
            IntPtr cadModel,
            GARSALIA.Core.NVector3 pointOnCADFaceCADUnits,
            string faceEntityPath,
            int loopIndex,
            int edgeIndex,
            double edgePointSpacingD1CADUnits,
            double edgePointSpacingD2CADUnits,
            double edgePointSpacingD3CADUnits)
        {
            List<GARSALIA.Core.NVector3> pointList = new List<GARSALIA.Core.NVector3>();
            pointList.Add(pointOnCADFaceCADUnits);

            List<int> loopList = new List<int>();
            loopList.Add(loopIndex);

            List<int> edgeList = new List<int>();
            edgeList.Add(edgeIndex);

            var closestEdgePointList = ExtractClosestEdgePointsFromCADFaceSelections(edgePointOnly,
                cadModelHolder,
                cadModel,
                pointList,
                faceEntityPath,
                loopList,
                edgeList,
                edgePointSpacingD1CADUnits,
                edgePointSpacingD2CADUnits,
                edgePointSpacingD3CADUnits);

            // A null or empty result becomes null. Otherwise only the first entry is returned,
            // which matches the single point that was sent.
            if (closestEdgePointList != null && closestEdgePointList.Count > 0)
            {
                return closestEdgePointList[0];
            }
            return null;
        }

        /// <summary>
        /// The ranks are Leader 0, AnnoSetRelative 1, AnnoSet 2 and every other type 3. As a
        /// result, relative annotation sets sort ahead of plain ones.
        /// </summary>
        static int GetMarkupNodeTypeSortValue(MarkupNodeInfo mni)
        {
            switch (mni.NodeType)
            {
                case A3DEEntityType.kMarkupLeader:
                    return 0;

                case A3DEEntityType.kMarkupAnnoSet:
                    return 2;

                case A3DEEntityType.kMarkupAnnoSetRelative:
                    return 1;

                default:
                    return 3;
            }
        }

        /// <summary>
        /// The comparer orders nodes by type rank first and then by Name using an ordinal
        /// comparison. For example, a leader named "B" comes before an annotation set named "A" (0
        /// &lt; 2 gives -1), and two leaders "a" and "Z" order "Z" first because the comparison
        /// uses character codes. A null rhs with a non-null lhs returns 1.
        /// </summary>
        static int CompareMarkupNodeInfo(MarkupNodeInfo lhs, MarkupNodeInfo rhs)
        {
            if (Object.ReferenceEquals(lhs, rhs))
                return 0;

            if (Object.ReferenceEquals(null, rhs))
                return 1;

            int lhsVal = GetMarkupNodeTypeSortValue(lhs);
            int rhsVal = GetMarkupNodeTypeSortValue(rhs);

            if (lhsVal < rhsVal)
                return -1;
            if (lhsVal > rhsVal)
                return 1;

            return string.Compare(lhs.Name, rhs.Name, StringComparison.Ordinal);
        }



        public static unsafe void DumpProjectionInputsAndResults(string file, std.wd* inputs, PointProjectionResults res)
        {
        }

        /// <summary>
        /// The result carries only the ErrorMessage, and the method logs a warning through
        /// pointProjectionLogger. That logger must already be set by InitLoggers.
        /// </summary>
        static PointProjectionResults CancelledResult()
        {
            PointProjectionResults cancelledResult = new PointProjectionResults();
            cancelledResult.ErrorMessage = "Operation Cancelled";


            string exchangeDataError = "point projection operation cancelled";
            pointProjectionLogger.Warn(exchangeDataError);

            return cancelledResult;
        }

        /// <summary>
        /// The method reports, for each watched entity, whether the entity was present before and
        /// after an operation. A path counts as a match when it ends with the watched string, so
        /// "Body/F1" and "Body/AF1" both match "F1". A null or empty watch list logs nothing, and
        /// the method only traces and changes no state.
        /// </summary>
        static void CheckForDroppedGeom(IEnumerable<string> entitiesToWatch, IEnumerable<string> oldList, IEnumerable<string> newList, string opName)
        {
            if (entitiesToWatch != null && entitiesToWatch.Any())
            {
                foreach (var ent in entitiesToWatch)
                {
                    bool oldPresent = false;
                    foreach (var old in oldList)
                    {
                        if (old.EndsWith(ent))
                        {
                            oldPresent = true;
                            break;
                        }
                    }

                    bool newPresent = false;
                    foreach (var neww in newList)
                    {
                        if (neww.EndsWith(ent))
                        {
                            newPresent = true;
                            break;
                        }
                    }

                    // The four presence combinations map to the messages "missing", "added",
                    // "dropped" and "present". This lets a trace show at which step a feature
                    // disappeared.
                    if (oldPresent == false)
                    {
                        if (newPresent == false)
                        {
                            exchangeInteropLogger.Trace($"ExtractFeatures, feature {ent} is missing before and after operation: {opName}");
                        }
                        else
                        {
                            exchangeInteropLogger.Trace($"ExtractFeatures, feature {ent} added in operation: {opName}");
                        }
                    }
                    else
                    {
                        if (newPresent == false)
                        {
                            exchangeInteropLogger.Trace($"ExtractFeatures, feature {ent} dropped in operation: {opName}");
                        }
                        else
                        {
                            exchangeInteropLogger.Trace($"ExtractFeatures, feature {ent} present before and after operation: {opName}");

                        }
                    }
                }
            }

        }
        /// <summary>
        /// The method logs only when all three arguments are non-null and geom and paths have equal
        /// counts, because paths[i] is read as the path of geom[i]. Any mismatch skips logging
        /// entirely.
        /// </summary>
        public static void LogGeomSet(string desc, List<GARSALIA.Geometry.GeometryBase> geom, List<string> paths)
        {
            if (desc != null && geom != null && paths != null && geom.Count == paths.Count)
            {
                string sep = "<><><> Geom Set: ";
                exchangeInteropLogger.Trace($"{sep}{desc}");

                Dictionary<Type, int> typeCounts = new Dictionary<Type, int>();

                for (int i = 0; i < geom.Count; ++i)
                {
                    var g = geom[i];
                    string path = paths[i];
                    string end = ", geom: ";
                    string type = ", type: ";
                    string pathPrefix = "<><><><><><> path: ";
                    exchangeInteropLogger.Trace($"{pathPrefix}{path}{type}{g.GetType().Name}{end}{g.ToString()}");

                    // For a type not yet seen, TryGetValue leaves counter at 0, so the first
                    // occurrence stores 1 and the third stores 3.
                    int counter = 0;
                    typeCounts.TryGetValue(g.GetType(), out counter);
                    counter++;
                    typeCounts[g.GetType()] = counter;
                }
            }

        }
        /// <summary>
        /// The filter returns 1 for every exception code and ignores the exception pointers. In
        /// Windows structured exception handling, 1 is EXCEPTION_EXECUTE_HANDLER, so the guarded
        /// handler runs for every exception.
        /// </summary>
        public static unsafe int InnerDeserializeCADModelFromByteArray_SEHFilter(uint code, _EXCEPTION_POINTERS* ep)
        {
            return 1;
        }

        /// <summary>
        /// This overload works from raw native face and boundary-representation data.
        /// GetFaceBoundaryData does the extraction, and this method only converts each loop into
        /// its own point list, keeping the order of fb.Loops. outerLoopOnly, the units profile and
        /// maxOffAxisDistToAddNewPoint are forwarded unchanged.
        /// </summary>
        public static unsafe List<List<GARSALIA.Core.NVector3>> GetPointsFromFaceEdges(
            CADModel cadModelHolder, double parentScaleFactor,
            A3DMatrix4x4 parentTransform, void* pTopoBrepData,
            A3DTopoFaceData *faceData,
            [MarshalAs(UnmanagedType.U1)] bool outerLoopOnly,
            GARSALIA.Core.UnitsProfile unitsProfile, double maxOffAxisDistToAddNewPoint)
        {
            var fb = GetFaceBoundaryData(cadModelHolder, parentScaleFactor,parentTransform, pTopoBrepData, faceData, outerLoopOnly, unitsProfile, maxOffAxisDistToAddNewPoint);

            List<List<GARSALIA.Core.NVector3>> listOfListOfPoints = new List<List<GARSALIA.Core.NVector3>>();
            foreach (var loop in fb.Loops)
            {
                listOfListOfPoints.Add(loop.GetPoints());
            }
            return listOfListOfPoints;
        }

        /// <summary>
        /// This overload resolves the face from an entity path on the model and then flattens the
        /// loops the same way as the pointer-based overload, one inner list per loop.
        /// </summary>
        public static List<List<GARSALIA.Core.NVector3>> GetPointsFromFaceEdges(
            CADModel cadModelHolder, IntPtr cadModel, string entityPath,
            [MarshalAs(UnmanagedType.U1)] bool outerLoopOnly,
            GARSALIA.Core.UnitsProfile unitsProfile, double maxOffAxisDistToAddNewPoint)
        {
            var fb = GetFaceBoundaryData(cadModelHolder, cadModel, entityPath, outerLoopOnly, unitsProfile, maxOffAxisDistToAddNewPoint);

            List<List<GARSALIA.Core.NVector3>> listOfListOfPoints = new List<List<GARSALIA.Core.NVector3>>();
            foreach (var loop in fb.Loops)
            {
                listOfListOfPoints.Add(loop.GetPoints());
            }
            return listOfListOfPoints;
        }
    }
}
