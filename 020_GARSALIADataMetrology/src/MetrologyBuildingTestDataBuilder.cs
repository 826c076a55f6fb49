/*
 * Builds in-memory metrology test buildings: toys, constructions, alignments, instruments and
 * measurements put together through MetrologyBuilding helpers and Cubby wrappers. Some builders
 * make broad coverage data. They add one of each geometry, construction behavior, alignment
 * behavior or exported toy type, plus loops of references that stress the compute engine. Others
 * set up a single alignment scenario from fixed point data, return its Cubby or toys, and mark
 * parts dirty so a later compute picks them up. Most builders create their own instrument and
 * register it under bld.DataNode before any measurement refers to it. The static logger is the
 * only shared state; every other value lives in the building passed in.
 */
using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Meshing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Provides methods to build test {@link Building}s from {@link Thing}s and {@link ComputeJib}s that are performing
/// non-trivial tasks.
/// </summary>
public static partial class MetrologyBuildingTestDataBuilder
{
    /// <summary>
    /// Name of the node that AddAllToyTypes creates, public so callers can find that node in the
    /// tree by name.
    /// </summary>
    public const string AllToyTypesNodeName = "All Toy Types";

    /// <summary>
    /// Build a test building and calcs.
    /// <para>
    /// For adding one of each toy to the building call AddAllToyTypes.
    /// </para>
    /// </summary>
    /// <param name="bld">The building.</param>
    public static void BuildTestBuildingAndSweep(MetrologyBuilding bld)
    {
        // BuildTestBuilding is defined in another part of this partial class; the sweep is
        // demanded only after all data is in place, so the compute engine sees the finished model.
        BuildTestBuilding(bld);
        bld.ComputeEngine.DemandSweep();
    }

    /// <summary>
    /// Adds a lightweight data model with one of many toy types with minimal values.
    /// <para>
    /// For adding one of each toy to the building with no guarantees on values call <seealso cref="AddAllToyTypes"/>.
    /// </para>
    /// </summary>
    /// <param name="bld">The building.</param>
    public static void BuildLightweightTestBuilding(MetrologyBuilding bld)
    {
        logger.Debug("Building lightweight test buildling.");

        // Each helper below adds its items under the toy of a named top-level node, not under the
        // node Cubby itself, because AddAllGeometries and AddAllConstructions take a Thing parent.
        var geometryNode = bld.AddNode("Geometries");
        var geometryToy = geometryNode.GetToy();
        // AddAllGeometries adds its own inner "Geometries" node, so the random geometries sit one
        // level below this node's toy.
        AddAllGeometries(geometryToy);

        var constructionsNode = bld.AddNode("Constructions");
        var constructionsToy = constructionsNode.GetToy();
        AddAllConstructions(constructionsToy, bld);

        bld.AddLinearDimensionFeature(
            "LinearDimension");
        bld.AddAngularDimensionFeature(
            "AngularDimension");

        // The instrument must exist in the building before the target, drift check and
        // auto-measure items below refer to it.
        var inst = new Instrument
        {
            Name = "My Test Instrument",
            PluginId = Guid.Parse("04AEF415-F293-48EC-B929-A1DD60903767"),
            InstId = "Romer_Absolute_Generic_6Axis"
        };
        bld.AddInstrument(bld.DataNode, inst.Name, inst);

        // The cast uses as, so feats is null if the group's toy is not a PointGroupToy; the ! only
        // suppresses the nullable warning and does not check anything.
        var feats = bld.AddPointGroup("Feature Points").GetToy() as PointGroupToy;
        // AddTestTarget puts target "P2" at a random position under the point group, gives it one
        // XYZ observation from inst, and computes it at once.
        _ = AddTestTarget(bld, feats!, "P2", NVector3.MakeRandom(10), inst);

        _ = bld.AddDriftCheck("Drift Check", inst, new DriftCheck());

        _ = bld.AddAutoMeasurePoints("Auto Measure", inst, new AutoMeasurePoints());

        _ = bld.AddNode("Alignments");
        // One alignment of each behavior is added beneath the Constructions toy, next to the
        // constructions added earlier.
        AddAllAlignments(constructionsToy);

        _ = bld.AddCrossSectionAnalysis(
            "Cross Section Analysis");

        _ = bld.AddScaleBar("Scale Bar", new ScaleBarToy());

        _ = bld.AddComparisonToy("Comparison");

        _ = bld.AddConstruction("Point Group Copier", new PointProjectorBehavior());

        _ = bld.AddDrawing("My Drawing", new DrawingToy());

        _ = bld.AddReport(new ReportToy
        {
            Name = "MyReport"
        });


        bld.AddWatchWindowToy("watch window", new WatchWindowToy());

        // Adds two loops of references under the data node, so anything run on this building also
        // meets cyclic data.
        BuildCircularReferenceTestData(bld, bld.DataNode);
        // Runs last, so the "All Toy Types" node is added after all the named items above.
        AddAllToyTypes(bld);
    }

    /// <summary>
    /// Adds a lightweight data model with one of many toy types with minimal values.
    /// <para>
    /// For adding one of each toy to the building with no guarantees on values call <seealso cref="AddAllToyTypes"/>.
    /// </para>
    /// </summary>
    /// <param name="bld">The building.</param>
    public static void BuildTestBuildingWithOneOfEachToy(MetrologyBuilding bld)
    {
        // Unlike BuildLightweightTestBuilding, this adds only the all-toy-types node and the two
        // reference loops, with no instrument or measurements.
        AddAllToyTypes(bld);
        BuildCircularReferenceTestData(bld, bld.DataNode);
    }

