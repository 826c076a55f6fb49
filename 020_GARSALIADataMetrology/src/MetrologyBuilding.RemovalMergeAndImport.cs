using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.Catching;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Import;
using GARSALIA.Data.Metrology.Import.ImportServices;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;
using Strings=GARSALIA.Data.Metrology.Strings;
using LineToy = GARSALIA.Data.Metrology.LineToy;
using SlotToy = GARSALIA.Data.Metrology.SlotToy;

namespace GARSALIA.Data.Metrology
{
  public partial class MetrologyBuilding : Building
  {
    #region constants

    public static readonly byte[] FileHeader =  { 0xB0, 0x0B, 0xF0, 0x0D, 0xFE, 0xED, 0xBE, 0xEF, 0xFA, 0x33, 0x47, 0x18, 0xE8, 0xF1, 0x26, 0x84 };

    #endregion

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MetrologyBuilding");

    /// <summary>
    /// This has all the logic necessary for the cleanup after the user agreed to delete something
    /// </summary>
    public bool PerformDeletionOfOutputsAndTriggeredDeletions(IEnumerable<Thing> itemsToDelete)
    {
      DeletionTracker dt = PrepareToDelete(new DeletionTrackerSettings { blockDeletionOfIComputableOutputsInInputList = false }, itemsToDelete);
      dt.thingsToOnThingChanged.Clear();
      return PerformDeletion(dt);
    }

    /// <summary>
    /// Logic for removing items from the editor: either it removes the cubby if it's part of an output
    /// list, or the toy if it's in the main list.
    /// </summary>
    public override void RemoveCubby(Cubby cubbyToRemove)
    {
      // Only the instrument's first (root) holder removes the whole instrument; any other cubby
      // holding it is removed as an ordinary cubby.
      if (cubbyToRemove.Data is Instrument inst && cubbyToRemove == inst.GetFirstHolderOfMe())
      {
        RemoveToy(inst);
        return;
      }
      base.RemoveCubby(cubbyToRemove);
    }

    public override void RemoveToys(List<Toy> toysToRemove)
    {
      foreach (Toy toy in toysToRemove)
      {
        if (toy is Instrument inst)
        {
          // Measurements must be detached before the base removal, while the instrument's holders
          // are still reachable.
          RemoveInstrumentsMeasurements(inst);
        }
      }
      base.RemoveToys(toysToRemove);
    }

    private void RemoveInstrumentsMeasurements(Instrument inst)
    {
      logger.Debug($"RemoveInstrumentsMeasurements for {inst}");
      var holders = inst.GetWhoHoldsMe();
      // index starts at one so we exclude the root cubby
      for (int i = 1; i < holders.Count; i++)
      {
        Thing thing = holders[i].GetParent();
        // if this instrument was assigned to a target outside of construction, then remove it from the target
        // and remove it from the construction's input list
        if (thing is Observation obs)
        {
          RemoveObservationFromTarget(obs);
        }
        // if the instrument observation has been used to construct a measured cloud, 
        // the root cubby of a measured cloud is the drill path to the input bucket
        else if (thing is InputBucket inputBucket)
        {
          Cubby construction = inputBucket.GetFirstHolderOfMe();
          // Only an input bucket held under the Measurements child belongs to a measured cloud;
          // other buckets are left alone.
          if (construction.ChildTag == PrescribedChild.Measurements)
          {
            if (construction.Parent is Cloud measuredCloud)
            {
              RemoveInstrumentFromMeasuredCloud(measuredCloud);
            }
          }
        }
      }
    }

