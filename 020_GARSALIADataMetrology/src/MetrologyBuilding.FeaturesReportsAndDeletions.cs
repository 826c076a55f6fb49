/*
 * Builds new metrology objects into the building's tree and works out which further cubbies must
 * go when others are deleted. Most Add methods follow one pattern: name the new toy, let it make
 * its required children, wrap it in a Cubby, attach that cubby to the parent toy while holding a
 * lock on the parent, then pass the toy to ComputeEngine.MarkDirty and return the cubby. Overloads
 * without a parent attach under DataNode. The CAD import methods for GDT, points and frames first
 * add a grouping node, fill it item by item, and return that node early when the cancellation
 * token fires. GetDeletionsTriggeredByDeletions walks the cubbies being deleted and, by the type
 * of their data and of their parent, collects the cubbies whose deletion follows, using private
 * helpers whose outcome depends on the measurement deletion mode in the tracker's settings.
 */
using GARSALIA.CAD;
using GARSALIA.CADAlignment;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Logging;
using GARSALIA.Meshing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Optimization;
using GARSALIA.Fitting;
using System.Numerics;

namespace GARSALIA.Data.Metrology
{
    public partial class MetrologyBuilding : Building
    {
        #region Add Weight Objects
        /// <summary>
        /// Generic for adding any type of weight that implements WeightValue
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parentIn"></param>
        /// <param name="name"></param>
        /// <param name="weight"></param>
        /// <returns></returns>
        public Cubby AddWeight<T>(Thing parentIn, string name, WeightToyWithValue<T> weight) where T : WeightValue
        {
            // The caller's name is set before the cubby is built, so it is the name passed to
            // AddChildAugmentToyNameIfNeeded; unlike most adders here, weights get no
            // MakeRequiredChildren call.
            weight.Name = name;
            Cubby weightCubby = new (weight);
            // This locks parentIn itself, while the other adders lock parentIn.GetToy();
            // concurrent adders only exclude each other when they lock the same object.
            lock (parentIn)
            {
                parentIn.AddChildAugmentToyNameIfNeeded(weightCubby);
            }
            this.ComputeEngine.MarkDirty(weight);
            return weightCubby;
        }
        #endregion

        #region Add Inspection Objects
        public Cubby AddDriftCheck(string name, Instrument instForCheck, DriftCheck newDriftCheck)
        {
            return AddDriftCheck(this.DataNode, name, instForCheck, newDriftCheck);
        }
        public Cubby AddDriftCheck(Thing parentIn, string name, Instrument instForCheck, DriftCheck newDriftCheck)
        {
            // GetToy resolves the Thing to the toy that receives the new child; that toy is also
            // the lock object below.
            Toy? parentNodeToy = parentIn.GetToy();
            newDriftCheck.Name = name;

            Cubby driftCheckCubby = new(newDriftCheck);
            // Required children are made before the cubby is attached, but the instrument is set
            // only after attaching.
            newDriftCheck.MakeRequiredChildren();
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(driftCheckCubby);
            }
            // AddAutoMeasurePoints does the reverse and sets its instrument before the cubby is
            // even built.
            newDriftCheck.SetInstrument(instForCheck);

            this.ComputeEngine.MarkDirty(newDriftCheck);
            return driftCheckCubby;
        }

        public Cubby AddAutoMeasurePoints(string name, Instrument instForCheck, AutoMeasurePoints newAutoMeas)
        {
            return AddAutoMeasurePoints(this.DataNode, name, instForCheck, newAutoMeas);
        }
        public Cubby AddAutoMeasurePoints(Thing parentIn, string name, Instrument instForCheck, AutoMeasurePoints newAutoMeas)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            newAutoMeas.Name = name;
            newAutoMeas.SetInstrument(instForCheck);