    /// <summary>
    /// Sets up a best-fit alignment whose nominal points are the measured points moved by one fixed
    /// transform. When autoMatchRequired is true, the nominals are shuffled and renamed, so pairing
    /// can't rely on order or names. Returns the alignment Cubby, and through out parameters the
    /// instrument, the nominal group and the measured group.
    /// </summary>
    public static Cubby BuildBestFitAlignmentTest(MetrologyBuilding bld, bool autoMatchRequired, out Instrument alignedInst, out PointGroupToy nomPtGrp, out PointGroupToy measuredPts)
    {
        var inst = new Instrument
        {
            Name = "Alrinor 960 Tracker",
            PluginId = Guid.Parse("0E59AADB-55A9-4D2F-8474-818238693EB3"),
            InstId = "Alrinor_AT960"
        };
        _ = bld.AddInstrument(bld.DataNode, "Laser Radar", inst);

        var measPtGrpBuck = bld.AddPointGroup("Radar alignment points");
        var measPts = (PointGroupToy)measPtGrpBuck.GetToy();
        // No instrument is passed, so this fills the group with a random count of plain PointToys
        // named "pt 0", "pt 1" and so on.
        BuildTestPointData(measPts);

        // The single transform relating the two groups: translation (10, 20, 30) and rotation
        // angles (5, -45, 10).
        var frameOfRefBf = new NTransform();
        frameOfRefBf.SetTranslation(NVector3.MakeNew(10, 20, 30));
        frameOfRefBf.SetRotation(new NAngleVector(5, -45, 10));

        var nomPtGrpBuck = bld.AddPointGroup("Nominal Radar alignment points");
        var nomPts = (PointGroupToy)nomPtGrpBuck.GetToy();

        // GetAllDescendents is materialized into a list so it can be shuffled in place; only
        // descendants whose toy is a PointToy get a nominal below.
        var allMeasPts = measPtGrpBuck.GetAllDescendents().ToList(); //Using list so I can shuffle
        if (autoMatchRequired)
        {
            // Shuffling changes the order in which nominal points are added, so index order no
            // longer pairs a nominal with its measurement.
            allMeasPts.Shuffle();
        }

        foreach (var oneMeasPtBuck in allMeasPts)
        {
            if (oneMeasPtBuck.GetToy() is PointToy oneMeasPtToy)
            {
                var nomPtPos = frameOfRefBf * oneMeasPtToy.Point; // move the measured pt back into the frame of ref
                // With autoMatchRequired, "pt 0" becomes "pt 0UNMATCH", so no nominal shares a
                // name with its measured point.
                var newName = autoMatchRequired ? oneMeasPtToy.Name + "UNMATCH" : oneMeasPtToy.Name;
                _ = bld.AddPoint(nomPtGrpBuck, newName, nomPtPos);
            }
        }

        var algBuck = bld.AddAlignment("Alignment Best-Fit", inst, new AlignmentBestFit());
        var alignToy = (Alignment)algBuck.GetToy();
        // Made active before its children are filled in, so the building treats this as the
        // current alignment.
        _ = bld.SetAlignmentActive(alignToy);

        // GetPrescribedChildsToyOrAdd creates the prescribed container if it is missing, so this
        // works on a freshly added alignment.
        var measPtsContainer = alignToy.GetPrescribedChildsToyOrAdd(PrescribedChild.MeasurementTarget);
        // The nominal and measured groups are added again through new Cubby wrappers around the
        // same toy objects. They stay in their own top-level point groups and are also referenced
        // from the alignment's inputs.
        alignToy.GetPrescribedChildsToyOrAdd(PrescribedChild.NominalInput).AddChild(new Cubby(nomPts));
        measPtsContainer.AddChild(new Cubby(measPts));

        alignedInst = inst;
        measuredPts = measPts;
        nomPtGrp = nomPts;
        return algBuck;
    }

    /// <summary>
    /// Adds two deliberately cyclic structures under destination and marks them dirty, so the
    /// compute engine must handle a reference loop between constructions and a loop back up through
    /// ancestor nodes.
    /// </summary>
    private static void BuildCircularReferenceTestData(MetrologyBuilding bld, Thing destination)
    {
        var node1CircTest = (Node)bld.AddNode(destination, "node1CircTest").GetToy();
        var plane1 = (Construction)bld.AddConstruction(node1CircTest, "plane1", new ConeBehavior()).GetToy();
        var plane2 = (Construction)bld.AddConstruction(node1CircTest, "plane2", new ConeBehavior()).GetToy();

        // "junk" is a child of plane2 and holds Cubbies to plane2 and plane1, so plane2 reaches
        // itself through its own child.
        var junk = (Node)bld.AddNode(plane2, "junk").GetToy();
        junk.AddChild(new Cubby(plane2));
        junk.AddChild(new Cubby(plane1)); //not circ yet

        var plane2BuckPrime = new Cubby(plane2);
        // Putting plane2 into plane1's inputs closes the loop between the two constructions;
        // marking this Cubby dirty makes the engine walk it.
        plane1.GetInputBucket().AddChild(plane2BuckPrime); //Now we have circ ref
        bld.ComputeEngine.MarkDirty(plane2BuckPrime);


        // Four nested nodes, node1RippleTest > node2 > node3 > node4, where the innermost node
        // also holds Cubbies to all three of its ancestors.
        var node1RippleTest = (Node)bld.AddNode(destination, "node1RippleTest").GetToy();
        var node2 = (Node)bld.AddNode(node1RippleTest, "node2").GetToy();
        var node3 = (Node)bld.AddNode(node2, "node3").GetToy();
        var node4 = (Node)bld.AddNode(node3, "node4").GetToy();
        var node1buck = new Cubby(node1RippleTest);
        var node2buck = new Cubby(node2);
        var node3buck = new Cubby(node3);
        node4.AddChild(node1buck); //ripple is around loop - make sure we don't crash
        node4.AddChild(node2buck);
        node4.AddChild(node3buck);
        // All three back-references are marked dirty in one call, so a change spreading from one
        // reaches the others around the loop.
        bld.ComputeEngine.MarkDirty([node1buck, node2buck, node3buck]);
    }