    /// <summary>
    /// This logic is used because the instrument has an observation child if it has been used to measure a target,
    /// that target has a child holding the observation and the inputbucket parenting the thing is that of a construction
    /// either a cloud in the outputs section of constructions or a point in the outputs of constructions
    /// </summary>
    private void RemoveObservationFromTarget(Observation obs)
    {
      logger.Debug($"RemoveObservationFromTarget for {obs}");
      // The returned instrument is not used.
      var unused=obs.GetInstrument();
      // observation is always held by an input bucket
      // either one of a construction or of a measured target
      if (obs.GetParent() is InputBucket bkt)
      {
        // measured target means we have to remove measurements and maybe downgrade the target
        // otherwise the toy is a construction and dirtying the target dirties the construction
        if (bkt.GetParent() is TargetToy target)
        {
          var obs2=target.GetObservations();
          // there is more than one observation, so just remove this observation
          if (obs2.Count>1)
          {
            obs.RemoveInstrument();
            bkt.RemoveChild(obs.GetFirstHolderOfMe(), true);
            ComputeEngine.MarkDirty(bkt);
          }
          else if (obs2.Count == 1)
          {
            // there is only one observation, so downgrade the target and remove the observation
            PointToy pt = target.DowngradeTargetToyToNewPointToy();
            // replace the target in the targetlist with the downgraded point
            ReplaceToyKeepingExistingHolders(target, pt, ToySwapChildrenAction.UseReplacementSkipOriginalHolders);
            // remove the observation
            obs.RemoveInstrument();
          }
        }
      }
    }

    private void RemoveInstrumentFromMeasuredCloud(Cloud measCloud)
    {
      logger.Debug($"RemoveInstrumentFromMeasuredCloud for {measCloud}");
      // Measured clouds have an extra input bucket for the original contributor list of clouds
      var origCloud=measCloud.DowngradeFromMeasuredCloud();
      // change the list of clouds from the measured cloud to the original cloud
      ReplaceToyKeepingExistingHolders(measCloud, origCloud, ToySwapChildrenAction.UseReplacementSkipOriginalHolders);
      // remove the extra contributor list input bucket (held only by the new derived cloud)
      origCloud.RemoveChild(origCloud.GetContributorsCubby(), true);
    }

    public override void PrepareBuildingToBeMerged()
    {
      // so we don't have any file handles open
      // if the other building has this file open too. (i.e. load the same plan into two windows and merge.)
      Converter.Dispose();
      // Requires at least one SPC control node; First throws on a building without one.
      ChangeContext(Root.GetDescendentToysOfType<SPCControlNode>().First());
      // remove extra SPC sample nodes
      foreach (var c in Root.Data.Children)
      {
        if (c.GetToy() is SPCSampleNode)
        {
          RemoveCubby(c);
        }
      }
      base.PrepareBuildingToBeMerged();
    }

    /// <exception cref="System.InvalidOperationException"></exception>
    public override void MergeAnotherBuilding(Thing parentIn, Building incomingBuilding)
    {
      if (incomingBuilding is not MetrologyBuilding metrologyBuilding)
        throw new InvalidOperationException("Non Metrology Building cannot be merged with a Metrology Building");
      // only have one frame toy, so no alignment change from merging frames
      WorldFrameToy firstWorldFrame = metrologyBuilding.Root.GetDescendentToysOfType<WorldFrameToy>().First();
      FrameToy newFrameToy = new FrameToy(firstWorldFrame)
      {
        Name = firstWorldFrame.Name + "*"
      };

      metrologyBuilding.ReplaceToyKeepingExistingHolders(firstWorldFrame, newFrameToy, ToySwapChildrenAction.UseReplacementSkipOriginalHolders);
      Toy parent = parentIn.GetToy();
      foreach (var child in metrologyBuilding.DataNode.GetToy().Children)
      {
        // Each child is detached from the incoming building before being attached here, so no toy
        // is held by both buildings.
        child.Parent.RemoveChild(child, true);
        parent.AddChild(child, true, true);
      }
      foreach (var child in metrologyBuilding.ActivePlayList.Children)
      {
        child.Parent.RemoveChild(child, true);
        ActivePlayList.AddChild(child, true, true);
      }
      // Marking the new frame dirty makes everything that now depends on it recompute in this
      // building.
      ComputeEngine.MarkDirty(newFrameToy);         // markdirty on frame toy that's now in the other file
    }

