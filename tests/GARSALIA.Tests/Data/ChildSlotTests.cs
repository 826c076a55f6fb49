using GARSALIA.CAD;
using GARSALIA.CAD.HOOPSExchange;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Importers.Ply;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Child slots made under one name and asked for under another (issue 24), as the commands make the toys:
    /// report items, watch and criteria windows, play steps, cross-section cuts, dimensions and constructions.
    /// </summary>
    public class ChildSlotTests
    {
        [Fact]
        public void AReportItemPutOnADrawingHasItsOptions()
        {
            // DrawingItemFactory: a report item for the object, made with its required children, in a table.
            var bld = new MetrologyBuilding();
            var point = (PointToy)bld.AddToy("P1", new PointToy { Point = new NVector3(1, 2, 3) }).GetToy();
            var drawing = (DrawingToy)bld.AddDrawing("Drawing", new DrawingToy()).GetToy();
            var reportItem = new ReportItemToy { Name = "P1-Report Item1" };
            reportItem.MakeRequiredChildren();
            reportItem.SetItemToReport(point);
            var table = new DrawingTable();
            table.SetItemsToy(reportItem);
            bld.AddDrawingItemToDrawing(drawing, "P1-Table1", table);

            Assert.Same(point, reportItem.GetItemToReport());
            Assert.Equal(Strings.Options, reportItem.GetReportOptions().Name);
        }

        [Fact]
        public void WatchAndCriteriaWindowsShowTheInstrumentTheyWereGiven()
        {
            // AddWatchWindowToyCommand and AddCriteriaWindowToyCommand; their shared view model reads the
            // instrument back as PrescribedChild.ChildInstrument (WindowWithInstrumentBaseViewModel).
            var bld = new MetrologyBuilding();
            var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Tracker", new Instrument()).GetToy();
            var point = (PointToy)bld.AddToy("P1", new PointToy { Point = new NVector3(1, 2, 3) }).GetToy();

            var watch = new WatchWindowToy();
            bld.AddWatchWindowToy("Watch Window", watch);
            watch.GetReferenceBucket().AddChild(new Cubby(point));
            watch.SetInstrument(inst);

            var criteria = new CriteriaWindowToy();
            bld.AddCriteriaWindowToy("Criteria Window", criteria);
            criteria.SetInstrument(inst);

            Assert.Equal(Strings.Reference, watch.GetReferenceBucket().Name);
            Assert.Same(point, Assert.Single(watch.GetReferenceBucket().GetDirectChildToys()));
            Assert.Same(inst, watch.GetPrescribedChildsToy(PrescribedChild.ChildInstrument));
            Assert.Same(inst, criteria.GetPrescribedChildsToy(PrescribedChild.ChildInstrument));
        }

        [Fact]
        public void ABucketStepTakesItsInputsInItsData()
        {
            // AddInputsToNewPlayToyInputBucketCommand: AddPlayToyCommand adds the step, then the inputs are copied
            // under GetData(), the step's input bucket.
            var bld = new MetrologyBuilding();
            var frozen = (PlayFrozenStateWithInputBucket)bld.AddToy(bld.ActivePlayList, "Frozen State", new PlayFrozenStateWithInputBucket()).GetToy();

            var bucket = Assert.IsType<InputBucket>(frozen.GetData());
            Assert.Equal(Strings.Features, bucket.Name);
        }

        public static TheoryData<string> Jobs => new()
        {
            "auto-measure step", "perimeter scan steps", "cross-section cut", "dimension in a frame", "construction diagnostics",
        };

        [Theory]
        [MemberData(nameof(Jobs))]
        public void ToysMakeTheSlotsTheirJobsAskFor(string job)
        {
            var bld = new MetrologyBuilding();
            switch (job)
            {
                case "auto-measure step":
                    var auto = (PlayAutoMeasureToys)bld.AddToy(bld.ActivePlayList, "Auto Measure", new PlayAutoMeasureToys()).GetToy();
                    Assert.Equal(Strings.Automeasure, auto.GetAutoMeasureBucket().Name);
                    break;
                case "perimeter scan steps":
                    // A perimeters step holds scan-instruction sets, each with its instrument and instructions, each
                    // instruction with its perimeters.
                    var perimeters = (PlayMeasurePerimetersToy)bld.AddToy(bld.ActivePlayList, "Measure Perimeters", new PlayMeasurePerimetersToy()).GetToy();
                    var set = new ScanInstructionSetToy([], []);
                    perimeters.GetInstructionsBucket().AddChild(new Cubby(set), true, true);
                    var instruction = new ScanInstructionToy(null, null);
                    set.GetScanInstructionsBucket().AddChild(new Cubby(instruction), true, true);
                    Assert.Null(set.Instrument);
                    Assert.Same(set, Assert.Single(perimeters.ScanInstructions));
                    Assert.Same(instruction, Assert.Single(set.GetScanInstructions()));
                    Assert.Empty(instruction.GetPerimeterToys());
                    break;
                case "cross-section cut":
                    // The building's file upgrade asks a cut for CrossSectionSlice/CrossSectionVectors
                    // (MetrologyBuilding.2.cs): the cut's own slice and vectors.
                    var cut = (CrossSectionCutToy)bld.AddToy("Cut1", new CrossSectionCutToy()).GetToy();
                    Assert.Same(cut.GetCloudSlice(), cut.GetPrescribedChildsToy(PrescribedChild.CrossSectionSlice));
                    Assert.Same(cut.GetVectorGroup(), cut.GetPrescribedChildsToy(PrescribedChild.CrossSectionVectors));
                    Assert.Equal("Cut1 " + Strings.Cloud_Slice, cut.GetCloudSlice().Name);
                    break;
                case "dimension in a frame":
                    var dim = (LinearDimensionFeatureToy)bld.AddLinearDimensionFeature("D1").GetToy();
                    var frame = (FrameToy)bld.AddFrame("F1", new NTransform(new NVector3(1, 2, 3), new NVector3(0, 0, 1), new NVector3(0, 1, 0))).GetToy();
                    dim.SetFrameOfReference(frame);
                    Assert.Same(frame, dim.GetFrameOfReference());
                    break;
                case "construction diagnostics":
                    // GeometryBehavior's extraction clouds and PointBehavior's error vectors, asked of the construction.
                    var plane = (Construction)bld.AddConstruction(bld.DataNode, "Plane1", new PlaneBehavior()).GetToy();
                    Assert.Equal("Plane1 " + Strings.Extraction_Cloud, plane.GetFeatureExtractionCloudOrAdd(PrescribedChild.AcceptedPointsCloud).Name);
                    Assert.Equal("Plane1 " + Strings.RingBand_Cloud, plane.GetFeatureExtractionCloudOrAdd(PrescribedChild.BandedTolCloud).Name);
                    Assert.Equal("Plane1 " + Strings.BestFitPoints_Cloud, plane.GetFeatureExtractionCloudOrAdd(PrescribedChild.ExtremaEvaluationCloud).Name);
                    Assert.Equal("Plane1 " + Strings.Filtered_Cloud, plane.GetFilteredCloudOrAdd().Name);
                    Assert.Equal("Plane1 " + Strings.Fit_Error_Vectors, plane.GetVectorGroupOrAdd(PrescribedChild.ErrorVectorGroup).Name);
                    break;
            }
        }

        /// <summary>A model in given units that HOOPS does not back.</summary>
        private sealed class UnitsModel : CADModel
        {
            public UnitsModel(CADModelUnits units) : base("part.stp", units, null) { }

            public override CADModel MakeDeepCopy() => new UnitsModel(Units);
        }

        [Fact]
        public void CadErrorsAreGivenUnderTheNamesTheirMessagesAreLookedUpBy()
        {
            // AddCadFileCommand shows EnumHelper.GetCADImportError(importError), which switches on cadImportErr_*;
            // CreateCadToyFromFacesCommand picks its message by ModelsHaveDifferentUnits/CannotLoadExtractedModel.
            var path = Path.Combine(Path.GetTempPath(), $"bracket-{Guid.NewGuid():N}.step");
            File.WriteAllText(path, "ISO-10303-21;");
            try
            {
                var listener = new CADImportListenerTestDouble();
                listener.CompletedEvent.Set();
                CADImporterFactoryHOOPSExchange.GetInstance().ImportCADFile(path, true, 0.01, new UnitsProfile(), false, listener,
                    () => new UnitlessPromptResult { Units = CADModelUnits.Millimeter },
                    out _, out CADImportError importError, true, out _);
                Assert.Equal(CADImportError.cadImportErr_LoadLibraryFailure, importError);
            }
            finally
            {
                File.Delete(path);
            }

            var faces = new[] { CADModelUnits.Millimeter, CADModelUnits.Inch }
                .Select(u => new CADModelEntity(new UnitsModel(u), "0/1/2", CADModelEntity.EntityType.Face, null));
            Assert.Null(CADAnalysisFactoryHOOPSExchange.GetInstance().CreateCADModelFromFaces(faces, out CADAnalysisErrorCode error));
            Assert.Equal(CADAnalysisErrorCode.ModelsHaveDifferentUnits, error);
        }
    }

    [CollectionDefinition(nameof(StlExportTests), DisableParallelization = true)]
    public class StlExportCollection
    {
    }

    /// <summary>
    /// Export to STL (ExportMeshCommand) of a mesh imported from PLY (ImportPLYCommand), with the meshing provider the
    /// Bootstrapper installs; the provider hub is shared, so these run alone.
    /// </summary>
    [Collection(nameof(StlExportTests))]
    public class StlExportTests : IDisposable
    {
        private readonly string _ply = Path.Combine(Path.GetTempPath(), $"ply-{Guid.NewGuid():N}.ply");
        private readonly string _stl = Path.Combine(Path.GetTempPath(), $"stl-{Guid.NewGuid():N}.stl");

        public void Dispose()
        {
            File.Delete(_ply);
            File.Delete(_stl);
        }

        [Fact]
        public void AMeshFromPlyKeepsItsCoordinatesInTheChosenUnits()
        {
            File.WriteAllText(_ply, string.Join("\n", "ply", "format ascii 1.0", "element vertex 3",
                "property float x", "property float y", "property float z",
                "element face 1", "property list uchar int vertex_indices", "end_header",
                "0 0 0", "25.4 0 0", "0 50.8 0", "3 0 1 2", ""));
            var bld = new MetrologyBuilding();
            Assert.Equal(UnitOfLength.UnitType.Inches, bld.Converter.BuildingUnits.LengthUnits);

            // ImportPLYCommand: the file in millimetres is converted into the building's units, then made a mesh
            // (NMeshBuilder) and added.
            Assert.True(PlyReader.TryParse(_ply, out var ply));
            ply = ply.ConvertToUnits(UnitOfLength.UnitType.Millimeters, bld.Converter.BuildingUnits.LengthUnits);
            var faces = ply.Faces.SelectMany(f => f.GetVertexCountAndIndices()).ToList();
            var mesh = NMesh.NewMeshFromData(ply.Vertices.Select(v => v.Vector).ToList(), new List<System.Drawing.Color>(), new List<NVector3>(), faces);
            var meshToy = (MeshToy)bld.AddToy("part", new MeshToy(mesh)).GetToy();

            var before = ProviderStubHub.MeshingOperations;
            ProviderStubHub.MeshingOperations = MeshingOperationsFactoryReshaper.Instance;
            try
            {
                Assert.True(bld.ExportMesh(meshToy, UnitOfLength.UnitType.Millimeters, bld.Converter.WorkingFrame, _stl));
            }
            finally
            {
                ProviderStubHub.MeshingOperations = before;
            }

            var bytes = File.ReadAllBytes(_stl);
            Assert.Equal(1u, BitConverter.ToUInt32(bytes, 80));
            var corners = Enumerable.Range(0, 3)
                .Select(v => new NVector3(BitConverter.ToSingle(bytes, 96 + v * 12), BitConverter.ToSingle(bytes, 100 + v * 12), BitConverter.ToSingle(bytes, 104 + v * 12)))
                .ToList();
            Assert.Contains(corners, c => c.Distance(new NVector3(25.4, 0, 0)) < 1e-4);
            Assert.Contains(corners, c => c.Distance(new NVector3(0, 50.8, 0)) < 1e-4);
        }
    }
}