    /// <summary>
    /// Adds between countMin and countMax items (the count comes from Globals.Rand.GetInt with
    /// those bounds) at random positions under destination. Without an instrument, each item is a
    /// PointToy. With one, each is a TargetToy with an XYZ observation equal to its own point and
    /// tied to inst.
    /// </summary>
    public static void BuildTestPointData(Thing destination, int countMin = 4, int countMax = 8, Instrument? inst = null)
    {
        var rand = Globals.Rand.GetInt(countMin, countMax);
        for (var i = 0; i < rand; i++)
        {
            if (inst is null)
            {
                var pt = new PointToy
                {
                    Name = "pt " + i,
                    Point = NVector3.MakeRandom(50)
                };
                var buck1 = new Cubby(pt);
                destination.AddChild(buck1);
                // GetBuilding can be null when destination is not yet attached to a building; then
                // marking dirty is skipped and the point is only added.
                destination.GetBuilding()?.ComputeEngine.MarkDirty(pt);
            }
            else
            {
                var measTgt = new TargetToy
                {
                    Name = "MeasPt " + i,
                    Point = NVector3.MakeRandom(50)
                };
                var meas = new Cubby(measTgt);
                destination.AddChild(meas);

                // The observation container is created on demand, and the observation goes inside
                // it, not directly under the target.
                var measObsContainer = measTgt.GetPrescribedChildsToyOrAdd(PrescribedChild.Observation);

                var obs = new ObservationXyz
                {
                    Name = "meas" + i,
                    Measurement = measTgt.Point
                };

                measObsContainer.AddChild(new Cubby(obs));

                obs.SetInstrument(inst);

                // The observation is marked dirty rather than the target; what this does to the
                // parent target depends on the compute engine.
                destination.GetBuilding()?.ComputeEngine.MarkDirty(obs);
            }
        }
    }

    /// <summary>
    /// Replicates adding target from dynamics row target view
    /// </summary>
    public static Cubby AddTestTarget(this MetrologyBuilding bld, Thing parent, string name, NVector3 point, Instrument? measInst, double offset = 0)
    {
        var target = new TargetToy
        {
            Name = name,
            Point = point
        };
        var toyBuck = bld.AddToy(parent, name, target);

        var measObsContainer = target.GetPrescribedChildsToyOrAdd(PrescribedChild.Observation);

        // The observation repeats the target's point and name; offset becomes TargetOffsets, so
        // callers such as the quick-align builder can apply a non-zero offset, for example 0.75.
        var obs = new ObservationXyz
        {
            Name = name,
            Measurement = point,
            Offsets = new TargetOffsets(offset)
        };
        measObsContainer.AddChild(new Cubby(obs));

        // measInst may be null; it is passed to SetInstrument as given.
        obs.SetInstrument(measInst);

        // Computing now, with no cancellation, means the target's results are ready when this
        // returns, without waiting for a compute sweep.
        target.Compute(new ComputeInformation(bld, null, CancellationToken.None));

        return toyBuck;
    }

    /// <summary>
    /// Builds a test RPS test head to head based off of a repeated machine issue
    /// </summary>
    public static Cubby BuildRPSAlignmentTest(
        MetrologyBuilding bld,
        NTransform? frameOfRef = null,
        bool includeWeightToys = true)
    {
        var inst = new Instrument
        {
            Name = "Alrinor 960 Tracker",
            PluginId = Guid.Parse("0E59AADB-55A9-4D2F-8474-818238693EB3"),
            InstId = "Alrinor_AT960"
        };
        // The registered toy returned by AddInstrument is kept, and the measurements below are
        // tied to it rather than to the local inst object.
        var instToy = (Instrument)bld.AddInstrument(bld.DataNode, inst.Name, inst).GetToy();

        var algBuck = bld.AddAlignment("RPS Alignment", inst, new AlignmentFeaturePoints());
        var alignToy = (Alignment)algBuck.GetToy();
        _ = bld.SetAlignmentActive(alignToy);

        var measTarg = alignToy.GetMeasurementTarget();

        // Only when a frame is given is it wrapped in a FrameToy and set on the alignment; with
        // null, the alignment keeps its default frame.
        if (frameOfRef is not null)
        {
            FrameToy frameToy = new();
            frameToy.SetFrame(frameOfRef);

            alignToy.SetFrameOfReference(bld, frameToy);
        }

        #region Z1

        // Each construction goes under the alignment's measurement target. The measurement goes
        // under the construction's own measurement target, and the nominal is set on the
        // construction.
        var z1TargBuck = bld.AddConstruction(measTarg, "Z1", new PointBehavior());
        var z1ConToy = (Construction)z1TargBuck.GetToy();

        var z1MeasBuck = bld.AddMeasurement(
            z1ConToy.GetMeasurementTarget(),
            "Z1 Meas",
            new ObservationXyz
            {
                Measurement = NVector3.MakeNew(5.9825841410736516, -38.646588071700805, -76.29098674910982)
            },
            instToy);
        // The Z points carry a nominal normal of (0, 0, 1); C1 and S1 below are given no normal.
        z1ConToy.SetNominal(new PointToy { Point = NVector3.MakeNew(64.30156038773893, 32.03624873572609, -2.2441414311982597), Normal = NVector3.MakeNew(0, 0, 1) });

        if (includeWeightToys)
        {
            // Each weight has value 1.0 and a direction vector: (0, 0, 1) for Z1–Z3, (1, 1, 0) for
            // C1 and (1, 0, 0) for S1. Passing includeWeightToys false leaves all five points
            // unweighted.
            _ = bld.AddWeight<WeightVectorValue>(z1TargBuck, "WeightA", new WeightToyVector(alignToy, 1.0, NVector3.MakeNew(0, 0, 1)));
        }

        #endregion Z1
        #region Z2

        var z2TargBuck = bld.AddConstruction(measTarg, "Z2", new PointBehavior());
        var z2ConToy = (Construction)z2TargBuck.GetToy();

        var z2MeasBuck = bld.AddMeasurement(
            z2ConToy.GetMeasurementTarget(),
            "Z2 Meas",
            new ObservationXyz
            {
                Measurement = NVector3.MakeNew(9.388260312751328, -43.43417240717721, -73.51878249244643)
            },
            instToy);
        z2ConToy.SetNominal(
            new PointToy { Point = NVector3.MakeNew(61.51518421547948, 37.879914755210464, -2.807167461225919), Normal = NVector3.MakeNew(0, 0, 1) });

        if (includeWeightToys)
        {
            _ = bld.AddWeight<WeightVectorValue>(z2TargBuck, "WeightB", new WeightToyVector(alignToy, 1.0, NVector3.MakeNew(0, 0, 1)));
        }

        #endregion Z2
        #region Z3

        var z3TargBuck = bld.AddConstruction(measTarg, "Z3", new PointBehavior());
        var z3ConToy = (Construction)z3TargBuck.GetToy();

        var z3MeasBuck = bld.AddMeasurement(
            z3ConToy.GetMeasurementTarget(),
            "Z3 Meas",
            new ObservationXyz
            {
                Measurement = NVector3.MakeNew(10.337163307544426, -43.82699717463154, -74.33659716996416)
            },
            instToy);
        z3ConToy.SetNominal(
            new PointToy { Point = NVector3.MakeNew(62.336027977895355, 38.7005226162401, -3.425518286298698), Normal = NVector3.MakeNew(0, 0, 1) });

        if (includeWeightToys)
        {
            _ = bld.AddWeight<WeightVectorValue>(z3TargBuck, "WeightC", new WeightToyVector(alignToy, 1.0, NVector3.MakeNew(0, 0, 1)));
        }

        #endregion Z3
        #region C1

        var c1TargBuck = bld.AddConstruction(measTarg, "C1", new PointBehavior());
        var c1ConToy = (Construction)c1TargBuck.GetToy();

        var c1MeasBuck = bld.AddMeasurement(
            c1ConToy.GetMeasurementTarget(),
            "C1 Meas",
            new ObservationXyz
            {
                Measurement = NVector3.MakeNew(8.525915469774453, -41.24611539395359, -74.5585354406858)
            },
            instToy);
        c1ConToy.SetNominal(new PointToy { Point = NVector3.MakeNew(62.55526992756961, 35.588723231196624, -3.1587008197037405) });

        if (includeWeightToys)
        {
            _ = bld.AddWeight<WeightVectorValue>(c1TargBuck, "WeightD", new WeightToyVector(alignToy, 1.0, NVector3.MakeNew(1, 1, 0)));
        }

        #endregion C1
        #region S1

        var s1TargBuck = bld.AddConstruction(measTarg, "S1", new PointBehavior());
        var s1ConToy = (Construction)s1TargBuck.GetToy();

        var s1MeasBuck = bld.AddMeasurement(
            s1ConToy.GetMeasurementTarget(),
            "S1 Meas",
            new ObservationXyz
            {
                Measurement = NVector3.MakeNew(9.053110338600664, -43.15031373582025, -72.54592799819594)
            },
            instToy);
        s1ConToy.SetNominal(new PointToy { Point = NVector3.MakeNew(60.53447541968127, 37.48406521667278, -2.660375286466183) });

        if (includeWeightToys)
        {
            _ = bld.AddWeight<WeightVectorValue>(s1TargBuck, "WeightE", new WeightToyVector(alignToy, 1, NVector3.MakeNew(1, 0, 0)));
        }

        #endregion S1

        return algBuck;
    }