    #region makers of physical toys

    /// <summary>
    /// Removes in place from the caller's list and returns true when at least one entry was
    /// removed.
    /// </summary>
    public static bool RemoveConstructionIfItsResultIsAlsoPresent(List<Cubby> cubbies)
    {
      bool ret = false;
      for (int i = 0; i<cubbies.Count; i++)
      {
        IComputable computable = (cubbies[i]?.GetToy() as ICanBeComputableOutput)?.MyComputable;
        // Only a construction whose own output toy is also in the list is dropped, so a result and
        // the construction that makes it are never both kept. Null cubbies are skipped by the
        // null-conditional chain.
        if (computable is Construction && cubbies.Any(cub => cub?.GetToy() == computable))
        {
          // Step the index back after removing so the element that shifts into slot i is still
          // examined; without the decrement every entry following a removal would be skipped.
          cubbies.RemoveAt(i--);
          ret=true;
        }
      }
      return ret;
    }

    /// <summary>
    /// Returns null for geometry types not listed. BoundedPlane is tested before Plane because, if
    /// it derives from Plane, the Plane case would otherwise catch it first and wrap it a second
    /// time.
    /// </summary>
    public static PhysicalToy MakePhysicalToyFromGeometryBase(GeometryBase geom)
    {
      PhysicalToy ret = null;
      switch (geom)
      {
      case Torus torus:
        ret = new TorusToy { TorusGeom = torus };
        break;
      case Circle circle:
        ret = new CircleToy { CircleGeom = circle };
        break;
      case Cone cone:
        ret = new ConeToy { ConeGeom = cone };
        break;
      case Cylinder cylinder:
        ret = new CylinderToy { CylinderGeom = cylinder };
        break;
      case Ellipse ellipse:
        ret = new EllipseToy { EllipseGeom = ellipse };
        break;
      case Line line:
        ret = new LineToy { LineGeom = line };
        break;
      case Paraboloid paraboloid:
        ret = new ParaboloidToy { ParaboloidGeom = paraboloid };
        break;
      case Slot slot:
        ret = new SlotToy { SlotGeom = slot };
        break;
      case Sphere sphere:
        ret = new SphereToy { SphereGeom = sphere };
        break;
      case BoundedPlane boundedPlane:
        ret = new PlaneToy { BoundedPlaneGeom = boundedPlane };
        break;
      case Plane plane:
        // An unbounded plane is wrapped in a BoundedPlane, since PlaneToy only holds bounded
        // geometry.
        ret = new PlaneToy { BoundedPlaneGeom = new BoundedPlane(plane) };
        break;
      case CADFeature cadFeature:
        ret = new CADFeatureToy(cadFeature);
        break;
      case PointGeometry _:
        // Point geometry carries no data into the new toy; only an empty PointToy is made.
        ret = new PointToy();
        break;
      }
      if (ret != null)
      {
        // allow the toy's behavior to track the name
        ret.Name = Strings.Geometry_Feature;
      }
      return ret;
    }

    #endregion

    /// <summary>
    /// since we need a behavior, let's make a default
    /// </summary>
    public static ConstructionBehavior MakeDefaultConstructionBehaviorFromPhysicalToy(PhysicalToy toy)
    {
      ConstructionBehavior ret = null;
      switch (toy)
      {
      case CircleToy _:
        ret = new CircleBehavior();
        break;
      case ConeToy _:
        ret = new ConeBehavior();
        break;
      case CylinderToy _:
        ret = new CylinderBehavior();
        break;
      case EllipseToy _:
        ret = new EllipseBehavior();
        break;
      case LineToy _:
        ret = new LineBehavior();
        break;
      case ParaboloidToy _:
        ret = new ParaboloidBehavior();
        break;
      case SlotToy slotToy:
        // The slot type is copied from the geometry so the behavior fits the same kind of slot.
        ret = new SlotBehavior { SlotBehaviorSettings = { SlotType = slotToy.SlotGeom.SlotType }};
        break;
      case SphereToy _:
        ret = new SphereBehavior();
        break;
      case PlaneToy _:
        ret = new PlaneBehavior();
        break;
      case PointToy _:
        ret = new PointBehavior();
        break;
      case PointToyBase _:
        ret = new EdgePointBehavior();
        break;
      case TorusToy _:
        ret = new TorusBehavior();
        break;
      case CADFeatureToy _:
        ret = new CADFeatureBehavior();
        break;
      case CADCurveToy _:
        ret = new CADCurveBehavior();
        break;
      case UnknownToy _:
        ret = new UnknownBehavior();
        break;
      }
      return ret;
    }

