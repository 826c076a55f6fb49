using GARSALIA.CAD;
using GARSALIA.CAD.HOOPSExchange;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Tests.CAD;

/// <summary>
/// CAD analysis through HOOPS Exchange (017 over 036), as the program gets it from the factory: what
/// HOOPSCADAnalysis decides before the CAD library and how an analysis that fails is reported.
/// </summary>
public class HOOPSCADAnalysisTests
{
    /// <summary>
    /// Created once for the whole class, so every test shares this one analysis object; each test
    /// passes input that the analysis turns down and checks only the failure it reports.
    /// </summary>
    private static readonly ICADAnalysis Analysis = CADAnalysisFactoryHOOPSExchange.GetInstance();

    /// <summary>A model in given units that HOOPS does not back.</summary>
    private sealed class UnitsModel : CADModel
    {
        public UnitsModel(CADModelUnits units) : base("part.stp", units, null) { }

        /// <summary>
        /// The copy carries only the units, which is the one thing these tests vary between models.
        /// </summary>
        public override CADModel MakeDeepCopy() => new UnitsModel(Units);
    }

    /// <summary>
    /// The path string and the null argument are the same for every face, so only the owner model
    /// (and so its units) differs between faces.
    /// </summary>
    private static CADModelEntity Face(CADModel owner) => new CADModelEntity(owner, "0/1/2", CADModelEntity.EntityType.Face, null);

    /// <summary>
    /// Builds a new two-point list on each call, so a test that changes its list cannot change
    /// another test's input.
    /// </summary>
    private static List<NVector3> Points() => new List<NVector3> { new NVector3(1, 2, 3), new NVector3(4, 5, 6) };

    [Fact]
    public void AProjectionWithoutModelsPointsOrMatchingUnitsGivesAnEmptyFailure()
    {
        var inches = new UnitsProfile { LengthUnits = UnitOfLength.UnitType.Inches };
        // Three ways to fail: no models; no points; and one millimetre and one inch model, so the
        // models' units differ from each other even though the profile asks for inches.
        var noModels = Analysis.ProjectPointsToCADModels(new List<CADModel>(), null, Points(), null, inches, 1);
        var noPoints = Analysis.ProjectPointsToCADModels(new[] { new UnitsModel(CADModelUnits.Millimeter) }, null, new List<NVector3>(), null, inches, 1);
        var mixed = Analysis.ProjectPointsToCADModels(new[] { new UnitsModel(CADModelUnits.Millimeter), new UnitsModel(CADModelUnits.Inch) }, null, Points(), null, inches, 1);

        // Each failure has the same shape: Success is false, Results and FaceLoopMap are empty
        // collections rather than null, and only PlaneModelIntersectResults is null.
        foreach (var res in new[] { noModels, noPoints, mixed })
        {
            Assert.False(res.Success);
            Assert.Empty(res.Results);
            Assert.Empty(res.FaceLoopMap);
            Assert.Null(res.PlaneModelIntersectResults);
        }
    }

    [Fact]
    public void EdgeProjectionReportsInvalidInputAndCancellation()
    {
        var model = new UnitsModel(CADModelUnits.Millimeter);
        var edges = new Dictionary<CADModel, HashSet<string>> { [model] = new HashSet<string> { "0/1/2/3" } };
        var units = new UnitsProfile();

        // Each of these four calls lacks one input: no models, a model with no edge ids, no
        // points, and a null units profile.
        Assert.Equal("invalid input", Analysis.ProjectPointsToCADEdges(new Dictionary<CADModel, HashSet<string>>(), Points(), units, default).ErrorMessage);
        Assert.Equal("invalid input", Analysis.ProjectPointsToCADEdges(new Dictionary<CADModel, HashSet<string>> { [model] = new HashSet<string>() }, Points(), units, default).ErrorMessage);
        Assert.Equal("invalid input", Analysis.ProjectPointsToCADEdges(edges, new List<NVector3>(), units, default).ErrorMessage);
        Assert.Equal("invalid input", Analysis.ProjectPointsToCADEdges(edges, Points(), null, default).ErrorMessage);
        // Edges of models that HOOPS does not back are skipped, which leaves nothing to project on.
        Assert.Equal("invalid input", Analysis.ProjectPointsToCADEdges(edges, Points(), units, default).ErrorMessage);

        // These are the same inputs that gave "invalid input" just above, but with a token that is
        // already cancelled the message is "operation cancelled". So cancellation is reported
        // before the models that HOOPS does not back are skipped.
        var cancelled = Analysis.ProjectPointsToCADEdges(edges, Points(), units, new CancellationToken(true));
        Assert.Equal("operation cancelled", cancelled.ErrorMessage);
        Assert.False(cancelled.Success);
    }

    [Fact]
    public void PreparationStopsBeforeTheFirstModelWhenCancelled()
    {
        // With a token that is already cancelled, preparation throws instead of returning, even
        // for a single model.
        Assert.Throws<OperationCanceledException>(() =>
            Analysis.PrepareCADModelsForAnalysis(new[] { new UnitsModel(CADModelUnits.Millimeter) }, new CancellationToken(true)));
    }

    [Fact]
    public void AModelFromFacesNamesWhyItCouldNotBeMade()
    {
        var mm = new UnitsModel(CADModelUnits.Millimeter);

        // Under the name CreateCadToyFromFacesCommand picks its message by.
        Assert.Null(Analysis.CreateCADModelFromFaces(new[] { Face(mm), Face(new UnitsModel(CADModelUnits.Inch)) }, out CADAnalysisErrorCode mixed));
        // These two faces are from models in different units, and neither model is backed by
        // HOOPS. The error is still ModelsHaveDifferentUnits, so the units are compared before the
        // backing is checked.
        Assert.Equal(CADAnalysisErrorCode.ModelsHaveDifferentUnits, mixed);

        // Both faces come from one millimetre model, so the units agree. The model is not backed
        // by HOOPS, and that gives InvalidArgs.
        Assert.Null(Analysis.CreateCADModelFromFaces(new[] { Face(mm), Face(mm) }, out CADAnalysisErrorCode notHoops));
        Assert.Equal(CADAnalysisErrorCode.InvalidArgs, notHoops);

        // An empty face array gives InvalidArgs as well, the same code as the unbacked model, so
        // the caller cannot tell these two cases apart by the code.
        Assert.Null(Analysis.CreateCADModelFromFaces(new CADModelEntity[0], out CADAnalysisErrorCode none));
        Assert.Equal(CADAnalysisErrorCode.InvalidArgs, none);
    }
}