    /// <summary>
    /// Builds a test RPS scenario where the alignment is all in 1D for each direction
    /// </summary>
    public static Cubby BuildRpsAlignmentUnderconstrained(MetrologyBuilding bld)
    {
        var inst = new Instrument
        {
            Name = "Alrinor 960 Tracker",
            PluginId = Guid.Parse("0E59AADB-55A9-4D2F-8474-818238693EB3"),
            InstId = "Alrinor_AT960"
        };
        // The cast result is discarded; only registering the instrument in the building matters
        // here.
        _ = (Instrument)bld.AddInstrument(bld.DataNode, inst.Name, inst).GetToy();

        var rpsAlignBuckPrime = bld.AddAlignment("RPS Alignment", inst, new AlignmentFeaturePoints());
        var rpsAlignToyPrime = (Alignment)rpsAlignBuckPrime.GetToy();
        _ = bld.SetAlignmentActive(rpsAlignToyPrime);

        var alignMeasTargItemsPrime = rpsAlignToyPrime.GetMeasurementTarget();

        var constr1Buck = bld.AddConstruction(alignMeasTargItemsPrime, "SurfacePoint1", new PointBehavior());
        var constr1Toy = (Construction)constr1Buck.GetToy();
        // All four surface points share z ≈ 1.1811 and normal (0, 0, 1); only their x and y
        // differ.
        constr1Toy.SetNominal(
            new PointToy { Point = NVector3.MakeNew(0.6277784109115601, 2.359879970550537, 1.1811022758483887), Normal = NVector3.MakeNew(0, 0, 1) });

        var constr2Buck = bld.AddConstruction(alignMeasTargItemsPrime, "SurfacePoint2", new PointBehavior());
        var constr2Toy = (Construction)constr2Buck.GetToy();
        constr2Toy.SetNominal(new PointToy { Point = NVector3.MakeNew(0.8683954477310181, 6.571801662445068, 1.1811037063598633), Normal = NVector3.MakeNew(0, 0, 1) });

        var constr3Buck = bld.AddConstruction(alignMeasTargItemsPrime, "SurfacePoint3", new PointBehavior());
        var constr3Toy = (Construction)constr3Buck.GetToy();
        constr3Toy.SetNominal(new PointToy { Point = NVector3.MakeNew(10.731598854064941, 6.424574851989746, 1.1811021566390991), Normal = NVector3.MakeNew(0, 0, 1) });

        var constr4Buck = bld.AddConstruction(alignMeasTargItemsPrime, "SurfacePoint4", new PointBehavior());
        var constr4Toy = (Construction)constr4Buck.GetToy();
        constr4Toy.SetNominal(new PointToy { Point = NVector3.MakeNew(9.302391052246094, 0.9920328259468079, 1.1811022758483887), Normal = NVector3.MakeNew(0, 0, 1) });

        var constr5Buck = bld.AddConstruction(alignMeasTargItemsPrime, "Circle1", new CircleBehavior());
        var constr5Toy = (Construction)constr5Buck.GetToy();
        // Each circle's position comes only from the translation passed to NTransform; the two
        // circles differ in centre and radius, 1.5748 against 0.7874.
        var circle1 = new CircleToy
        {
            Radius = 1.57479788424934,
            Transform = new NTransform(NVector3.MakeNew(5.9055125499048975, 3.9370078740157486, 1.1811023622047243))
        };
        constr5Toy.SetNominal(circle1);

        var constr6Buck = bld.AddConstruction(alignMeasTargItemsPrime, "Circle2", new CircleBehavior());
        var constr6Toy = (Construction)constr6Buck.GetToy();
        var circle2 = new CircleToy
        {
            Radius = 0.78739894212467,
            Transform = new NTransform(NVector3.MakeNew(8.66141727546055, 5.905510074000721, 1.1811023622047243))
        };
        constr6Toy.SetNominal(circle2);

        return rpsAlignBuckPrime;
    }