    /// <summary>
    /// Finds the feature whose nominal lies nearest the instrument's last position, within
    /// proximityTolerance. Non-plane features win over planes; the current non-plane target is kept
    /// while the probe stays within tolerance of it.
    /// </summary>
    public (IMeasurementTarget target, double distance) FindClosestMeasurementTarget(Instrument inst, IMeasurementTarget currentTarget, 
      double proximityTolerance)
    {
      TargetToy tToy = inst.LastPositionUpdate;

      // If the current target is a plane, then the plane nominal should stay within the proximityTolerance of the target.
      // If the plane nominal is a knockout (Unknown Behavior), then make sure the plane (and any features on the plane
      // of the same type) stay within the proximityTolerance.
      //
      // If the current target is not a feature we are finding the closest feature to the instrument location to handle the
      // scenario of mistakes being made and we check whether we are following the instrument (testing the proximity to the nominal).
      if (currentTarget is GeometryConstruction currentConstruction)
      {
        PhysicalToy targetNomFeature = currentConstruction.GetNominalOrComputedNominal();
        if (targetNomFeature != null)
        {
          // Planes are excluded from the stay-put check, so a plane target is always re-evaluated
          // against all features instead of being kept just because the probe is near it.
          if (targetNomFeature is not PlaneToy)
          {
            double? proximity = currentConstruction.GetProximityToNominalFeature(tToy);
            if (proximity < proximityTolerance)
            {
              // Returning null with distance 0 tells the caller to keep the current target; the
              // same pair is returned when nothing is within tolerance.
              return (null, 0);
            }
          }
        }
      }

      HashSet<GeometryConstruction> fts = DataNode.GetDescendentToysOfType<GeometryConstruction>();
      // Starting values of 1e6 mean any candidate farther than that is ignored even if it passes
      // the tolerance test.
      double dist = 1e6;
      IMeasurementTarget closestFeature = null;

      double distPlane = 1e6;
      IMeasurementTarget closestPlaneFeature = null;

      foreach (GeometryConstruction ft in fts)
      {
        double? proximity = ft.GetProximityToNominalFeature(tToy);
        if (proximity == null || proximity > proximityTolerance) { continue; }
        
        PhysicalToy nominalFeature = ft.GetNominalOrComputedNominal();
        //These planes have Unknwon Behavior and may be evaluated against a reference structure.
        if (nominalFeature is PlaneToy)
        {
          // A proximity of double.MaxValue is treated as "no usable distance" and never becomes a
          // candidate, even when the tolerance itself is MaxValue.
          if (proximity is < double.MaxValue && proximity < distPlane)
          {
            distPlane = (double)proximity;
            closestPlaneFeature = ft;
          }
        }
        else if (proximity is < double.MaxValue && proximity < dist)
        {
          dist = (double)proximity;
          closestFeature = ft;
        }
      }

      if (closestFeature != null && dist < proximityTolerance)
      {
        return (closestFeature, dist);
      }

      //In no cirumstances mix direct measurement of planes and other features at the same time. The difference is in the behaviors.
      if (closestPlaneFeature != null && distPlane < proximityTolerance)
      {
        return (closestPlaneFeature, distPlane);
      }

      return (null, 0);
    }