            Cubby autoMeasCubby = new(newAutoMeas);
            newAutoMeas.MakeRequiredChildren();
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(autoMeasCubby);
            }
            
            this.ComputeEngine.MarkDirty(newAutoMeas);
            return autoMeasCubby;
        }
        #endregion

        #region Add Reporting Objects
        public Cubby AddReport(ReportToy repToy)
        {
            return AddReport(this.DataNode, repToy);
        }

        public Cubby AddReport(Thing parentIn, ReportToy repToy)
        {
            // The ReportToy keeps whatever name the caller gave it; no name is assigned here.
            Toy? parentNodeToy = parentIn.GetToy();
            
            // Required children exist before the report is wrapped and attached, so they are in
            // place when it joins the tree.
            repToy.MakeRequiredChildren();
            
            Cubby reportCubby = new(repToy);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(reportCubby);
            }
            this.ComputeEngine.MarkDirty(repToy);
            return reportCubby;
        }

        /// <summary>
        /// Builds the item itself from name and itemToReport and attaches it directly under
        /// reportSection, which is also the lock object; there is no DataNode overload.
        /// </summary>
        public Cubby AddReportItem(ReportSectionToy reportSection, string name, MetrologyBuildingToy itemToReport)
        {
            ReportItemToy reportItemToy = new()
            {
                Name = name
            };
            // The reported item is set before MakeRequiredChildren runs, so it is already in place
            // when those children are made.
            reportItemToy.SetItemToReport(itemToReport);
            reportItemToy.MakeRequiredChildren();

            Cubby reportItemCubby = new Cubby(reportItemToy);
            lock (reportSection)
            {
                reportSection.AddChildAugmentToyNameIfNeeded(reportItemCubby);
            }

            this.ComputeEngine.MarkDirty(reportItemToy);
            return reportItemCubby;
        }

        #endregion
       
        #region Add Geometry Elements
        /// <summary>
        /// Returns the grouping node, or null when gdtList has no elements, in which case no node
        /// is created at all.
        /// </summary>
        public Cubby AddGDT(Thing? parentIn, string nodeName, List<GDTBase> gdtList, CADToy? cadToy, CancellationToken cancelToken)
        {
            if (gdtList.HasElements() == false)
            {
                return null;
            }
            // A null parentIn puts the new node under DataNode.
            Toy? parentNodeToy = parentIn?.GetToy() ?? this.DataNode;
            Cubby gdtParent = AddNode(parentNodeToy, nodeName);

            // The cast assumes AddNode yields a cubby whose toy is a Node; the GDT toys are added
            // under that node.
            Node gdtNode = (Node)gdtParent.GetToy();
            // Datums are ordered by the label GDTDatum.GetDatumLabelFromName takes from each name
            // and checks by full name; Distinct then drops repeats by GDTBase equality, keeping
            // the first in sorted order. Items that are neither GDTDatum nor GDTCheck are left
            // out.
            IEnumerable<GDTBase> datumsOnly = gdtList.OfType<GDTDatum>().OfType<GDTBase>().OrderBy(x => { return GDTDatum.GetDatumLabelFromName(x.Name); }).Distinct() ;
            IEnumerable<GDTBase> checksOnly = gdtList.OfType<GDTCheck>().OfType<GDTBase>().OrderBy(x => { return x.Name;  }).Distinct();
            
            
            // All datums come before all checks, so every check is added after every datum.
            var ListOfGDTBases = datumsOnly.Concat(checksOnly).ToList();


            // One reuse manager serves the whole loop, so every GDT item added in this call goes
            // through the same instance.
            MetroGDTReuseMgr reuseMgr = new();
            foreach (GDTBase gdt in ListOfGDTBases)
            {
                // On cancellation the partly filled node is returned with the items already added
                // still in it.
                if (cancelToken.IsCancellationRequested == true)
                {
                    return gdtParent;
                }
                // Each item is handed to MetroGDTMarshaller with the node, the shared reuse
                // manager and the optional CAD toy.
                MetroGDTMarshaller.AddGDTToy(gdtNode, gdt, reuseMgr, cadToy);                
            }
            return gdtParent;
        }

        public Cubby AddPointFromCAD(Thing parentIn, CADPoint cadPoint)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            CADPoint pt = cadPoint;
            string ptName = pt.Name;

            // The CAD coordinate becomes a PointToy that is used both to build the default
            // construction behavior and, below, as the construction's nominal.
            PointToy ptToy = new()
            {
                Point = pt.Coord,                
            };

            ConstructionBehavior behav = MakeDefaultConstructionBehaviorFromPhysicalToy(ptToy);

            // The extra arguments -1 and true go to AddConstruction as they stand;
            // AddPointsFromCAD uses the three-argument form.
            Cubby ptCubby = AddConstruction(parentNodeToy, ptName, behav, -1, true);
            if(ptCubby.GetToy() is not GeometryConstruction ptGeom)
            {
                //Didn't add the construction correctly
                return ptCubby;
            }
            // The nominal is set only when the added toy is a GeometryConstruction.
            ptGeom.SetNominal(ptToy);
            return ptCubby;
        }

        public Cubby AddPointsFromCAD(Thing parentIn, string nodeName, List<CADPoint> cadPoints, CancellationToken cancelToken)
        {
            // Returns null for an empty list before any node is made.
            if (cadPoints.HasElements() == false)
            {
                return null;
            }
            Cubby ptParent = AddNode(parentIn.GetToy(), nodeName);
            // ptNode is null when the new cubby's toy is not a Node, and is passed to
            // AddConstruction as it is.
            Node? ptNode = ptParent.GetToy() as Node;

            // namesUsed holds each name handed out in this call, and dupNumber is one counter for
            // the whole call, not one per base name. Example: points named P1, P1, P1, Q, Q become
            // P1, P1-1, P1-2, Q, Q-3.
            HashSet<string> namesUsed = new();
            int dupNumber = 1;
            foreach (CADPoint pt in cadPoints)
            {
                if (cancelToken.IsCancellationRequested == true)
                {
                    return ptParent;
                }

                string ptName = pt.Name;
                if (namesUsed.Contains(ptName))
                {
                    //This name was used before! We need a new unique name to avert disaster!
                    string baseName = ptName;
                    // The loop keeps trying base-number until the candidate is unused, so a
                    // generated name that clashes with a name already taken moves on to the next
                    // number.
                    do
                    {
                        ptName = baseName + "-" + dupNumber.ToString();
                        dupNumber++;
                    } while (namesUsed.Contains(ptName));
                }
                // The final name is recorded even when unchanged, so any later point with the same
                // name gets a suffix.
                namesUsed.Add(ptName);

                PointToy ptToy = new()
                {
                    Point = pt.Coord,                    
                };

                ConstructionBehavior behav = MakeDefaultConstructionBehaviorFromPhysicalToy(ptToy);

                Cubby ptCubby = AddConstruction(ptNode, ptName, behav);
                // When AddConstruction does not yield a GeometryConstruction the point keeps no
                // nominal and the loop goes on to the next point.
                if (ptCubby.GetToy() is GeometryConstruction ptGeom)
                {
                    ptGeom.SetNominal(ptToy);
                }
            }
            return ptParent;
        }

        public Cubby AddFrameFromCAD(Thing parentIn, CADFrame cadFrame)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            // The frame is named after the CAD frame with a space and the Strings.Nominal text
            // appended, and takes cadFrame.Frame as its frame.
            return AddFrame(parentNodeToy, cadFrame.Name + " " + Strings.Nominal, cadFrame.Frame);
        }

        public Cubby AddFramesFromCAD(Thing parentIn, string nodeName, List<CADFrame> cadFrames, CancellationToken cancelToken)
        {
            // Returns null for an empty list before any node is made.
            if (cadFrames.HasElements() == false)
            {
                return null;
            }
            Cubby framesParent = AddNode(parentIn.GetToy(), nodeName);
            Node? frameNode = framesParent.GetToy() as Node;
            // Frames are added in list order with the same naming rule as AddFrameFromCAD; unlike
            // AddPointsFromCAD, repeated names are not given suffixes here.
            foreach (CADFrame frame in cadFrames)
            {
                if (cancelToken.IsCancellationRequested == true)
                {
                    return framesParent;
                }

                AddFrame(frameNode, frame.Name + " " + Strings.Nominal, frame.Frame);
            }

            return framesParent;
        }

        #endregion

        #region Add Fixtures and Equipment

        #region Scale Bars
        public Cubby AddScaleBar(string name, ScaleBarToy newScaleBar)
        {
            return AddScaleBar(this.DataNode, name, newScaleBar);
        }

        public Cubby AddScaleBar(Thing parentIn, string name, ScaleBarToy newScaleBar)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            newScaleBar.Name = name;

            // Required children are made before the scale bar is wrapped, so they exist by the
            // time it is attached.
            newScaleBar.MakeRequiredChildren();

            Cubby sbCubby = new(newScaleBar);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(sbCubby);
            }
            this.ComputeEngine.MarkDirty(newScaleBar);
            return sbCubby;
        }
        #endregion

        #endregion

        #region Add Watch Windows
        public Cubby AddWatchWindowToy(string name, WatchWindowToy newWatchToy)
        {
            return this.AddWatchWindowToy(this.DataNode, name, newWatchToy);
        }

        public Cubby AddWatchWindowToy(Thing parentIn, string name, WatchWindowToy newWatchToy)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            newWatchToy.Name = name;

            // The same order holds for watch windows: children first, then cubby, locked attach
            // and MarkDirty.
            newWatchToy.MakeRequiredChildren();

            Cubby watchCubby = new(newWatchToy);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(watchCubby);
            }
            this.ComputeEngine.MarkDirty(newWatchToy);
            return watchCubby;
        }
        #endregion

        #region Add Criteria Windows
        public Cubby AddCriteriaWindowToy(string name, CriteriaWindowToy newCriteriaWindowToy)
        {
            return this.AddCriteriaWindowToy(this.DataNode, name, newCriteriaWindowToy);
        }
        public Cubby AddCriteriaWindowToy(Thing parentIn, string name, CriteriaWindowToy newCriteriaWindowToy)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            newCriteriaWindowToy.Name = name;

            newCriteriaWindowToy.MakeRequiredChildren();

            Cubby cwCubby = new(newCriteriaWindowToy);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(cwCubby);
            }
            this.ComputeEngine.MarkDirty(newCriteriaWindowToy);
            return cwCubby;
        }
        #endregion

        #region Instruments
        /// <summary>
        /// Passes the value on to the instrument and marks it dirty; the result is always true and
        /// carries no failure information.
        /// </summary>
        public bool AddScaleToInstrument(Instrument inst, double scaleToAdd)
        {
            inst.AddScaleToInstrument(scaleToAdd);
            this.ComputeEngine.MarkDirty(inst);            
            return true;
        }

        /// <summary>
        /// Same as AddScaleToInstrument but replaces the overall scale through
        /// SetOverallInstrumentScale; the result is always true.
        /// </summary>
        public bool SetInstrumentScale(Instrument inst, double scaleToSet)
        {
            inst.SetOverallInstrumentScale(scaleToSet);
            this.ComputeEngine.MarkDirty(inst);
            return true;
        }
        #endregion

        #region Measurement Objects
        public Cubby AddCircularPatternDimension(string name)
        {
            return AddCircularPatternDimension(this.DataNode, name);
        }
        /// <summary>
        /// From here on the adders build their own empty toy from the name alone rather than taking
        /// one from the caller.
        /// </summary>
        public Cubby AddCircularPatternDimension(Thing parentIn, string name)
        {
            Toy? parentNodeToy = parentIn.GetToy();

            CircularPatternDimensionToy newCircularPattern = new()
            {
                Name = name
            };
            newCircularPattern.MakeRequiredChildren();

            Cubby circPattCubby = new(newCircularPattern);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(circPattCubby);
            }
            this.ComputeEngine.MarkDirty(newCircularPattern);

            return circPattCubby;
        }
        #endregion

        #region Features
        public Cubby AddLinearDimensionFeature(string name) 
        {
            return AddLinearDimensionFeature(this.DataNode, name);
        }

        public Cubby AddLinearDimensionFeature(Thing parentIn, string name)
        {
            Toy? parentNodeToy = parentIn.GetToy();

            LinearDimensionFeatureToy newLinDim = new()
            {
                Name = name
            };
            newLinDim.MakeRequiredChildren();

            Cubby linDimCubby = new(newLinDim);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(linDimCubby);
            }
            this.ComputeEngine.MarkDirty(newLinDim);

            return linDimCubby;
        }

        public Cubby AddAngularDimensionFeature(string name)
        {
            return AddAngularDimensionFeature(this.DataNode, name);
        }
        public Cubby AddAngularDimensionFeature(Thing parentIn, string name)
        {
            Toy? parentNodeToy = parentIn.GetToy();

            AngularDimensionFeatureToy newAngDimFeature = new()
            {
                Name = name
            };
            newAngDimFeature.MakeRequiredChildren();

            Cubby newAngDimCubby = new(newAngDimFeature);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(newAngDimCubby);
            }
            this.ComputeEngine.MarkDirty(newAngDimFeature);

            return newAngDimCubby;
        }

        public Cubby AddCaliperToy(string name)
        {
            return AddCaliperToy(this.DataNode, name);
        }

        public Cubby AddCaliperToy(Thing parentIn, string name)
        {
            Toy? parentNodeToy = parentIn.GetToy();

            CaliperFeatureToy newCalToy = new()
            {
                Name = name
            };
            newCalToy.MakeRequiredChildren();

            Cubby calCubby = new(newCalToy);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(calCubby);
            }
            this.ComputeEngine.MarkDirty(newCalToy);

            return calCubby;
        }
        #endregion

        /// <summary>
        /// Has no DataNode overload and, unlike the other adders, does not pass the new trigger to
        /// ComputeEngine.MarkDirty.
        /// </summary>
        public Cubby AddMeasurementTriggerToy(Thing parentIn, string name)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            MeasurementTriggerToy newTrigToy = new()
            {
                Name = name
            };
            newTrigToy.MakeRequiredChildren();

            Cubby trigCubby = new(newTrigToy);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(trigCubby);
            }
            return trigCubby;
        }

        public Cubby AddComparisonToy(string name)
        {
            return AddComparisonToy(this.DataNode, name );
        }

        public Cubby AddComparisonToy(Thing parentIn, string name)
        {
            Toy? parentNodeToy = parentIn.GetToy();
            ComparisonToy newComp = new()
            {
                Name = name
            };
            newComp.MakeRequiredChildren();

            Cubby compCubby = new(newComp);
            lock (parentNodeToy)
            {
                parentNodeToy.AddChildAugmentToyNameIfNeeded(compCubby);
            }
            // UpdateOutputNames runs after the comparison is attached and before it is marked
            // dirty.
            newComp.UpdateOutputNames();
            this.ComputeEngine.MarkDirty(newComp);

            return compCubby;
        }

        /// <summary>
        /// Keeps each GeometryConstruction under DataNode whose single input plane from
        /// GetSingleInputPlaneToy is in the given set; constructions with no such plane are
        /// dropped.
        /// </summary>
        public List<GeometryConstruction> GetFeaturesThatUseAnyOfTheseProjectionPlanes(HashSet<PlaneToy> setOfProjectionPlanes)
        {
            var allGeomList = this.DataNode.GetDescendentToysOfType<GeometryConstruction>().ToList();
            // Indices are visited from the end, so a removal at i only disturbs positions already
            // checked.
            for (int i = allGeomList.Count - 1; i >= 0; i--)
            {
                GeometryConstruction geomToy = allGeomList[i];
                PlaneToy? planeToy = geomToy.GetSingleInputPlaneToy();
                if(planeToy == null | setOfProjectionPlanes.Contains(planeToy) == false)
                {
                    allGeomList.FastRemove(i);
                }
            }
            return allGeomList;
        }

        public override List<Cubby> GetDeletionsTriggeredByDeletions(DeletionTracker tracker, List<Cubby> deletedCubbies)
        {
            //Note -- do not call this if you think everything in the model will be deleted!!! That could cause an infinite recursion loop if bad things happen

            var additionalCubbies = base.GetDeletionsTriggeredByDeletions(tracker, deletedCubbies);
            // Each deleted cubby's children always go too. Further cubbies are then added by the
            // type of the deleted data, and after that by the type of its parent; both kinds of
            // check run for every cubby.
            foreach (Cubby c in deletedCubbies)
            {
                Thing parent = c.GetParent();
                Toy data = c.Data;
                additionalCubbies.AddRange(c.Children);

                //Instruments up for deletion with specific interior handling rules
                if (data is Instrument)
                {
                    // An instrument held as an observation's instrument: the cubbies holding the
                    // observation go, and any holder sitting in an InputBucket of a TargetToy also
                    // takes the bucket's remaining holders and the target's handling by deletion
                    // mode.
                    if (c.ChildTag == PrescribedChild.InstrumentObservation)
                    {
                        if (parent is Observation obs)
                        {
                            //Don't want to delete observation, just it's state and input container
                            var holders = obs.GetCubbiesWhoHoldMe();
                            additionalCubbies.AddRange(holders);
                            foreach (Cubby def in holders)
                            {
                                if (def.GetParent() is InputBucket ins)
                                {
                                    if (ins.GetParent() is TargetToy targetFeature)
                                    {
                                        // A TargetToy whose GetObservations returns null is
                                        // skipped, so only targets with an observation list reach
                                        // HandleTargetExtinction.
                                        if (targetFeature.GetObservations() != null)
                                        {
                                            additionalCubbies.AddRange(tracker.GetRemainingHoldersOfToy(ins));
                                            // In RemoveTarget mode this adds the target's
                                            // remaining holders; otherwise it returns nothing and
                                            // records a swap to a PointToy on the tracker.
                                            var cubbiesFromImminentTrackingModeDowngrade = HandleTargetExtinction(targetFeature, tracker);
                                            additionalCubbies.AddRange(cubbiesFromImminentTrackingModeDowngrade);
                                        }
                                    }
                                }
                            }
                        }
                        else if (parent is Alignment || parent is DriftCheck || parent is AutoMeasurePoints)
                        {
                            //The instrument is getting yanked out from underneath this alignment, bye bye
                            additionalCubbies.AddRange(parent.GetWhoHoldsMe().OfType<Cubby>());
                        }
                    }
                    else
                    {
                        //The instrument is getting yanked out from underneath the state of a handling object. These are things that hold data produced by measurement
                        if (parent is InputBucket ib && ib.GetFirstHolderOfMe()?.ChildTag == (PrescribedChild.AlignmentState))
                        {
                            // Only instruments in an InputBucket whose first holder has the
                            // AlignmentState tag get here; the bucket's parent type picks the
                            // handler, and any other parent type adds nothing.
                            var inputParent = ib.GetParent();

                            //ScanPass Use Case
                            if (inputParent is ScanPassToy scanPass)
                            {
                                // A scan pass always takes all its remaining holders, whatever the
                                // deletion mode.
                                var cubbiesFromScanPass = HandleScanPassExtinction(scanPass, tracker);
                                additionalCubbies.AddRange(cubbiesFromScanPass);
                            }
                            else if (inputParent is Cloud cloud)
                            {
                                // Clouds, meshes and frames share one handler whose outcome
                                // depends on the measurement deletion mode.
                                additionalCubbies.AddRange(HandleMeasuredPhysicalToyExtinction(cloud, tracker));
                            }
                            else if (inputParent is MeshToy meshToy)
                            {
                                additionalCubbies.AddRange(HandleMeasuredPhysicalToyExtinction(meshToy, tracker));
                            }
                            else if (inputParent is FrameToy frameToy)
                            {
                                additionalCubbies.AddRange(HandleMeasuredPhysicalToyExtinction(frameToy, tracker));
                            }
                        }
                        else if (c.AmIFirstHolderOfToy() == true)
                        {
                            // An instrument deleted through its first holder, outside the cases
                            // above, only gets a log entry; no extra cubbies are added for it.
                            logger.Info("GetDeletionsTriggeredByDeletions -- instrument getting deleted for real!!");
                        }
                    }
                } 
                //Handling all other normal toy types
                else if (data is PlaneToy plane)
                {
                    // A plane whose first consuming computable is a CrossSectionAnalysis takes the
                    // analysis's cut for that plane with it through the cut's holders; when no cut
                    // is found nothing is added.
                    if (c.GetFirstComputableForWhichIAmAnInput() is CrossSectionAnalysis crossSectAnalysis)
                    {
                        CrossSectionCutToy? cutToyForXSect = crossSectAnalysis.FindCutToyForSectionPlane(plane);
                        if (cutToyForXSect != null)
                        {
                            additionalCubbies.AddRange(cutToyForXSect.WhoHoldsMe);
                        }
                    }
                }
                else if (data is CADToy cad)
                {                    
                    // Only holders with the Data tag whose parent is a CADCurveToy are examined;
                    // other holders of the CAD toy add nothing here.
                    foreach (var cadHolder in cad.WhoHoldsMe)
                    {
                        if (cadHolder.ChildTag == PrescribedChild.Data)
                        {
                            if (cadHolder.GetParent() is CADCurveToy cadCurve)
                            {
                                // The construction may be null, in which case only the curve's own
                                // holders go.
                                Construction? cadCurveConstruction = cadCurve.GetConstructionForWhichIAmTheNominalOrActual();
                                if(cadCurveConstruction != null && cadCurveConstruction.Behavior is CADCurveBehavior)
                                {
                                    //This has it's own construction, which is specifically for projections onto curves
                                    additionalCubbies.AddRange(cadCurveConstruction.WhoHoldsMe);
                                }
                                else
                                {
                                    //Not a projection CAD construction -- so just clean up the CADCurveToy
                                    additionalCubbies.AddRange(cadCurve.WhoHoldsMe);
                                }
                            }
                        }
                    }
                }

                //Inputs being deleted -- may be I need to cleanup a few holder types
                if (parent is InputBucket inputToy)
                {
                    // Applies to any deleted cubby sitting in an InputBucket of an Alignment with
                    // AlignmentCloudToCADOrMesh behavior, whatever the cubby's data type.
                    var alignCubby = (inputToy.GetParent()?.GetToy() as Alignment);
                    if(alignCubby != null && (alignCubby.Behavior is AlignmentCloudToCADOrMesh))
                    {
                        //Determine if I need to delete this interior helper guide point
                        if ((((data is CADToy) || (data is MeshToy)) && inputToy.GetFirstHolderOfMe().ChildTag == PrescribedChild.Nominal)
                            || (data is Cloud && inputToy.GetFirstHolderOfMe().ChildTag == PrescribedChild.DerivedInput))
                        {
                            //One side of the Cloud to CAD/Mesh best fit is going away, so the guide points of this best fit go too.
                            foreach (var child in alignCubby.GetHelperInputBucket().Children)
                            {
                                // Example: deleting the CAD toy or mesh held under Nominal, or the
                                // cloud held under DerivedInput, queues the holders of each helper
                                // Construction with GuidePointBehavior; a cloud under Nominal
                                // changes nothing here.
                                if(child.GetToy() is Construction hlpCon)
                                {
                                    if(hlpCon.Behavior is GuidePointBehavior)
                                    {
                                        additionalCubbies.AddRange(hlpCon.WhoHoldsMe);
                                    }
                                }
                            }
                        }
                    }
                }
                // When the deleted child is the Data or ItemToReport of a callout, report item,
                // drawing item or play toy, that parent's remaining holders go as well.
                if (parent is CalloutToy || parent is ReportItemToy || parent is DrawingItemWithToy || parent is PlayToy)
                {
                    // Only a DrawingItemWithToy with CanExistWithoutToy true is exempt; for the
                    // other three types the as-cast gives null, ?? gives false and the check
                    // passes.
                    if (((parent as DrawingItemWithToy)?.CanExistWithoutToy ?? false) == false)
                    {
                        if (c.ChildTag == PrescribedChild.Data || c.ChildTag == PrescribedChild.ItemToReport)
                        {
                            // Example: deleting the ItemToReport of a ReportItemToy queues the
                            // remaining holders of that report item.
                            additionalCubbies.AddRange(tracker.GetRemainingHoldersOfToy(parent as Toy));
                        }

                    }                    
                }
            }
            // Nothing here removes repeats, so the list may name the same cubby more than once.
            return additionalCubbies;
        }

        /// <summary>
        /// The target this point set is attached to is getting deleted.
        /// </summary>
        /// <param name="target">the target we are losing</param>
        /// <param name="tracker">the deletion tracker</param>
        /// <returns>list of cubbies who have a relationship with this target (that has "changed/been deleted") that also must go away</returns>
        private List<Cubby> HandleTargetExtinction(TargetToy target, DeletionTracker tracker)
        {
            // In the downgrade case this list stays empty and the only effect is the swap recorded
            // on the tracker.
            List<Cubby> additionalCubbiesAffectedByTargetLoss = new();
            DeletionTrackerMetrologyBuildingSettings settings = new();
            // The mode is read through a fresh DeletionTrackerMetrologyBuildingSettings that Set
            // fills from tracker.settings.
            settings.Set(tracker.settings);
            if (settings.measDeletionMode == DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.RemoveTarget)
            {
                //We're removing the target, so it will disappear, meaning everyone who held it is likely gone.
                additionalCubbiesAffectedByTargetLoss.AddRange(tracker.GetRemainingHoldersOfToy(target));
            }
            else
            {
                //We are instead implying that we are no longer tracking the target as a target, but to just track the generated points, so downgrade from the TargetToy to the contributing PointToy
                PointToy originalPt = target.DowngradeTargetToyToNewPointToy();
                // The swap goes into tracker.deletedItems with the target as original and the new
                // point as replacement; no holders are added to the result.
                tracker.deletedItems.Add(new SwappedToyInfo() { originalToy = target, replacementToy = originalPt});
            }
            return additionalCubbiesAffectedByTargetLoss;
        }

        /// <summary>
        /// The scan pass is getting deleted from the model, thus the whole thing that holds it must get deleted
        /// </summary>
        /// <param name="scanPass">scan pass getting deleted</param>
        /// <param name="tracker">the tracker</param>
        /// <returns>and list of additional cubbies that must also get deleted from the building because they hold this tool (but in a specific way that must get removed)</returns>
        private List<Cubby> HandleScanPassExtinction(ScanPassToy scanPass, DeletionTracker tracker)
        {
            //Scan Passes are going to be the thing to delete, along with everything to which they are attached.
            return tracker.GetRemainingHoldersOfToy(scanPass);
        }

        /// <summary>
        /// The measurement alignment state of this physical toy is being removed. Depending on the deletion mode,
        /// either everything still holding the toy is deleted, or its contributors are recorded as deleted.
        /// </summary>
        /// <param name="physToy">the physical toy that is getting the measurement alignment removed</param>
        /// <param name="tracker">the tracker</param>
        /// <returns>list of other cubbies to be deleted because they have this event too</returns>
        private List<Cubby> HandleMeasuredPhysicalToyExtinction(PhysicalToy physToy, DeletionTracker tracker)
        {
            // Stays empty unless the mode is RemoveTarget.
            List<Cubby> additionalCubbies = new();
            // The mode is read as HandleTargetExtinction reads it: plain settings (an output's clean-up, which
            // also reaches a measured toy's contributors) keep the default mode.
            DeletionTrackerMetrologyBuildingSettings settings = new();
            settings.Set(tracker.settings);
            if(settings.measDeletionMode == DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.RemoveTarget)
            {
                // RemoveTarget queues every remaining holder of the physical toy.
                additionalCubbies.AddRange(tracker.GetRemainingHoldersOfToy(physToy));
            }
            else
            {
                // In any other mode nothing is queued; instead the deletion info of the toy's
                // contributors cubby is recorded on the tracker.
                tracker.deletedItems.Add(physToy.GetContributorsCubby().GetDeletionInfo());
            }
            return additionalCubbies;
        }
    }
}