    /// <summary>
    /// Builds a Quick Align test based on test rig data
    /// </summary>
    public static Cubby BuildQuickAlignPointPairTestRealData(MetrologyBuilding bld)
    {
        var inst = new Instrument
        {
            Name = "Quick Align - Test Instrument",
            PluginId = Guid.Parse("0E59AADB-55A9-4D2F-8474-818238693EB3"),
            InstId = "Alrinor_AT960"
        };
        _ = bld.AddInstrument(bld.DataNode, inst.Name, inst);

        // Resets the instrument transform to identity after registering it, so the measurements
        // below are read without any prior instrument placement.
        _ = inst.InstTrans.Inner.SetIdentity();

        var alignBehavior = new AlignmentQuickAlign();
        var algBuck = bld.AddAlignment("QuickAlign Alignment", inst, alignBehavior);
        var alignToy = (Alignment)algBuck.GetToy();
        _ = bld.SetAlignmentActive(alignToy);

        var alignMeasTargItems = alignToy.GetMeasurementTarget();

        // Current setting must be enabled
        alignBehavior.TypedSettings.AllowPointNormalNominalsInsteadOfProjection = true;

        // Nominal point, nominal normal, measurement
        List<(PointAndNormal nomPtAndNormal, NVector3 meas)> ptPairs = [];


        // Passed to every test target as its TargetOffsets value, so each observation carries a
        // 0.75 offset.
        double measNominalOffset = 0.75;
        #region Generated test data

        #region Plane 0

        // Each tuple holds a nominal point, its normal (normalized here) and the measured point.
        // "Plane 0" pairs have normals close to +Z; "Plane 1" pairs use -X or -Y.
        ptPairs.Add((
            new PointAndNormal(
            NVector3.MakeNew(65.4146006905321, 9.08912683124436, 0.000333232053890242),
            NVector3.MakeNew(-1.4415868579880159e-05, 5.86490397803231e-05, 0.9999999981762373).Normalize()),
            NVector3.MakeNew(
                160.76712,
                156.58767,
                -270.849241
            )
        ));

        ptPairs.Add((
            new PointAndNormal(
            NVector3.MakeNew(77.3430630351013, 34.3510136184204, 0.000482460834973608),
            NVector3.MakeNew(-6.37371161921441e-05, 7.57865755713393e-05, 0.9999999950969867).Normalize()),
            NVector3.MakeNew(
                136.99416,
                136.645093,
                -270.836063
            )
        ));

        ptPairs.Add((
            new PointAndNormal(
                NVector3.MakeNew(15.0231499565198, 43.6660866899492, 3.06135916616768e-09),
                NVector3.MakeNew(3.47135459154866e-15, 2.77282192704296e-15, 1).Normalize()),
            NVector3.MakeNew(
                169.124462,
                102.011728,
                -270.836635
            )
        ));

        #endregion Plane 0

        #region Plane 1

        ptPairs.Add((
            new PointAndNormal(
                NVector3.MakeNew(2.27646523853764e-09, 10.9903106129332, -6.81631154245406),
                NVector3.MakeNew(-1, 8.31723684633462e-11, -7.99849921745156e-12).Normalize()),
            NVector3.MakeNew(
                177.060897,
                82.272899,
                -274.031469
            )
        ));

        ptPairs.Add((
            new PointAndNormal(
                NVector3.MakeNew(1.8881110008806e-09, 6.19516270847635, -8.18000288069561),
                NVector3.MakeNew(-1, 8.31723684633462e-11, -7.99849921745156e-12).Normalize()),
            NVector3.MakeNew(
                186.785283,
                82.333684,
                -274.030534
            )
        ));

        ptPairs.Add((
            new PointAndNormal(
                NVector3.MakeNew(41.1618631987758, 2.51202436629683e-09, -8.19790961754552),
                NVector3.MakeNew(6.59613812309354e-17, -1, -5.96865268457776e-17).Normalize()),
            NVector3.MakeNew(
                192.429013,
                88.185641,
                -274.02748
            )
        ));

        #endregion Plane 1

        #endregion

        // With six pairs, this creates constructions "pt 0" to "pt 5", each under the alignment's
        // measurement target.
        for (var i = 0; i < ptPairs.Count; i++)
        {
            var pair = ptPairs[i];
            var constr = (Construction)bld.AddConstruction(alignMeasTargItems, "pt " + i, new PointBehavior()).GetToy();
            // Each target is named "Pt", but each sits under a different construction's
            // measurement target, so the names don't share a parent.
            _ = AddTestTarget(bld, constr.GetMeasurementTarget(), "Pt", pair.meas, inst, measNominalOffset);
            // The nominal gets both point and normal, which the
            // AllowPointNormalNominalsInsteadOfProjection setting above is set for.
            constr.SetNominal(new PointToy { Point = pair.nomPtAndNormal.point, Normal = pair.nomPtAndNormal.normal });
        }

        return algBuck;
    }