    /// <summary>
    /// Returns null when there are zero clouds or more than one.
    /// </summary>
    public Cloud GetSoleCloud()
    {
      var clouds = DataNode.GetChildToysOfTypeAndDrillContainers<Cloud>();
      if (clouds.Count == 1)
      {
        return clouds.First();
      }

      return null;
    }

    public List<Cubby> ImportFile(string fileName, FileParseDetails parseDetails,
      ImportTargetOptions targetOptions, NTransform importFrame, Cubby parent = null,
      CancellationToken cancelToken = default(CancellationToken), IUpdateProgress updateProgress = null)
    {
      FileImporter imp = new FileImporter();
      var results = imp.ReadData(fileName, parseDetails, cancelToken, updateProgress);
      List<Cubby> retVal = new List<Cubby>();
      // A missing or cancelled read returns null rather than an empty list.
      if (results == null || results.Cancelled)
        return null;
      // Instruments are added only when importing at the top data node or with no parent given.
      bool addInstrument = parent == null || parent.GetToy() == DataNode;
      if (results.Results.Any())                // skip instrument or frame toy if there are no data
      {
        // An instrument with an identity transform is created only when measurements are wanted,
        // none was supplied and there is data. It is written back into targetOptions, so the
        // caller's options object is changed.
        if (targetOptions.ImportAsMeasurements && targetOptions.MeasurementInstrument == null)
        {
          Instrument inst = new Instrument();
          retVal.Add(AddInstrument(DataNode, Strings.Import_Instrument, inst));
          inst.InstTrans.SetIdentity();
          targetOptions.MeasurementInstrument = inst;
        }

        switch (parseDetails.ImportType)
        {
        case ImportType.Points:
        case ImportType.PointFeatures:
          {
            PointImportService<PointImportBase> impSvc = new PointImportService<PointImportBase>(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.CloudPoints:
          {
            var sw = Stopwatch.StartNew();
            CloudImportService impSvc = new CloudImportService(cancelToken, updateProgress);
            // Cloud import never adds an instrument, whatever the parent.
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, false));
            logger.Info($"ImportData for cloud points took {sw.Elapsed} for {retVal.Count} points.");
            break;
          }
        case ImportType.Circles:
          {
            CircleToyImportService impSvc = new CircleToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Ellipses:
          {
            EllipseToyImportService impSvc = new EllipseToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Planes:
          {
            PlaneToyImportService impSvc = new PlaneToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Cones:
          {
            ConeToyImportService impSvc = new ConeToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Lines:
          {
            LineToyImportService impSvc = new LineToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Slots:
          {
            SlotToyImportService impSvc = new SlotToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Cylinders:
          {
            CylinderToyImportService impSvc = new CylinderToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Spheres:
          {
            SphereToyImportService impSvc = new SphereToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Paraboloids:
          {
            ParaboloidToyImportService impSvc = new ParaboloidToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Torii:
          {
            TorusToyImportService impSvc = new TorusToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        case ImportType.Frames:
          {
            FrameToyImportService impSvc = new FrameToyImportService(cancelToken, updateProgress);
            retVal.AddRange(impSvc.ImportData(this, importFrame, results, targetOptions, parent, addInstrument));
            break;
          }
        }
      }
      // After a cancellation, everything added so far is removed and null is returned, so a
      // cancelled import leaves no partial results.
      if (cancelToken.IsCancellationRequested)
      {
        foreach (Cubby cubby in retVal)
        {
          RemoveCubby(cubby);
        }
        return null;
      }
      return retVal;
    }

    #region IDisposable Support

    protected override void Dispose(bool disposing)
    {
      // Guards against a second dispose disposing Converter twice.
      if (_disposed)
      {
        return;
      }

      _disposed = true;

      if (disposing)
      {
        Converter.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    internal static bool HasCommonNonZeroTargetOffset(GeometryConstruction feat)
    {
      HashSet<Toy> tgtFamily = feat.GetInputBucket()?.GetChildToysAndDrillContainers();
      // A feature with no inputs, or inputs with no points, never has a common offset.
      if (!tgtFamily.HasElements()) { return false; }
      HashSet<PointToy> ptToys = DataExtractionHelpers.ExtractPointsOrReduciblePoints(DataExtractionHelpers.GetNominalAndActualToys(tgtFamily).Item2);
      if (!ptToys.HasElements()) { return false; }
      List<double> uniqueOffsets = ptToys.Select(p => p.GetTargetOffset()).Distinct().ToList();
      // True only when every point has exactly the same offset and that offset is not zero; mixed
      // offsets return false.
      if (uniqueOffsets.Count != 1 || uniqueOffsets[0] == 0) { return false; }  // they've all got the same non-zero offset
      return true;
    }

    private CloudWithInputs ConvertCloudFeatureToCloudWithInputs(CloudFeature cf, ref dk loadState)
    {
      MeshToy mesh = cf.GetQuickMesh();
      // The quick mesh is discarded because CloudWithInputs takes the place of both the feature
      // and its output cloud.
      if (mesh != null)
        RemoveToy(mesh);
      // A voxel size of 0 is passed when voxelizing is off.
      CloudWithInputs ret = new(cf.Name, cf.Voxelize ? cf.VoxelSize : 0, SettingsBucket.PreserveRawDataOnSave);
      ret.ClippingPlaneOffset = cf.ClippingPlaneOffset;
      ret.Locked = cf.Locked;
      ret.IsFrozen = cf.IsFrozen;
      // if there are no references to this CloudFeature we won't get the CV list in ObjectB,
      // so just manually swap it in and remove the lonely cubby
      ReplaceToyKeepingExistingHolders(cf, ret, ToySwapChildrenAction.KeepOriginalHolders);
      // Registering the swap lets the load state redirect later references from the old object to
      // the new one.
      loadState.s.RegisterSwappedObject(cf, ret);

      Cloud outputCloud = cf.GetOutputCloud();
      ret.ObjectColor = outputCloud.ObjectColor;
      // if there are no references to this we won't get the CV list in ObjectB,
      // so just manually swap it in
      ReplaceToyKeepingExistingHolders(outputCloud, ret, ToySwapChildrenAction.UseReplacement);
      loadState.s.RegisterSwappedObject(outputCloud, ret);

      //remove cubby for the mesh toy
      var meshcubby = cf.GetPrescribedChild(PrescribedChild.QuickMesh);
      RemoveCubby(meshcubby);

      return ret;
    }

    /// <summary>
    /// Convert CloudBundle to CloudWithInputs
    /// </summary>
    private CloudWithInputs ConvertCloudBundleToCloudWithInputs(CloudBundle cb, ref dk loadState)
    {
      CloudWithInputs ret = new(cb.Name, cb.CreateVoxelizedCloud ? cb.VoxelCloudVoxelSize : 0, SettingsBucket.PreserveRawDataOnSave);
      ret.ClippingPlaneOffset = cb.ClippingPlaneOffset;
      ret.Locked = cb.Locked;
      ret.IsFrozen = cb.IsFrozen;

      // swap it in and remove the original cloud bundle
      ReplaceToyKeepingExistingHolders(cb, ret, ToySwapChildrenAction.KeepOriginalHolders);
      loadState.s.RegisterSwappedObject(cb, ret);

      // A bundle without a voxel-reduced cloud is converted with no colour copied and nothing
      // further swapped.
      CloudToy outputCloud = cb.GetVoxelReducedCloud();
      if (outputCloud != null)
      {
        ret.ObjectColor = outputCloud.ObjectColor;

        ReplaceToyKeepingExistingHolders(outputCloud, ret, ToySwapChildrenAction.UseReplacement);
        loadState.s.RegisterSwappedObject(outputCloud, ret);

        //remove cubby for the mesh toy
        var outCloudMeshcubby = cb.GetPrescribedChild(PrescribedChild.QuickMesh);
        RemoveCubby(outCloudMeshcubby);
      }
      return ret;
    }
  }
}