    /// <summary>
    /// Makes a building with the alignment setup for quick testing with relationship alignment
    /// </summary>
    public static void BuildRelationshipAlignmentTest(MetrologyBuilding bld, out Instrument inst, out Alignment alignToy)
    {
        inst = new Instrument
        {
            Name = "Relationship Align - Test Instrument",
            PluginId = Guid.Parse("0E59AADB-55A9-4D2F-8474-818238693EB3"),
            InstId = "Alrinor_AT960"
        };
        _ = bld.AddInstrument(bld.DataNode, inst.Name, inst);

        var alignBehavior = new AlignmentRelationship();
        var algBuck = bld.AddAlignment("Relationship Alignment", inst, alignBehavior);
        alignToy = (Alignment)algBuck.GetToy();

        _ = bld.SetAlignmentActive(alignToy);

        // GetPrescribedChildsToy does not add a missing container; this relies on AddAlignment
        // having created the alignment's prescribed children.
        var comparisonContainer = alignToy.GetPrescribedChildsToy(PrescribedChild.ComparisonsContainer);

        //Each measurement is at 1.1mm away from its plane element along the planes normal direction.
        #region Setup point sets one nominal plane with normal to X direction
        var comparisonToyForXPtSet = (ComparisonToy)bld.AddComparisonToy("Pts to plane 1 ").GetToy();
        var xPlaneToy = new PlaneToy();
        // The plane is added to the building and also referenced from the comparison's reference
        // bucket through a second Cubby around the same toy.
        _ = bld.AddToy("plane1", xPlaneToy);
        comparisonToyForXPtSet.GetReferenceBucket().AddChild(new Cubby(xPlaneToy));


        var xPtSetBucket = comparisonToyForXPtSet.GetInputBucket();
        _ = bld.AddMeasurement(xPtSetBucket, "pt1_1", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 1.1, 0)
        },
            inst);

        _ = bld.AddMeasurement(xPtSetBucket, "pt1_2", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 0, 1.1)
        },
            inst);

        _ = bld.AddMeasurement(xPtSetBucket, "pt1_3", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 1.1, 1.1)
        },
            inst);

        // The plane's geometry is set after the toy is wired in; it is the same object, so the
        // comparison sees these coefficients.
        xPlaneToy.BoundedPlaneGeom.SetFromCoefficients(NVector3.MakeNew(1, 0, 0));
        #endregion

        #region Setup point sets one nominal plane with normal to Y direction
        var comparisonToyForYPtSet = (ComparisonToy)bld.AddComparisonToy("Pts to plane 2 ").GetToy();
        var yPlaneToy = new PlaneToy();
        _ = bld.AddToy("plane2", yPlaneToy);
        comparisonToyForYPtSet.GetReferenceBucket().AddChild(new Cubby(yPlaneToy));

        var yPtSetBucket = comparisonToyForYPtSet.GetInputBucket();
        _ = bld.AddMeasurement(yPtSetBucket, "pt2_1", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1.3, 0, 0)
        },
            inst);

        _ = bld.AddMeasurement(yPtSetBucket, "pt2_2", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1.3, 0, 1.3)
        },
            inst);

        _ = bld.AddMeasurement(yPtSetBucket, "pt2_3", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 0, 1.3)
        },
            inst);

        yPlaneToy.BoundedPlaneGeom.SetFromCoefficients(NVector3.MakeNew(0, 1, 0));
        #endregion

        #region Setup point sets one nominal plane with normal to Z direction
        var comparisonToyForZPtSet = (ComparisonToy)bld.AddComparisonToy("Pts to plane 3 ").GetToy();
        var zPlaneToy = new PlaneToy();
        _ = bld.AddToy("plane3", zPlaneToy);
        comparisonToyForZPtSet.GetReferenceBucket().AddChild(new Cubby(zPlaneToy));

        var zPtSetBucket = comparisonToyForZPtSet.GetInputBucket();
        _ = bld.AddMeasurement(zPtSetBucket, "pt3_1", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1, 0, 0)
        },
            inst);

        _ = bld.AddMeasurement(zPtSetBucket, "pt3_2", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 1, 0)
        },
            inst);

        _ = bld.AddMeasurement(zPtSetBucket, "pt3_3", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1, 1, 0)
        },
            inst);

        zPlaneToy.BoundedPlaneGeom.SetFromCoefficients(NVector3.MakeNew(0, 0, 1));
        #endregion

        // The comparison toys already exist in the building from AddComparisonToy; these Cubbies
        // make the alignment's comparisons container refer to the same toys.
        comparisonContainer.AddChild(new Cubby(comparisonToyForXPtSet));
        comparisonContainer.AddChild(new Cubby(comparisonToyForYPtSet));
        // The Cubby for the third comparison is kept so the weight can be attached under it.
        var zPTSetBuck = new Cubby(comparisonToyForZPtSet);
        comparisonContainer.AddChild(zPTSetBuck);

        // Only this comparison gets a weight toy, with value 2; the other two have none.
        _ = bld.AddWeight<WeightVectorValue>(zPTSetBuck, "Weight", new WeightToyVector(alignToy, 2));

        // Marked dirty after all inputs are wired, so the next compute includes the full set of
        // comparisons.
        bld.ComputeEngine.MarkDirty(alignToy);
    }

    /// <summary>
    /// Makes a building with the alignment setup for quick testing with relationship alignment
    /// </summary>
    public static void BuildRelationshipAlignmentNormalizedWeightingTest(
        MetrologyBuilding bld,
        out Instrument inst,
        out Alignment alignToy)
    {
        inst = new Instrument
        {
            Name = "Relationship Align - Test Instrument",
            PluginId = Guid.Parse("0E59AADB-55A9-4D2F-8474-818238693EB3"),
            InstId = "Alrinor_AT960"
        };
        _ = bld.AddInstrument(bld.DataNode, inst.Name, inst);

        var alignBehavior = new AlignmentRelationship();
        var algBuck = bld.AddAlignment("Relationship Alignment", inst, alignBehavior);
        alignToy = (Alignment)algBuck.GetToy();

        _ = bld.SetAlignmentActive(alignToy);

        var comparisonContainer = alignToy.GetPrescribedChildsToy(PrescribedChild.ComparisonsContainer);

        //Each measurement is at 1.1mm away from its plane element along the planes normal direction.
        #region Setup point sets one nominal plane with normal to X direction
        var comparisonToyForXPtSet = (ComparisonToy)bld.AddComparisonToy("Pts to plane 1 ").GetToy();
        var xPlaneToy = new PlaneToy();
        _ = bld.AddToy("plane1", xPlaneToy);
        comparisonToyForXPtSet.GetReferenceBucket().AddChild(new Cubby(xPlaneToy));


        var xPtSetBucket = comparisonToyForXPtSet.GetInputBucket();
        _ = bld.AddMeasurement(xPtSetBucket, "pt1_1", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 1.1, 0)
        },
            inst);

        _ = bld.AddMeasurement(xPtSetBucket, "pt1_2", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 0, 1.1)
        },
            inst);

        _ = bld.AddMeasurement(xPtSetBucket, "pt1_3", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 1.1, 1.1)
        },
            inst);

        xPlaneToy.BoundedPlaneGeom.SetFromCoefficients(NVector3.MakeNew(1, 0, 0));
        #endregion

        #region Setup point sets one nominal plane with normal to Y direction
        var comparisonToyForYPtSet = (ComparisonToy)bld.AddComparisonToy("Pts to plane 2 ").GetToy();
        var yPlaneToy = new PlaneToy();
        _ = bld.AddToy("plane2", yPlaneToy);
        comparisonToyForYPtSet.GetReferenceBucket().AddChild(new Cubby(yPlaneToy));

        var yPtSetBucket = comparisonToyForYPtSet.GetInputBucket();
        _ = bld.AddMeasurement(yPtSetBucket, "pt2_1", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1.3, 0, 0)
        },
            inst);

        _ = bld.AddMeasurement(yPtSetBucket, "pt2_2", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1.3, 0, 1.3)
        },
            inst);

        _ = bld.AddMeasurement(yPtSetBucket, "pt2_3", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 0, 1.3)
        },
            inst);

        yPlaneToy.BoundedPlaneGeom.SetFromCoefficients(NVector3.MakeNew(0, 1, 0));
        #endregion

        #region Setup point sets for point-plane constraints

        //We'll have two comparison toys each with identical point sets but the planes will have different
        // normals which will impact the weight
        PlaneToy zPlaneToyAll = new();
        // Both z comparisons below reference this one plane toy through separate Cubbies, so any
        // difference between them comes from their point sets.
        zPlaneToyAll.BoundedPlaneGeom.SetFromCoefficients(NVector3.MakeNew(0, 0, 1));
        _ = bld.AddToy("plane3", zPlaneToyAll);

        #region First comparison toy with less weight

        var comparisonToyForZPtSetLowWeight = (ComparisonToy)bld.AddComparisonToy("Pts to plane 3 ").GetToy();

        comparisonToyForZPtSetLowWeight.GetReferenceBucket().AddChild(new Cubby(zPlaneToyAll));

        // Three points one unit apart on the z = -0.1 level, on the opposite side of z = 0 from
        // the second set.
        var zLowWeightDistanceSetup = -0.1;

        var zPtSetBucket = comparisonToyForZPtSetLowWeight.GetInputBucket();
        _ = bld.AddMeasurement(zPtSetBucket, "pt3_1", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1, 0, zLowWeightDistanceSetup)
        },
            inst);

        _ = bld.AddMeasurement(zPtSetBucket, "pt3_2", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(0, 1, zLowWeightDistanceSetup)
        },
            inst);

        _ = bld.AddMeasurement(zPtSetBucket, "pt3_3", new ObservationXyz
        {
            Measurement = NVector3.MakeNew(1, 1, zLowWeightDistanceSetup)
        },
            inst);
        #endregion

        #region Second comparison toy with full weight

        var comparisonToyForZPtSetHighWeight = (ComparisonToy)bld.AddComparisonToy("Pts to plane 4 ").GetToy();

        comparisonToyForZPtSetHighWeight.GetReferenceBucket().AddChild(new Cubby(zPlaneToyAll));

        var zHighWeightDistanceSetup = 0.1;
        // Each pass adds the same three points, so 10 passes give 30 measurements at z = +0.1, ten
        // times as many as the first set; the same three names are passed on every pass.
        var sampleMeasCount = 10;


        var zPtSetBucketHighWeight = comparisonToyForZPtSetHighWeight.GetInputBucket();

        for (var i = 0; i < sampleMeasCount; i++)
        {
            _ = bld.AddMeasurement(zPtSetBucketHighWeight, "pt4_1", new ObservationXyz
            {
                Measurement = NVector3.MakeNew(1, 0, zHighWeightDistanceSetup)
            },
                inst);

            _ = bld.AddMeasurement(zPtSetBucketHighWeight, "pt4_2", new ObservationXyz
            {
                Measurement = NVector3.MakeNew(0, 1, zHighWeightDistanceSetup)
            },
                inst);

            _ = bld.AddMeasurement(zPtSetBucketHighWeight, "pt4_3", new ObservationXyz
            {
                Measurement = NVector3.MakeNew(1, 1, zHighWeightDistanceSetup)
            },
                inst);
        }
        #endregion

        #endregion

        comparisonContainer.AddChild(new Cubby(comparisonToyForXPtSet));
        comparisonContainer.AddChild(new Cubby(comparisonToyForYPtSet));
        comparisonContainer.AddChild(new Cubby(comparisonToyForZPtSetLowWeight));
        // All four comparisons are referenced from the alignment, so the first two planes and both
        // z sets take part together.
        comparisonContainer.AddChild(new Cubby(comparisonToyForZPtSetHighWeight));

        bld.ComputeEngine.MarkDirty(alignToy);
    }

    /// <summary>
    /// Adds example of each type of Geometry to the specified {@code Thing} wrapped in a {@link Cubby} with the {@link PrescribedChild} parent type.
    /// </summary>
    /// <param name="enforceUniqueSiblingNames">
    /// true to allow different children of this Thing to have different names and potentially clash. This can impact readability especially when finding named siblings.
    /// </param>
    public static void AddAllGeometries(Thing parent, bool enforceUniqueSiblingNames = true)
    {
        var geoms = new Node(true)
        {
            Name = "Geometries"
        };
        parent.AddChild(new Cubby(geoms), enforceUniqueSiblingNames);

        var circle = new CircleToy
        {
            Name = "Circle 1"
        };
        // Random data makes values differ between runs; only the types and names are fixed.
        circle.CircleGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(circle), enforceUniqueSiblingNames);

        var line = new LineToy
        {
            Name = "Line 45"
        };
        line.LineGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(line), enforceUniqueSiblingNames);

        var plane = new PlaneToy
        {
            Name = "Plane - projection"
        };
        plane.BoundedPlaneGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(plane), enforceUniqueSiblingNames);

        var cylinder = new CylinderToy
        {
            Name = "Cylinder Segment"
        };
        cylinder.CylinderGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(cylinder), enforceUniqueSiblingNames);

        var sphere = new SphereToy
        {
            Name = "Sphere - tooling ball3"
        };
        sphere.SphereGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(sphere), enforceUniqueSiblingNames);

        var paraboloid = new ParaboloidToy
        {
            Name = "Paraboloid - sat dish"
        };
        paraboloid.ParaboloidGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(paraboloid), enforceUniqueSiblingNames);

        var cone = new ConeToy
        {
            Name = "Cone - ice cream"
        };
        cone.ConeGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(cone), enforceUniqueSiblingNames);

        var slot = new SlotToy
        {
            Name = "Slot Machine"
        };
        slot.SlotGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(slot), enforceUniqueSiblingNames);

        var ellipse = new EllipseToy
        {
            Name = "Ellipse - rarely used"
        };
        ellipse.EllipseGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(ellipse), enforceUniqueSiblingNames);

        var torus = new TorusToy
        {
            Name = "Torus"
        };
        torus.TorusGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(torus), enforceUniqueSiblingNames);

        var arc = new ArcToy
        {
            Name = "Arc"
        };
        arc.ArcGeom.SetWithRandomData();
        geoms.AddChild(new Cubby(arc), enforceUniqueSiblingNames);
    }

    /// <summary>
    /// Adds example of each type of Constructions to the specified {@code Thing} wrapped in a {@link Cubby} with the {@link PrescribedChild} parent type.
    /// </summary>
    /// <param name="bldg"> The bldg. </param>
    public static void AddAllConstructions(Thing parent, MetrologyBuilding bldg)
    {
        //Note that the enum could also be used but if the enum was altered additional switch cases would need to be added, which is good to remind
        // new constructs need to be addressed, but also could be missed if not added to the enum. Potential quick sanity check that could help users if
        // a new construct is added.
        var behaviors = new List<ConstructionBehavior>
        {
            new AutoFeatureBehavior(),
            new CircleBehavior(),
            new ConeBehavior(),
            new CylinderBehavior(),
            new EllipseBehavior(),
            new FrameWizardBehavior(),
            new LineBehavior(),
            new ParaboloidBehavior(),
            new PlaneBehavior(),
            new PointBehavior(),
            new PointProjectorBehavior(),
            new SphereBehavior(),
            new SlotBehavior(),
            new TorusBehavior()
        };
        foreach (var item in behaviors)
        {
            // A new behavior type is covered here only when it is added to the list above.
            _ = bldg.AddConstruction(parent, item.GetType().ToString(), item);
        }
    }

    /// <summary>
    /// Adds example of each type of Alignment based on the alignment facade to the specified {@code Thing} wrapped in a {@link Cubby} with the {@link
    /// PrescribedChild} parent type.
    /// </summary>
    public static void AddAllAlignments(Thing parent)
    {
        List<AlignmentBehavior> behaviors =
        [
            new AlignmentBestFit(),
            new AlignmentCloudToCADOrMesh(),
            new AlignmentFeaturePoints(),
            new AlignmentFrameToFrame(),
            new AlignmentQuickAlign(),
            new AlignmentRelationship()
        ];
        foreach (var item in behaviors)
        {
            Alignment curr = new(item)
            {
                Name = item.GetType().ToString()
            };
            // Builds the prescribed child containers at once, since this alignment does not go
            // through the building's AddAlignment helper.
            curr.MakeRequiredChildren();

            // The return value is discarded; the call is kept for its side effect of adding the
            // Cubby under parent.
            _ = parent.AddChildAugmentToyNameIfNeeded(new Cubby(curr));
        }
    }

    /// <summary>
    /// Gets all toy types in the metrology building. This helps determine if toys in the current assembly can be changed without breaking functionality.
    /// </summary>
    /// <returns>A list of Toy Types. </returns>
    public static List<Type> GetAllToyTypes()
    {
        // GetCustomAttributes(false) skips inherited attributes, so a subclass of an obsolete type
        // is still included unless it is marked itself.
        var listToy = Assembly.GetAssembly(typeof(Construction))?.ExportedTypes.Where(t =>
                   t.IsAbstract is not true && typeof(Toy).IsAssignableFrom(t)
                   && t.GetCustomAttributes(false).Any(a => a is ObsoleteAttribute) is not true)
               .OrderBy(t => t.Name)
               .Distinct().ToList()
           ?? [];
        return listToy;
    }

    /// <summary>
    /// Adds one of each type for toys from the toy library to the specified {@code Thing} wrapped in a {@link Cubby} with the {@link PrescribedChild} parent type.
    /// </summary>
    /// <returns>The Cubby from the added node</returns>
    public static Cubby AddAllToyTypes(MetrologyBuilding bld)
    {
        var allToys = bld.AddNode(AllToyTypesNodeName);
        var allToyToy = allToys.GetToy();
        // GetConstructors returns only public constructors, so types with just non-public or
        // parameterized constructors are skipped before any instance is made.
        foreach (var oneToyType in GetAllToyTypes()
                    .Where(t => t.GetConstructors().Any(c => c.GetParameters().Length == 0)))
        {
            Toy? newToy = null;
            try
            {
                // Only MissingMethodException is caught; any other exception thrown while creating
                // an instance propagates out of this method.
                newToy = Activator.CreateInstance(oneToyType) as Toy;
            }
            catch (MissingMethodException)
            {
                newToy = null; //Can't make any toys without empty construtcor
            }

            // Covers both a caught exception and an instance that is not a Toy; either way the
            // type is logged and skipped.
            if (newToy is null)
            {
                logger.Debug($"--Could not make toy of type: {oneToyType}");
                continue;
            }

            newToy.Name = oneToyType.Name;
            var folderNode = new Node(true)
            {
                //Adding node to make this a gui tree instead of a flat list
                Name = newToy.Name + " Folder"
            };
            // The folder is added before the toy is prepared, so every type that was created gets
            // a folder.
            allToyToy.AddChild(new Cubby(folderNode));

            //Toys like cross section analysis require detailed data structure to be valid
            if (newToy is CrossSectionCutToy xsCut)
            {
                // A cross-section cut toy is given a fresh CrossSectionAnalysis with its required
                // children, so it has the structure its computations need.
                var csa = new CrossSectionAnalysis();
                csa.MakeRequiredChildren();
                xsCut.MyComputable = csa;
            }

            // Only building toys get their prescribed children made; other toys are added as
            // constructed.
            if (newToy is MetrologyBuildingToy metBldgToy)
                metBldgToy.MakeRequiredChildren();
            folderNode.AddChild(new Cubby(newToy));
        }

        return allToys;
    }

    /// <summary>
    /// A static field initializer, so it is set when the class is initialized, before any method
    /// here can log, even though it is declared last.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MetrologyBuildingTestDataBuilder");
}
