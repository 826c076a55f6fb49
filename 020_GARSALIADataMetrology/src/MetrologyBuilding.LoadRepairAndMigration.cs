/*
 * Runs after a MetrologyBuilding graph has been deserialized and brings it up to the current
 * layout. It reads the schema number the file was saved with and repairs hierarchy damage. It then
 * applies an ordered series of blocks, each gated on that saved number. The blocks replace legacy
 * toys with new types, move or delete cubbies, fill in missing prescribed children, and mark
 * affected toys dirty. Each replaced object is registered with the serializer through
 * RegisterSwappedObject. Local helpers convert legacy clouds into CloudWithInputs and ScanPassToy
 * toys, and one reads a temporary binary chunk file. A single DemandSweep at the end handles
 * everything that was marked dirty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;
using MetrologyCloud = GARSALIA.Data.Metrology.Physical_Toys.Cloud;

namespace GARSALIA.Data.Metrology
{
    public partial class MetrologyBuilding : Building
    {
        /// <summary>
        /// All Root Derivatives must browse the toy graph on load and look for damage and repair things!
        /// </summary>
        protected override void OnGraphDeserialized(BlurSerializer s)
        {
            // Lets the base class finish its own post-load handling before any of the checks below
            // walk the toy graph.
            base.OnGraphDeserialized(s);

            // The schema number stored for MetrologyBuilding in the file; every gated block
            // compares against it. For example, a file saved at schema 40 skips every "< N" block
            // with N of 40 or less and runs the blocks for 41 and above.
            var existingSchema = s.GetSavedSchema(typeof(MetrologyBuilding));

            // A true result only means a repair was made, so the error is logged and loading
            // continues with the repaired hierarchy.
            if (FixHierarchyIfNeeded())
            {
                logger.Error("Building corruption detected! If you see this on a file saved after 7 Nov 24, investigate.");
            }

            #region Category One: Critical Repair

            // Only one WorldFrameToy may remain; the first one found keeps its type and every
            // later one is turned into a plain FrameToy.
            if (existingSchema < 11)
            {
                // schema 1 fix any world frame toys that have more than one in the scene (replace with regular frames)
                var worldFrames = Root.GetDescendentToysOfType<WorldFrameToy>().ToList();
                // With a single world frame or none, there is nothing to convert.
                if (worldFrames.Count > 1)
                {
                    // Starting at index 1 keeps the first world frame. For example, with three
                    // found, indices 1 and 2 are replaced and index 0 stays.
                    for (var i = 1; i < worldFrames.Count; ++i)
                    {
                        // The old toy is passed to the FrameToy constructor, so the new frame is
                        // built from it before the swap.
                        var old = worldFrames[i];
                        var neueToy = new FrameToy(old);
                        // Puts the new toy into every cubby that held the old one, so all existing
                        // holders now point at the replacement.
                        ReplaceToyKeepingExistingHolders(old, neueToy, ToySwapChildrenAction.C_Distinct_Context_Copy);
                        // Records the old-to-new mapping with the serializer so references to the
                        // old object resolve to the replacement; every swap in this method repeats
                        // this pairing.
                        s.RegisterSwappedObject(old, neueToy);
                    }
                }
            }

            // GD&T buckets become GdtNode containers; this is one of two blocks gated on schema
            // 40.
            if (existingSchema < 40)
            {
                // schema 40 migrates GD&T nodes to a specialized GD&T container
                foreach (var gdtBucket in Root.GetDescendentToysOfType<GeometryConstructionGDTBucket>())
                {
                    // The new node copies only the name; the bucket's children are carried over by
                    // the swap below.
                    var node = new GdtNode { Name = gdtBucket.Name };

                    // TransferThemToNew moves the bucket's children under the new node instead of
                    // copying them.
                    ReplaceToyKeepingExistingHolders(gdtBucket, node, ToySwapChildrenAction.TransferThemToNew);
                    // Registered so references to the bucket resolve to the node.
                    s.RegisterSwappedObject(gdtBucket, node);
                }
            }

            // schema 24 precludes reformatting of clouds and cloud derivatives into the new CloudWithInputs chunk scan pass order...
            if (existingSchema < 24)
            {
                // Collects every toy created in this block so that all of them can be marked dirty
                // together once the conversions finish.
                var replacedToys = new List<Thing>();
                // first convert all cloudbundles to cloud with inputs
                foreach (var bundle in Root.GetDescendentToysOfType<CloudBundle>())
                {
                    // The helper both swaps the bundle out and registers the swap; only the
                    // returned toy is tracked here.
                    var neue = MakeCloudWithInputsFromCloudBundle(bundle);
                    replacedToys.Add(neue);
                }

                // now migrate all the regular point clouds (or slices)
                foreach (var cloud in Root.GetDescendentToysOfType<CloudToy>())
                {
                    // The cloud type defaults to Imported and is refined below from the computable
                    // that owns the cloud.
                    var type = CloudType.Imported;
                        
                    // A cloud computed by a cross section analysis becomes a slice.
                    if (cloud.MyComputable is CrossSectionAnalysis)
                    {
                        // CrossSectionSlice takes priority; the construction checks below are
                        // skipped for it.
                        type = CloudType.CrossSectionSlice;
                    }
                    else if (cloud.MyComputable is Construction owningConstruction)
                    {
                        // Within a construction, the cloud's role is decided by which prescribed
                        // child slot it occupies; a cloud in neither slot stays Imported.
                        if (owningConstruction.GetPrescribedChildsToy(PrescribedChild.ExtractedCloud) == cloud)
                        {
                            // The cloud sits in the construction's ExtractedCloud slot.
                            type = CloudType.Extraction;
                        }
                        else if (owningConstruction.GetPrescribedChildsToy(PrescribedChild.FilterInputBucket) == cloud)
                        {
                            // The cloud sits in the FilterInputBucket slot.
                            type = CloudType.Filter;
                        }
                    }

                    // Measured clouds become scan passes instead of MetrologyCloud toys, so the
                    // type computed above is not used for them.
                    if (cloud is MeasuredCloudToy converted)
                    {
                        // The helper performs its own swap and registration, so this branch only
                        // records the result.
                        var pass = MakeScanPassFromMeasuredCloudToy(converted);
                        // Tracked so the new scan pass is recomputed with the rest.
                        replacedToys.Add(pass);
                    }
                    else
                    {
                        // The directions and values are read from the old cloud before it is
                        // swapped out.
                        var directions = cloud.GetAllScanDirectionsInCloudFrame();
                        // These are the values passed on as the third argument of the new
                        // CloudData.
                        var values = cloud.GetAllValuesToColorize();

                        // The replacement cloud is created with the type worked out above.
                        var rep = new MetrologyCloud(cloud.Name, type);
                        // An explicit cast: a null slot gives null, while a toy of another type in
                        // the Instrument slot throws.
                        var instrument = (Instrument)cloud.GetPrescribedChildsToy(PrescribedChild.Instrument);

                        // A cloud without an instrument child gets no contributor.
                        if (instrument is not null)
                        {
                            // The instrument becomes a contributor of the new cloud instead of
                            // being a child of it.
                            rep.SetContributor(instrument);
                        }

                        // The new cloud keeps the same computable, so whatever computed the old
                        // cloud now owns the replacement.
                        rep.MyComputable = cloud.MyComputable;

                        // This stays null when the old cloud has no scan directions, and the null
                        // is passed straight into CloudData.
                        NVector3f[] dirs = null;

                        // Directions are only converted when the old cloud has them.
                        if (directions != null)
                        {
                            // Allocated to the same length, so direction i stays paired with point
                            // i.
                            dirs = new NVector3f[directions.Count];
                            // Each index is written exactly once, so the parallel loop needs no
                            // locking.
                            Parallel.For(0, directions.Count, i =>
                            {
                                // Each direction is negated on every axis; for example (0, 0, 1)
                                // becomes (0, 0, -1).
                                var point = directions[i];
                                // The negated value is stored as a single-precision NVector3f.
                                dirs[i] = new NVector3f(-point.x, -point.y, -point.z);
                            });
                        }

                        // The points are taken in the cloud frame; the transform set below places
                        // them in the world.
                        var data = new GARSALIA.Core.Octrees.CloudData(cloud.GetAllPointsInCloudFrame(), dirs, values);
                        // Loads the converted points, directions and values into the new cloud.
                        rep.AddDataInCloud(data);

                        // Without a wedged transform, the base-to-world transform alone is enough.
                        if (cloud.WedgedCloudToCloudBase == null)
                        {
                            // A missing CloudBaseToWorld is replaced by a default-constructed
                            // NScalingTransform.
                            rep.Transform = cloud.CloudBaseToWorld ?? new NScalingTransform();
                        }
                        else
                        {
                            // With a wedged transform, the result is the product CloudBaseToWorld
                            // * WedgedCloudToCloudBase, with the same default when the base
                            // transform is missing.
                            rep.Transform = (cloud.CloudBaseToWorld ?? new NScalingTransform()) * cloud.WedgedCloudToCloudBase;
                        }

                        // The old cloud's children move under the new cloud.
                        ReplaceToyKeepingExistingHolders(cloud, rep, ToySwapChildrenAction.TransferThemToNew);
                        // Registered so references to the old cloud resolve to the new one.
                        s.RegisterSwappedObject(cloud, rep);
                        // Tracked so the new cloud is recomputed with the rest.
                        replacedToys.Add(rep);
                    }
                }

                // Runs after all cloud swaps, so that each cut's required children are rebuilt
                // against the converted clouds.
                foreach (var cross in Root.GetDescendentToysOfType<CrossSectionCutToy>())
                {
                    // Recreates the cut's required prescribed children.
                    cross.MakeRequiredChildren();
                }

                // Mesh makers are marked dirty along with the converted toys.
                ComputeEngine.MarkDirty(Root.GetDescendentToysOfType<MeshMaker>());
                // One MarkDirty call covers every bundle, scan pass and cloud created in this
                // block.
                ComputeEngine.MarkDirty(replacedToys);
            }

            // Applies only to files saved from schema 24 up to 45. Older files already had
            // MakeRequiredChildren run on their cuts in the block above. For example, schema 30
            // runs here, while schema 20 does not.
            if (existingSchema < 46 && existingSchema >= 24)
            {
                // Only missing pieces are added; existing slices and vector groups are left alone.
                foreach (var cross in Root.GetDescendentToysOfType<CrossSectionCutToy>())
                {
                    // Adds only the slice when it is absent.
                    if (cross.GetCloudSlice() == null)
                    {
                        // Adds the CrossSectionSlice prescribed child.
                        cross.MakePrescribedChild(PrescribedChild.CrossSectionSlice);
                    }

                    // Adds only the vector group when it is absent.
                    if (cross.GetVectorGroup() == null)
                    {
                        // Adds the CrossSectionVectors prescribed child.
                        cross.MakePrescribedChild(PrescribedChild.CrossSectionVectors);
                    }
                }
            }

            // schema 30 and beyond push center points on to instruments
            if (existingSchema < 30)
            {
                // get the primary instrument
                var instrument = Root.GetDescendentToysOfType<Instrument>().FirstOrDefault();
                // If the building has no instrument, the whole center point conversion is skipped.
                if (instrument != null)
                {
                    // Every point below is multiplied by this transform before it is stored as a
                    // measurement.
                    var int2Prin = !instrument.Transform; // inverse transform

                    // get all trigger toys
                    var allTrigs = Root.GetDescendentToysOfType<MeasurementTriggerToy>();
                    // Each trigger is handled the same way; only the source of its point toys
                    // differs.
                    foreach (var trig in allTrigs)
                    {
                        // Filled by one of the two branches below, depending on the trigger's
                        // output mode.
                        List<PointToy> kids = null;

                        // all centerpoints are defined in the detector space... push them principal space.
                        if (trig.OutputMode == MeasurementTriggerOutputMode.AllTogether)
                        {
                            // In AllTogether mode all output points sit directly under one output
                            // node.
                            var complete = trig.GetOutputNode().GetDirectChildToys();
                            // Only PointToy children are converted; other children of the output
                            // node are ignored.
                            kids = complete.OfType<PointToy>().ToList();
                        }
                        else
                        {
                            // In any other mode the points are spread over several output cubbies.
                            var cubbies = trig.GetOutputCubbies();
                            // Flattens the direct PointToy children of every cubby's toy into one
                            // list.
                            kids = cubbies.SelectMany(cub => cub.GetToy().GetDirectChildToys().OfType<PointToy>()).ToList();
                        }

                        // Each legacy point is replaced by a TargetToy that carries the same data
                        // as an observation.
                        foreach (var child in kids)
                        {
                            // The target keeps the point's name.
                            var newChild = new TargetToy { Name = child.Name };
                            // The target is flagged as not directly measured.
                            newChild.DirectlyMeasured = false;

                            // The observation stores the transformed point together with the
                            // point's probing direction and target offsets.
                            var obsRaw = new ObservationXyz
                            {
                                Name = child.Name,
                                ProbingDirection = child.GetProbingDirection(),
                                Measurement = int2Prin * child.Point,
                                TimeStamp = DateTime.Now,
                                Offsets = child.GetTargetOffsets()
                            };
                            // Binds the observation to the instrument whose inverse transform was
                            // applied above.
                            obsRaw.SetInstrument(instrument);

                            // The observation is added inside a new cubby under the target's
                            // ObservationInputs prescribed child.
                            newChild.GetPrescribedChildsToy(PrescribedChild.ObservationInputs).AddChild(new Cubby(obsRaw), false, true);

                            // The target takes the point's place in every holder.
                            ReplaceToyKeepingExistingHolders(child, newChild, ToySwapChildrenAction.C_Distinct_Context_Copy);
                            // Registered so references to the point resolve to the target.
                            s.RegisterSwappedObject(child, newChild);
                        }
                    }
                }
            }
            #endregion

            #region Category Two: Benign Fix

            // if the context doesn't exist, collect the data region, create the context and move the data region back in...
            if (Context == null)
            {
                // The list of root children is taken before the control branch is created, so the
                // new branch is not itself moved into the control node.
                var legacyDataNodeChildren = Root.GetToy().GetChildren().ToList();
                // The new control node is named with Strings.Control.
                var controlNode = new SPCControlNode { Name = Strings.Control };
                ((RootToy)Root.GetToy()).MakePrescribedBranch(PrescribedChild.ControlContext, controlNode);
                // Moves all earlier root children under the control node.
                new MoveCubbiesTracker(this, legacyDataNodeChildren, controlNode).MoveCubbies();
            }

            // build a basic node for metrology data
            if (DataNode == null)
            {
                // The list is taken before the new data node is added, so the data node is not
                // moved into itself. PlayList children are left in place in the context, and each
                // other child toy is moved through its first holder cubby.
                var toMove = Context.GetChildren().Where(chk => chk.GetToy() is not PlayList).Select(kid => kid.GetToy().GetFirstHolderOfMe()).ToList();
                // The new node is tagged DataRegion, which is the tag the DataNode lookup finds.
                Context.AddChild(new Cubby(new Node(false) { Name = Strings.Metrology_Data }, PrescribedChild.DataRegion), true, true);
                // Moves the remaining context children into the new data node.
                new MoveCubbiesTracker(this, toMove, DataNode).MoveCubbies();
            }

            // build a basic playlist if not couldn't find one...
            if (ActivePlayList == null)
            {
                // Reuses a playlist already sitting in the context, if there is one, instead of
                // creating a second.
                var existingPlayList = Context.GetChildren().FirstOrDefault(c => c.GetToy() is PlayList);
                if (existingPlayList != null)
                {
                    // Retagging the existing cubby is enough for ActivePlayList to find it.
                    existingPlayList.ChildTag = PrescribedChild.MainPlayList;
                }
                else
                {
                    // Only when the context has no playlist at all is a fresh one added, tagged
                    // MainPlayList.
                    Context.AddChild(new Cubby(new PlayList { Name = Strings.Measurement_Order }, PrescribedChild.MainPlayList), true, true);
                }
            }

            #endregion

            #region Category Three: Warnings
            // Contributor migration for physical toys. An ObservationInputs child becomes a
            // Contributors bucket. Instrument and placement children become contributor sets on
            // the toy itself.
            if (existingSchema < 53)
            {
                // Because not every physical toy needs a cloud bundle, some contained the new prescribed children in error, some in error didn't have either...
                // In the case where we have a non computed physical toy with no cubbies, add one for instrument...
                foreach (var phys in Root.Data.GetDescendentToysOfType<PhysicalToy>())
                {
                    // When present, this is the only change made to the toy, because of the
                    // continue below.
                    var portalParent = phys.GetPrescribedChildsToy(PrescribedChild.ObservationInputs);
                    if (portalParent != null)
                    {
                        // can only be bundle and portals went in (so far) with portals...
                        var contributorsBucket = new InputBucket { Name = Strings.Contributors };

                        // The bucket's children are transferred into the new Contributors bucket.
                        ReplaceToyKeepingExistingHolders(portalParent, contributorsBucket, ToySwapChildrenAction.TransferThemToNew);
                        // Registered so references to the old bucket resolve to the new one.
                        s.RegisterSwappedObject(portalParent, contributorsBucket);
                        // Retags the new bucket's holder so the bucket is found as the
                        // Contributors prescribed child.
                        contributorsBucket.GetFirstHolderOfMe().ChildTag = PrescribedChild.Contributors;
                        // Skips the instrument and placement handling for this toy.
                        continue;
                    }

                    // An instrument child becomes a one-element contributor set.
                    var instrumentChild = phys.GetPrescribedChild(PrescribedChild.Instrument);
                    if (instrumentChild != null)
                    {
                        // The cubby's data is cast to INTransform to build the set.
                        var myContributors = new HashSet<INTransform> { (INTransform)instrumentChild.Data };

                        // The same set, detach, remove sequence is repeated for the three toy
                        // kinds this code accepts.
                        if (phys is MetrologyCloud cloud)
                        {
                            // A cloud that has a computable gets null contributors; only
                            // non-computed clouds keep the instrument as a contributor.
                            cloud.SetContributors(cloud.MyComputable == null ? myContributors : null);
                            // The instrument child is detached and then removed from the toy, so
                            // it no longer appears as a child.
                            instrumentChild.DetachToy(true, this);
                            phys.RemoveChild(instrumentChild);
                        }
                        else if (phys is FrameToy frame)
                        {
                            // Frames always take the set.
                            frame.SetContributors(myContributors);
                            instrumentChild.DetachToy(true, this);
                            phys.RemoveChild(instrumentChild);
                        }
                        else if (phys is MeshToy mesh)
                        {
                            // Meshes always take the set.
                            mesh.SetContributors(myContributors);
                            instrumentChild.DetachToy(true, this);
                            phys.RemoveChild(instrumentChild);
                        }
                        else
                        {
                            // Any other physical toy with an instrument child aborts the load.
                            throw new InvalidOperationException();
                        }
                    }

                    // A placement child is handled like the instrument, but its contributors are
                    // the INTransform toys directly under it. If a toy has both children,
                    // SetContributors runs twice, instrument first.
                    var placementChild = phys.GetPrescribedChild(PrescribedChild.PlacementControl);
                    if (placementChild != null)
                    {
                        // This may yield several contributors, unlike the single instrument above.
                        var myContributors = placementChild.Data.GetDirectChildToysOfType<INTransform>();

                        if (phys is MetrologyCloud cloud)
                        {
                            // As above, computed clouds receive null.
                            cloud.SetContributors(cloud.MyComputable == null ? myContributors : null);
                            // Detach then remove, matching the instrument branch.
                            placementChild.DetachToy(true, this);
                            phys.RemoveChild(placementChild);
                        }
                        else if (phys is FrameToy frame)
                        {
                            // Frames always take the set.
                            frame.SetContributors(myContributors);
                            placementChild.DetachToy(true, this);
                            phys.RemoveChild(placementChild);
                        }
                        else if (phys is MeshToy mesh)
                        {
                            // Meshes always take the set.
                            mesh.SetContributors(myContributors);
                            placementChild.DetachToy(true, this);
                            phys.RemoveChild(placementChild);
                        }
                        else
                        {
                            // An unhandled physical toy type aborts the load.
                            throw new InvalidOperationException();
                        }
                    }
                }
            }

            // Blocks are not kept in numeric order; each one checks the saved schema
            // independently, so this one runs before the "< 1" and "< 2" blocks that follow it.
            if (existingSchema < 54)
            {
                // every construction has been downdated to self referentially point to its nominal rather than hold evidence of the derivation.
                var constructions = Root.Data.GetDescendentToysOfType<Construction>();
                // Every construction under the data root is recomputed.
                ComputeEngine.MarkDirty(constructions);
            }

            // Runs only for files whose saved schema is below 1.
            if (existingSchema < 1)
            {
                // Only GeometryConstructions that pass PointBehavior.IsSurfaceComparisonPoint are
                // visited.
                foreach (var bl in DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(PointBehavior.IsSurfaceComparisonPoint))
                {
                    // The nominal is fetched for each selected construction.
                    var computedNominal = bl.GetNominal();
                    // the computed Nominal Toy... this is causing many issues at redisplay.
                    if (computedNominal is not null)
                    {
                        // Clears the computable link on the nominal only; the nominal toy itself
                        // stays in the graph.
                        computedNominal.MyComputable = null;
                    }
                }
            }

            // Callouts without data are moved out of the nominal data. Those sitting in a cross
            // section have their parent node moved under the cut. The rest go into a new Callouts
            // node, and the parent nodes they leave empty are deleted.
            if (existingSchema < 2)
            {
                // moving call outs from the nominal data node to the callout data node
                // clear all the call outs that have no data...
                var emptyCalloutHolders = new List<Cubby>();

                // Maps each data-less callout to its nearest ICalloutTarget ancestor, which
                // becomes its data at the end of the block.
                var targMap = new Dictionary<CalloutToy, MetrologyBuildingToy>();

                // Parent nodes that lose callouts; the ones left empty after the moves are
                // deleted.
                var nodesWithCallouts = new HashSet<Node>();
                // Keyed by node, so a node holding several callouts is moved into its cut only
                // once.
                var sliceConnections = new Dictionary<Node, CrossSectionCutToy>();

                // Each callout appears once in the enumeration, so targMap.Add sees no repeated
                // key.
                foreach (var callout in DataNode.GetDescendentToysOfType<CalloutToy>())
                {
                    // Callouts that already have data are left untouched.
                    if (callout.GetData() == null)
                    {
                        // The target is found by walking the paths to the root; the result is cast
                        // to MetrologyBuildingToy.
                        var theTarget = (MetrologyBuildingToy)callout.GetFirstInstanceOfTypeInPathsToRoot<ICalloutTarget>();
                        // The target is recorded now, before the callout is moved away from it.
                        targMap.Add(callout, theTarget);

                        // Holds the callout's first holder cubby.
                        var holder = callout.GetFirstHolderOfMe();
                        // A holder whose parent is not a Node skips the slice check and goes
                        // straight into the empty-holder list.
                        if (holder.Parent is Node par)
                        {
                            // Looks for a CrossSectionCutToy on the first path to the root from
                            // the parent node.
                            var sliceNode = par.GetFirstInstanceOfTypeInFirstPathToRoot<CrossSectionCutToy>();
                            if (sliceNode != null)
                            {
                                // A node already queued is skipped; the callout stays inside that
                                // node and moves with it.
                                if (sliceConnections.ContainsKey(par))
                                {
                                    continue;
                                }
                                    
                                // The whole parent node is moved into the cut, so this callout is
                                // not added to emptyCalloutHolders.
                                sliceConnections.Add(par, sliceNode);
                                continue;
                            }
                            else
                            {
                                // The parent is remembered so it can be deleted later if the move
                                // leaves it empty.
                                nodesWithCallouts.Add(par);
                            }
                        }
                            
                        // Reached for callouts outside any slice.
                        emptyCalloutHolders.Add(holder);
                    }
                }

                // Each queued node is moved under its cut through the node's first holder.
                foreach (var slce in sliceConnections)
                {
                    // The tracker is given a one-element list holding the node's first holder.
                    var tracked = new List<Cubby> { slce.Key.GetFirstHolderOfMe() };
                    var toCube = new MoveCubbiesTracker(this, tracked, slce.Value);
                    toCube.MoveCubbies();
                }

                // A Callouts node is created only when there is something to put in it.
                if (emptyCalloutHolders.Any())
                {
                    // Adds a node named Strings.Callouts under the data node.
                    var callouts = AddNode(DataNode, Strings.Callouts);

                    var moveTracker = new MoveCubbiesTracker(this, emptyCalloutHolders, callouts.GetToy());
                    // Moves every queued callout holder into the new node.
                    moveTracker.MoveCubbies();
                }

                // Evaluated after the moves, so only nodes that end up with zero children are
                // deleted; nodes still holding other items remain.
                var deleteCandidates = new List<Cubby>(nodesWithCallouts.Where(n => n.Children.Count == 0).Select(n => n.GetFirstHolderOfMe()));

                // Deletion is two-step throughout this method: PrepareToDelete builds a tracker
                // from settings and candidates, then PerformDeletion applies it.
                var tracker = PrepareToDelete(new() { }, deleteCandidates);
                PerformDeletion(tracker);

                // Runs last, once every callout is in its final place.
                foreach (var report in targMap)
                {
                    // Each callout's data is set to the target recorded for it.
                    report.Key.SetData(report.Value);
                }
            }

            // Every DimensionFeatureToy in the whole graph is marked dirty.
            if (existingSchema < 3)
            {
                // Collected from Root, not only from the data node.
                var lineDims = Root.GetDescendentToysOfType<DimensionFeatureToy>();
                ComputeEngine.MarkDirty(lineDims);
            }

            // Contents of each cut's Planes child are moved up into the cut itself, and the
            // emptied Planes toys are then deleted.
            if (existingSchema < 4)
            {
                // slice feature in, need to point the child prescribed child toy to slice instead of the plane as a baseline.
                var sliceToys = DataNode.GetDescendentToysOfType<CrossSectionCutToy>();
                var moveCandidates = new List<Cubby>();
                foreach (var sl in sliceToys)
                {
                    // Cuts without a Planes child are skipped.
                    var planesToy = sl.GetPrescribedChildsToy(PrescribedChild.Planes);
                    if (planesToy is not null)
                    {
                        // Every child cubby of the Planes toy moves to the cut.
                        var tracker2 = new MoveCubbiesTracker(this, planesToy.GetChildCubbies(), sl);
                        tracker2.MoveCubbies();
                        // All holders of the Planes toy are collected for deletion, not only the
                        // first.
                        moveCandidates.AddRange(planesToy.WhoHoldsMe);
                    }
                }
                // Nothing is deleted when no cut had a Planes child.
                if (moveCandidates.Any())
                {
                    // One tracker covers every emptied Planes toy.
                    var deletionTracker = PrepareToDelete(new(), moveCandidates);
                    PerformDeletion(deletionTracker);
                }
            }

            if (existingSchema < 5)
            {
                // find cross sections that do not contain vectors or slices and force computation of their chidren
                foreach (var cross in Root.GetDescendentToysOfType<CrossSectionAnalysis>())
                {
                    // Set when any missing child is added, or when the analysis has nominals but
                    // no input cloud with points; the analysis is then marked dirty once.
                    var doCompute = false;

                    // Visits the section cut of every result of the analysis.
                    foreach (var child in cross.Results.Select(r => r.SectionCut))
                    {
                        if (child.GetVectorGroup() == null)
                        {
                            // Adds a vector group and binds it to the analysis as its computable.
                            var neueVecs = (VectorGroupToy)child.GetPrescribedChildsToyOrAdd(PrescribedChild.CrossSectionVectors);
                            // The new group is flagged valid before the recompute.
                            neueVecs.Valid = true;
                            neueVecs.MyComputable = cross;
                            // Adding a child requests a recompute.
                            doCompute = true;
                        }

                        if (child.GetPrescribedChildsToy(PrescribedChild.CrossSectionSlice) == null)
                        {
                            // Adds a slice cloud and binds it to the analysis the same way.
                            var neueSlice = (MetrologyCloud)child.GetPrescribedChildsToyOrAdd(PrescribedChild.CrossSectionSlice);
                            // The new slice is flagged valid as well.
                            neueSlice.Valid = true;
                            neueSlice.MyComputable = cross;
                            doCompute = true;
                        }
                    }

                    // Also recomputes when none of the MetrologyCloud inputs has any points while
                    // the analysis has nominals. For example, a single input cloud with PointCount
                    // 0 and one nominal triggers it.
                    if (!cross.GetMeasurementInputBucket().GetSpecificChildToysAndDrillContainersOrdered<MetrologyCloud>().Any(c => c.PointCount > 0) && cross.Nominals.Any())
                    {
                        doCompute = true;
                    }

                    if (doCompute)
                    {
                        // Each analysis is marked dirty at most once, however many children were
                        // added.
                        ComputeEngine.MarkDirty(cross);
                    }
                }
            }

            if (existingSchema < 6)
            {
                // recompute all GD&T checks that have measured points
                foreach (var gf in DataNode.GetDescendentToysOfType<GeometryConstruction>())
                {
                    // Constructions without GD&T measured points are left alone.
                    if (gf.MeasuredPointsForGDT != null)
                    {
                        // Every measured point that has a computable causes that computable to be
                        // marked dirty first.
                        foreach (var priorPoint in gf.MeasuredPointsForGDT)
                        {
                            if (priorPoint.MyComputable != null)
                            {
                                // The computable is cast to Thing to be marked dirty.
                                ComputeEngine.MarkDirty((Thing)priorPoint.MyComputable);
                            }
                        }
                        // The construction is marked dirty after its inputs.
                        ComputeEngine.MarkDirty(gf);
                    }
                }
            }

            if (existingSchema < 8)
            {
                // schema 8 eliminates multiplay lists from the graph, consolidated first play list contents...
                var theList = ActivePlayList;
                foreach (var plyList in Root.GetDescendentToysOfType<PlayList>())
                {
                    // Compared by reference; every other playlist under Root is removed.
                    if (plyList != theList)
                    {
                        // Removes the playlist from all of its holders.
                        plyList.RemoveAllHoldersOfMe();
                    }
                }
            }

            if (existingSchema < 9)
            {
                // connecting all watch windows to their instrument prescribed child...
                var watchWindows = DataNode.GetDescendentToysOfType<WatchWindowToy>();
                // Only the first instrument under the data node is used for every watch window.
                var instr = DataNode.GetDescendentToysOfType<Instrument>().FirstOrDefault();
                // Without an instrument, the watch windows are left unchanged.
                if (instr is not null)
                {
                    foreach (var watchWindow in watchWindows)
                    {
                        // Each watch window gets the same instrument.
                        watchWindow.SetInstrument(instr);
                    }
                }
            }

            if (existingSchema < 10)
            {
                // schema 10 fix callouts to be defined on the holder rather than the acquiring toy...
                foreach (var calloutToy in DataNode.GetDescendentToysOfType<CalloutToy>())
                {
                    // Holds the callout's first holder cubby.
                    var calloutHolder = calloutToy.GetFirstHolderOfMe();
                    // Only holders whose parent is a cubby are changed; a holder already parented
                    // to a toy is left as is.
                    if (calloutHolder.Parent is Cubby cub)
                    {
                        // Reparents the holder to the toy of the cubby it sat under.
                        calloutHolder.Parent = cub.GetToy();
                    }
                }
            }

            if (existingSchema < 12)
            {
                // Schema 12 Remove location points from regional values
                var delTrack = new List<Cubby>();
                foreach (var region in DataNode.GetDescendentToysOfType<CalloutRegionalValueToy>())
                {
                    // Each regional value's CalloutDataInput child is read and cast to PointToy.
                    var locationPoint = (PointToy)region.GetPrescribedChild(PrescribedChild.CalloutDataInput).GetToy();
                    // The reducible point is copied into LocationPoint before the toy is deleted.
                    region.LocationPoint = locationPoint.GetReduciblePoint();
                    // Every holder of the location point is queued for deletion.
                    delTrack.AddRange(locationPoint.WhoHoldsMe);
                }
                // Deletes all the queued holders at once with default settings.
                PerformDeletion(PrepareToDelete(new(), delTrack));
            }

            if (existingSchema < 13)
            {
                // need to force up elasticity values on cad alignments
                var cloudToCad = DataNode.GetDescendentToysOfType<Alignment>().Where(a => a.Behavior is AlignmentCloudToCADOrMesh bh && bh.TypedSettings.MakeColoredCloud);
                // Cloud-to-CAD or mesh alignments are marked dirty only when their settings have
                // MakeColoredCloud set.
                foreach (var al in cloudToCad)
                {
                    ComputeEngine.MarkDirty(al);
                }

                // Constructions are selected when they have any of three vector groups: cross
                // section vectors, outer edge normals or inner edge normals.
                var geomNorms = DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(c => c.GetVectorGroup(PrescribedChild.CrossSectionVectors) != null || c.GetVectorGroup(PrescribedChild.OuterEdgeNormals) != null || c.GetVectorGroup(PrescribedChild.InnerEdgeNormals) != null);
                foreach (var gc in geomNorms)
                {
                    // Each selected construction is marked dirty.
                    ComputeEngine.MarkDirty(gc);
                }
            }

            if (existingSchema < 15)
            {
                // line dimensions recompute for measuring technology change
                var linDims = DataNode.GetDescendentToysOfType<LinearDimensionFeatureToy>();
                // Every linear dimension under the data node is marked dirty.
                ComputeEngine.MarkDirty(linDims);
            }

            if (existingSchema < 16)
            {
                // schema 16 upgrades point projection behaviors to a more robust settings object to define them.
                foreach (var proj in DataNode.GetDescendentToysOfType<Construction>().Where(c => c.Behavior is PointProjectorBehavior))
                {
                    // A new settings object is filled from the old one and replaces it.
                    var newSets = new PointProjectorBehaviorSettings();

                    // transfer what we had, net new projection types are constructions...
                    newSets.SetFromOther(proj.Behavior.Settings);
                    // The behavior now uses the new settings object.
                    proj.Behavior.Settings = newSets;
                    // Every converted projector is set to the ProjectToReference method.
                    proj.Behavior.DesiredConstructionMethod = ConstructionMethod.ProjectToReference;

                    // convert to metrology feature and transfer children...
                    var oldActual = proj.GetActual();

                    // The new node is computed by the projector and keeps the old actual's name.
                    var neueFeat = new Node(true) { Name = oldActual.Name, MyComputable = proj };

                    foreach (var oldChild in oldActual.Children)
                    {
                        // The old actual's child cubbies are added to the new node as they are.
                        neueFeat.AddChild(oldChild, true, true);
                    }

                    // The Actual prescribed child now holds the new node in place of the old
                    // actual.
                    proj.GetPrescribedChild(PrescribedChild.Actual).Data = neueFeat;

                    var inputBucket = proj.GetInputBucket();
                    // Point-like inputs are point toys, point groups, or constructions with a
                    // PointBehavior.
                    var pointToys = inputBucket.Children.Where(c => c.GetToy() is PointToy || c.GetToy() is PointGroupToy || (c.GetToy() is Construction cc && cc.Behavior is PointBehavior)).ToList();
                    // Every other input goes to the actual point bucket.
                    var nonPointToys = inputBucket.Children.Except(pointToys).ToList();

                    // Both buckets are created only after the two input lists are taken with
                    // ToList, so neither new bucket is moved into another bucket.
                    var referencePointBucket = (InputBucket)inputBucket.GetPrescribedChildsToyOrAdd(PrescribedChild.ReferencePointInputBucket);
                    var actualPointBucket = (InputBucket)inputBucket.GetPrescribedChildsToyOrAdd(PrescribedChild.ActualPointInputBucket);

                    MoveCubbiesTracker nonPointTracker;
                    MoveCubbiesTracker pointTracker;

                    // Non-point inputs move into the actual point bucket.
                    nonPointTracker = new MoveCubbiesTracker(this, nonPointToys, actualPointBucket);
                    nonPointTracker.MoveCubbies();

                    // Point-like inputs move into the reference point bucket.
                    pointTracker = new MoveCubbiesTracker(this, pointToys, referencePointBucket);
                    pointTracker.MoveCubbies();

                    // The projector is recomputed after the restructuring.
                    ComputeEngine.MarkDirty(proj);
                }
            }

            if (existingSchema < 17)
            {
                // schema 17 reworks all line cone intersections into intersector constructions...
                foreach (var intersection in DataNode.GetDescendentToysOfType<Construction>().Where(c => c.Behavior is PointBehavior pb && (pb.LastConstructionMethod == ConstructionMethod.LineConeIntersection || pb.DesiredConstructionMethod == ConstructionMethod.LineConeIntersection)))
                {
                    // transfer over all inputs
                    var intersector = new Construction(new IntersectorBehavior()) { Name = intersection.Name };
                    // The intersector is given the LineConeIntersection method from the start.
                    intersector.Behavior.LastConstructionMethod = ConstructionMethod.LineConeIntersection;

                    // Creates the intersector's required children before anything is moved into
                    // them.
                    intersector.MakeRequiredChildren();

                    // The new construction is added beside the old one under the same parent.
                    intersection.GetParent().AddChild(new Cubby(intersector), false, true);

                    // Every input cubby moves into the intersector's input bucket, including
                    // prescribed ones, which the option allows to move.
                    var tracker = new MoveCubbiesTracker(this, intersection.GetInputBucket().GetChildCubbies(), intersector.GetInputBucket(), options: new MoveCubbiesOptions { AllowPrescribedChildrenToMove = true });
                    tracker.MoveCubbies();

                    // Every other child cubby except the Inputs prescribed child moves into the
                    // intersector's actual, which is created if missing. Yield wraps the single
                    // cubby so Except can remove it.
                    var otherTracker = new MoveCubbiesTracker(this, intersection.GetChildCubbies().Except(intersection.GetPrescribedChild(PrescribedChild.Inputs).Yield()).ToList(), intersector.GetActualOrAdd(), options: new MoveCubbiesOptions { AllowPrescribedChildrenToMove = true });
                    otherTracker.MoveCubbies();

                    // The old construction is deleted through its first holder. The settings force
                    // deletion even when it is locked and remove all of its holders if any cubby
                    // is removed.
                    PerformDeletion(PrepareToDelete(new DeletionTrackerSettings { deleteAllHoldersIfAnyCubbyRemoved = true, forceDeletionOfLockedToys = true }, intersection.GetFirstHolderOfMe().Yield()));

                    // Only the new intersector is marked dirty.
                    ComputeEngine.MarkDirty(intersector);
                }
            }

            if (existingSchema < 18)
            {
                // Collects the MainPlayList prescribed children of the alignments selected below.
                var mainPlayListsToDelete = new List<Cubby>();
                // Only cloud-to-cloud alignments are checked.
                var toChange = DataNode.GetDescendentToysOfType<Alignment>().Where(a => a.Behavior is AlignmentCloudToCloud).ToList();
                foreach (var al in toChange)
                {
                    var inputs = al.GetPrescribedChild(PrescribedChild.MainPlayList);
                    // Alignments without that child are skipped.
                    if (inputs is not null)
                    {
                        mainPlayListsToDelete.Add(inputs);
                    }
                }

                // Deletion runs only when at least one playlist was found.
                if (mainPlayListsToDelete.Any())
                {
                    // The deletion is forced because these children may be locked.
                    PerformDeletion(PrepareToDelete(new DeletionTrackerSettings { forceDeletionOfLockedToys = true }, mainPlayListsToDelete));
                }
            }

            if (existingSchema < 19)
            {
                // schema 19 fix empty toys
                var strBuild = string.Empty;

                // Taken as a list first, so removing cubbies inside the loop does not disturb the
                // enumeration.
                var allCubbies = Root.GetAllDescendents().ToList();
                foreach (var cb in allCubbies)
                {
                    // Only cubbies holding no toy are removed.
                    if (cb.GetToy() is null)
                    {
                        // The parent is logged on its own line, followed by one line per sibling.
                        strBuild += $"{Environment.NewLine}---{cb.Parent}{Environment.NewLine}";
                        foreach (var sibCub in cb.Parent.Children)
                        {
                            // A sibling without a toy is written as "NO TOY".
                            strBuild += $"-----  {sibCub.GetToy()?.ToString() ?? "NO TOY"}{Environment.NewLine}";
                        }
                        // The empty cubby is removed after its siblings have been logged.
                        cb.RemoveFromParent();
                    }
                }

                // A single error is logged only if any empty cubby was found.
                if (!string.IsNullOrWhiteSpace(strBuild))
                {
                    logger.Error($"CRITICAL DATA ISSUE --- This File Contains EMPTY CUBBYS.  Details: {strBuild}");
                }
            }

            if (existingSchema < 20)
            {
                // all circles with a planar offset value set to auto plane (0) need to be recalcd 
                // moved to GARSALIA master any circle that had legacy behavior computed (offset to auto plane) will now calc back to the true... files saved in this
                // interval lose statistical evidence and must be recalced
                foreach (var circle in DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(c => c.Behavior is CircleBehavior))
                {
                    // Only circles fitted to points are checked.
                    if (((CircleBehavior)circle.Behavior).LastConstructionMethod == ConstructionMethod.FitToPoints)
                    {
                        // Least-squares fits are skipped.
                        if (((CircleBehavior)circle.Behavior).CircleBehaviorSettings.DesiredFitAlgorithm != CircleFit.FitType.LeastSquares)
                        {
                            // Recomputed only when all input points share one nonzero planar
                            // offset.
                            if (FeatureHasInputPointsWithSingleNonZeroPlanarOffsetValue(circle))
                            {
                                // The matching circle is marked dirty.
                                ComputeEngine.MarkDirty(circle);
                            }
                        }
                    }
                }
            }

            if (existingSchema < 21)
            {
                // schema 21 reverse setting with zero crossing defaulted to true, this behaviour still exists, but is now by ticked action...
                // need to recompute everything that got a calc with these defaults
                foreach (var circle in DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(c => c.Behavior is CircleBehavior))
                {
                    // Pattern matching is used here, where the block above uses casts.
                    if (circle.Behavior is CircleBehavior beh)
                    {
                        if (beh.LastConstructionMethod == ConstructionMethod.FitToPoints)
                        {
                            if (beh.CircleBehaviorSettings.DesiredFitAlgorithm != CircleFit.FitType.LeastSquares)
                            {
                                // Compared with the schema 20 check above, this one adds the
                                // ReverseOffset planar mode as a condition.
                                if (beh.CircleBehaviorSettings.Planar.PlanarOffsetMode == GeometryPlanarSettings.Mode.ReverseOffset)
                                {
                                    // The same single nonzero offset test as above.
                                    if (FeatureHasInputPointsWithSingleNonZeroPlanarOffsetValue(circle))
                                    {
                                        // The matching circle is marked dirty.
                                        ComputeEngine.MarkDirty(circle);
                                    }
                                }
                            }
                        }
                    }
                }

                // same with ellipse and slots
                foreach (var ellipse in DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(c => c.Behavior is EllipseBehavior))
                {
                    // Ellipses have no fit algorithm test; only the method, the mode and the
                    // offsets are checked.
                    if (ellipse.Behavior is EllipseBehavior beh)
                    {
                        if (beh.LastConstructionMethod == ConstructionMethod.FitToPoints)
                        {
                            if (beh.EllipseBehaviorSettings.Planar.PlanarOffsetMode == GeometryPlanarSettings.Mode.ReverseOffset)
                            {
                                // The same single nonzero offset test.
                                if (FeatureHasInputPointsWithSingleNonZeroPlanarOffsetValue(ellipse))
                                {
                                    // The matching ellipse is marked dirty.
                                    ComputeEngine.MarkDirty(ellipse);
                                }
                            }
                        }
                    }
                }

                // Slots are checked the same way as ellipses.
                foreach (var slot in DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(c => c.Behavior is SlotBehavior))
                {
                    if (slot.Behavior is SlotBehavior beh)
                    {
                        if (beh.LastConstructionMethod == ConstructionMethod.FitToPoints)
                        {
                            if (beh.SlotBehaviorSettings.Planar.PlanarOffsetMode == GeometryPlanarSettings.Mode.ReverseOffset)
                            {
                                // The same single nonzero offset test.
                                if (FeatureHasInputPointsWithSingleNonZeroPlanarOffsetValue(slot))
                                {
                                    // The matching slot is marked dirty.
                                    ComputeEngine.MarkDirty(slot);
                                }
                            }
                        }
                    }
                }
            }

            if (existingSchema < 22)
            {
                // schema 22 force up all intersections to split the nominal to the desired layout.
                foreach (var intersection in DataNode.GetDescendentToysOfType<Construction>().Where(c => c.Behavior is IntersectorBehavior))
                {
                    // The actual is cast to Node, because new point constructions are added
                    // directly to it.
                    var node = (Node)intersection.GetActual();
                    // The child toys are listed before new constructions are added, so the new
                    // ones are not visited.
                    var children = node.GetDirectChildToys().ToList();

                    // Point toys held under the Actual tag.
                    var actualPointToys = children.OfType<PointToy>().Where(o => o.GetFirstHolderOfMe().ChildTag == PrescribedChild.Actual).ToList();
                    // Point toys held under the ConstructionDerived tag.
                    var nominalPointToys = children.OfType<PointToy>().Where(o => o.GetFirstHolderOfMe().ChildTag == PrescribedChild.ConstructionDerived).ToList();

                    // Nominals are paired with actuals by index only when the counts are equal.
                    // For example, 2 actuals and 2 nominals give two pairs, while 2 actuals and 1
                    // nominal leave that nominal where it is.
                    var countsMatch = nominalPointToys.Count == actualPointToys.Count;
                    // Each actual point gets its own new point construction.
                    for (var i = 0; i < actualPointToys.Count; ++i)
                    {
                        // construct a new intersection...
                        var toy = new GeometryConstruction(new PointBehavior()) { Name = $"{Strings.Intersection} {i}", MyComputable = intersection };
                        // The name is augmented if it is not unique among the node's children.
                        node.AddChildAugmentToyNameIfNeeded(new Cubby(toy));

                        // The holder is taken before the move so it can be retagged afterward.
                        var actualHolder = actualPointToys[i].GetFirstHolderOfMe();
                        // The actual point is now computed by the intersector.
                        actualPointToys[i].MyComputable = intersection;
                        // The actual's holder moves into the new construction; prescribed children
                        // are allowed to move.
                        var tracker = new MoveCubbiesTracker(this, actualHolder.YieldList(), toy, options: new MoveCubbiesOptions { AllowPrescribedChildrenToMove = true });
                        tracker.MoveCubbies();
                        // The tag is set after the move, so in the new parent the cubby carries
                        // Actual whatever the move assigned.
                        actualHolder.ChildTag = PrescribedChild.Actual;

                        if (countsMatch)
                        {
                            // The nominal's holder is taken before its move.
                            var nominalHolder = nominalPointToys[i].GetFirstHolderOfMe();
                            // Here the tag is set before the move.
                            nominalHolder.ChildTag = PrescribedChild.ConstructionDerived;
                            // The nominal is also computed by the intersector.
                            nominalPointToys[i].MyComputable = intersection;
                            var nominalTracker = new MoveCubbiesTracker(this, nominalHolder.YieldList(), toy, options: new MoveCubbiesOptions { AllowPrescribedChildrenToMove = true });
                            // The nominal's holder moves into the same new construction.
                            nominalTracker.MoveCubbies();
                        }

                        // Each new point construction is marked dirty.
                        ComputeEngine.MarkDirty(toy);
                    }
                }
            }

            if (existingSchema < 25)
            {
                // convert all plays to use explicit names for planned nominals interface...
                foreach (var plyr in ActivePlayList.GetPlayToys())
                {
                    // DisplayName takes the current name.
                    plyr.DisplayName = plyr.Name;
                    // Renames the play to its display name, augmenting it if needed to keep names
                    // distinct.
                    RenameToyAugmentIfNeeded(plyr, plyr.DisplayName);
                }
            }

            if (existingSchema < 26)
            {
                foreach (var gc in DataNode.GetDescendentToysOfType<Metrology.Cloud_Stuff.CloudFeature>())
                {
                    foreach (var plane in gc.GetClippingPlaneToys())
                    {
                        // A clipping plane without a computable is skipped; a computable of
                        // another type fails the cast.
                        var feat = (GeometryConstruction)plane.MyComputable;
                        if (feat != null)
                        {
                            ((GeometryConstructionBehaviorSettings)feat.Behavior.Settings).AttemptAutoNominalExtract = false;
                        }
                    }
                }

                // Clipping planes on CloudWithInputs toys are handled the same way.
                foreach (var cloud in DataNode.GetDescendentToysOfType<Metrology.Physical_Toys.CloudWithInputs>())
                {
                    foreach (var plane in cloud.GetAllClippingPlaneToys())
                    {
                        // The same cast and null test as for cloud features.
                        var feat = (GeometryConstruction)plane.MyComputable;
                        if (feat != null)
                        {
                            ((GeometryConstructionBehaviorSettings)feat.Behavior.Settings).AttemptAutoNominalExtract = false;
                        }
                    }
                }
            }

            if (existingSchema < 27)
            {
                // schema 27 slot behaviors now use the given cardinal points to define the macro orientation
                // any slot created by fitting with cardinal points previously must be recomputed
                foreach (var geom in DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(geom => geom.GetActualBehavior() is SlotBehavior && geom.GetCardinalPointsBucket() != null))
                {
                    // Each matching slot is marked dirty.
                    ComputeEngine.MarkDirty(geom);
                }
            }

            if (existingSchema < 30)
            {
                // linear dimensions updated to default to True Position (only affects 3d center points)...
                foreach (var lin in DataNode.GetDescendentToysOfType<LinearDimensionFeatureToy>())
                {
                    // Every linear dimension under the data node is marked dirty.
                    ComputeEngine.MarkDirty(lin);
                }
            }

            if (existingSchema < 32)
            {
                // remove all logical nominals via toy pointers
                foreach (var construction in DataNode.GetDescendentToysOfType<Construction>())
                {
                    // Constructions without a nominal are skipped.
                    var nominal = construction.GetNominal();
                    if (nominal != null)
                    {
                        // The computed nominal is compared with the stored nominal.
                        var match = construction.GetComputedNominal();
                        // The nominal is removed only when it is the very same object as the
                        // computed nominal; an equal-looking separate toy is kept.
                        if (match != null && ReferenceEquals(nominal, match))
                        {
                            // The construction's nominal is removed.
                            construction.RemoveNominal();
                        }
                    }
                }
            }

            if (existingSchema < 33)
            {
                // fix up incorrect fit to points and clouds that were actually object axis extractions 
                // with an upstream axis based feature...
                foreach (var action in DataNode.GetDescendentToysOfType<Construction>())
                {
                    // determine if this action is a plane action...
                    var actionBehavior = action.GetActualBehavior();
                    // Only plane constructions are changed.
                    if (actionBehavior is PlaneBehavior pb)
                    {
                        // Every plane whose desired method is FitToPointsAndClouds is switched,
                        // whatever its inputs are.
                        if (pb.DesiredConstructionMethod == ConstructionMethod.FitToPointsAndClouds)
                        {
                            // The method is changed to FromObjectAxis.
                            actionBehavior.DesiredConstructionMethod = ConstructionMethod.FromObjectAxis;
                            // Each switched plane is marked dirty.
                            ComputeEngine.MarkDirty(action);
                        }
                    }
                }
            }

            if (existingSchema < 34)
            {
                // swap width and length on slot toys...
                foreach (var slot in DataNode.GetDescendentToysOfType<SlotToy>())
                {
                    // The geometry is changed in place through this reference.
                    var geo = slot.SlotGeom;
                    // The values are swapped only when width exceeds length. For example, width 5
                    // and length 3 become length 5 and width 3, while equal values stay unchanged.
                    if (geo.Width > geo.Length)
                    {
                        (geo.Length, geo.Width) = (geo.Width, geo.Length);
                    }
                }
            }

            if (existingSchema < 35)
            {
                // schema 35 sets a new construction method (FitToPointsAndClouds) and recalcs all CAD features
                var cadFeatures = DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is CADFeatureBehavior).ToList();
                foreach (var cadFeature in cadFeatures)
                {
                    // Every CAD feature gets the FitToPointsAndClouds desired method.
                    cadFeature.Behavior.DesiredConstructionMethod = ConstructionMethod.FitToPointsAndClouds;
                }

                // The whole list is marked dirty after the method change.
                ComputeEngine.MarkDirty(cadFeatures);
            }

            if (existingSchema < 36)
            {
                // ensure all mesh based toys computed (or not) stretch to fit the extents of the mesh
                var allPhysToys = DataNode.GetDescendentToysOfType<PhysicalToy>().ToList();
                // Each iteration reads and changes only its own toy's geometry.
                Parallel.For(0, allPhysToys.Count, i =>
                {
                    var toy = allPhysToys[i];
                    // The toy's graphical mesh is used as the extent source.
                    var mesh = toy.GraphicalMesh;

                    if (mesh == null)
                    {
                        // A toy without a graphical mesh is skipped.
                        return;
                    }

                    var geom = toy.GetGeometry();

                    if (geom == null)
                    {
                        // A toy without geometry is skipped.
                        return;
                    }

                    // The geometry's extents are stretched to fit the mesh.
                    geom.StretchExtentsToFitMesh(mesh);
                });
            }

            if (existingSchema < 37)
            {
                // schema 37 forces recompute on cad features
                var featurePresetsTemp = DataNode.GetDescendentToysOfType<GeometryConstruction>()
                    .Where(con => con.Behavior is CADFeatureBehavior);

                // All of them are marked dirty at once.
                ComputeEngine.MarkDirty(featurePresetsTemp);
            }

            // Applies only to schemas 35 through 37.
            if (existingSchema < 38 && existingSchema > 34)
            {
                // comparisons now calc on sNom and violation comparisons always defined 
                var comparisons = DataNode.GetDescendentToysOfType<ComparisonToy>();
                // Every comparison under the data node is marked dirty.
                ComputeEngine.MarkDirty(comparisons);
            }

            if (existingSchema < 39)
            {
                // any slots made by extraction test for reasonableness... force recalc
                foreach (var slotProj in DataNode.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>().Where(geomCon => geomCon.Behavior is SlotBehavior).ToList())
                {
                    // Only slots last built by ExtractFromCloud are recomputed.
                    if (slotProj.Behavior.LastConstructionMethod == ConstructionMethod.ExtractFromCloud)
                    {
                        // The matching slot is marked dirty.
                        ComputeEngine.MarkDirty(slotProj);
                    }
                }
            }

            if (existingSchema < 40)
            {
                // schema 40 creates nominals for comparison points
                foreach (var check in DataNode.GetDescendentToysOfType<ComparisonToy>())
                {
                    // Each comparison has two output point features, nominal and actual, and both
                    // get the same treatment.
                    var pointFeature = check.GetOutputPointFeature(PrescribedChild.NominalCompareData);
                    // The feature is computed by the check.
                    pointFeature.MyComputable = check;

                    // Both the last and the desired method are set to SinglePoint.
                    pointFeature.TypedBehavior.LastConstructionMethod = ConstructionMethod.SinglePoint;
                    pointFeature.Behavior.DesiredConstructionMethod = ConstructionMethod.SinglePoint;

                    var input = pointFeature.GetInputBucket();
                    // The input bucket's tag is set to (PrescribedChild)(-1) before the bucket is
                    // deleted below.
                    input.GetFirstHolderOfMe().ChildTag = (PrescribedChild)(-1);

                    // A nominal point is created only when the feature has none.
                    var nomDat = pointFeature.GetNominal();
                    if (nomDat == null)
                    {
                        nomDat = new PointToy();
                        // The new point is set as the feature's nominal.
                        pointFeature.SetNominal(nomDat);
                    }

                    // The nominal is invalidated and handed to the check to compute.
                    nomDat.Valid = false;
                    nomDat.MyComputable = check;

                    // The actual physical toy is created only when missing, and named from the
                    // feature name plus Strings.Actual.
                    var measActual = pointFeature.GetActualPhysicalToy();
                    if (measActual == null)
                    {
                        measActual = pointFeature.GetActualPhysicalToyOrAdd();
                        measActual.Name = $"{pointFeature.Name} {Strings.Actual}";
                    }

                    // Whether existing or newly made, the actual is computed by the feature.
                    measActual.MyComputable = pointFeature;

                    var pointFeature2 = check.GetOutputPointFeature(PrescribedChild.ActualCompareData);
                    // The actual compare feature repeats the nominal feature's steps.
                    pointFeature2.MyComputable = check;

                    // Both methods are set to SinglePoint here as well.
                    pointFeature2.TypedBehavior.LastConstructionMethod = ConstructionMethod.SinglePoint;
                    pointFeature2.Behavior.DesiredConstructionMethod = ConstructionMethod.SinglePoint;

                    var input2 = pointFeature2.GetInputBucket();
                    // Its input bucket gets the same tag before deletion.
                    input2.GetFirstHolderOfMe().ChildTag = (PrescribedChild)(-1);

                    // The nominal variable is reused for the second feature.
                    nomDat = pointFeature2.GetNominal();
                    if (nomDat == null)
                    {
                        nomDat = new PointToy();
                        // The new point is set as the second feature's nominal.
                        pointFeature2.SetNominal(nomDat);
                    }

                    // This nominal is invalidated and bound to the check too.
                    nomDat.Valid = false;
                    nomDat.MyComputable = check;

                    // The actual variable is reused the same way.
                    measActual = pointFeature2.GetActualPhysicalToy();
                    if (measActual == null)
                    {
                        measActual = pointFeature2.GetActualPhysicalToyOrAdd();
                        measActual.Name = $"{pointFeature2.Name} {Strings.Actual}";
                    }

                    // The actual is computed by the second feature.
                    measActual.MyComputable = pointFeature2;

                    // Both input buckets are deleted together.
                    var deletionTracker = PrepareToDelete(new(), new List<Thing> { input, input2 });
                    PerformDeletion(deletionTracker);

                    // The check is marked dirty after both features are rebuilt.
                    ComputeEngine.MarkDirty(check);
                }

                // trash all intersections' saved input points clouds/mesh...
                foreach (var inter in DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is IntersectorBehavior).ToList())
                {
                    // Saved nominals are deleted only when no input is a physical toy and every
                    // construction input has a nominal or computed nominal; the first failing
                    // input ends the scan.
                    var canDeleteSavedNominals = true;
                    foreach (var child in inter.GetInputBucket().GetChildToysAndDrillContainers())
                    {
                        // A physical toy input keeps the saved nominals.
                        if (child is PhysicalToy)
                        {
                            canDeleteSavedNominals = false;
                            // Stops scanning at the first failing input.
                            break;
                        }
                        else if (child is Construction k && k.GetNominalOrComputedNominal() == null)
                        {
                            // A construction input without any nominal also keeps them.
                            canDeleteSavedNominals = false;
                            break;
                        }
                    }

                    var actual = inter.GetActual();
                    // The intersector's actual is renamed to Strings.Intersections.
                    actual.Name = Strings.Intersections;

                    // Only the direct GeometryConstruction children of the actual are renumbered.
                    var kids = actual.GetDirectChildToys().OfType<GeometryConstruction>();
                    // Counts from zero across this intersector's points.
                    var idx = 0;

                    foreach (var intersectionPoint in kids)
                    {
                        // Both the last and the desired method are set to SinglePoint.
                        intersectionPoint.Behavior.LastConstructionMethod = ConstructionMethod.SinglePoint;
                        intersectionPoint.Behavior.DesiredConstructionMethod = ConstructionMethod.SinglePoint;
                        // Post-increment gives the first point index 0, the second index 1, and so
                        // on, after the intersector's name and Strings.Intersection.
                        intersectionPoint.Name = $"{inter.Name} {Strings.Intersection}-{idx++}";

                        var nomp = intersectionPoint.GetNominal();
                        // Only deleted when the input scan above allowed it.
                        if (nomp != null && canDeleteSavedNominals)
                        {
                            // The saved nominal is deleted through its own tracker.
                            var deletionTracker = PrepareToDelete(new(), new List<Thing> { nomp });
                            PerformDeletion(deletionTracker);
                        }

                        var compNom = intersectionPoint.GetComputedNominal();
                        if (compNom is not null)
                        {
                            // A computed nominal is renamed, invalidated and handed to the
                            // intersector.
                            compNom.Name = $"{intersectionPoint.Name} {Strings.Computed_Nominal}";
                            // Invalidated before the recompute.
                            compNom.Valid = false;
                            compNom.MyComputable = inter;
                        }

                        var memExt = intersectionPoint.GetActualPhysicalToy();
                        // The actual is renamed and, below, invalidated and computed by the
                        // intersector.
                        memExt.Name = $"{intersectionPoint.Name} {Strings.Actual}";
                        // Invalidated before the recompute.
                        memExt.Valid = false;
                        memExt.MyComputable = inter;

                        // The point's input bucket, if present, is deleted.
                        var inp = intersectionPoint.GetInputBucket();
                        if (inp is not null)
                        {
                            // Its tag is set to (PrescribedChild)(-1) before deletion, matching
                            // the comparison handling above.
                            inp.GetFirstHolderOfMe().ChildTag = (PrescribedChild)(-1);
                            var deletionTracker = PrepareToDelete(new(), new List<Thing> { inp });
                            // The input bucket is deleted.
                            PerformDeletion(deletionTracker);
                        }

                        // Called once per point, so an intersector with several points is marked
                        // dirty several times.
                        ComputeEngine.MarkDirty(inter);
                    }
                }

                if (DataNode is not null)
                {
                    // Clears the HoldsInputsOrOutputs flag on the data node.
                    DataNode.HoldsInputsOrOutputs = false;
                }

                {
                    // A set keeps each cloud-to-CAD or mesh alignment only once.
                    var redos = new HashSet<Thing>(DataNode.GetDescendentToysOfType<Alignment>().Where(al => al.Behavior is AlignmentCloudToCADOrMesh));
                    // All of those alignments are marked dirty.
                    ComputeEngine.MarkDirty(redos);
                }
            }

            if (existingSchema < 41)
            {
                // frames fixup
                var frameWiz = new HashSet<Thing>(DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is FrameWizardBehavior));
                // Passed as a set, so each construction is marked once.
                ComputeEngine.MarkDirty(frameWiz);
            }

            if (existingSchema < 42)
            {
                // fix alignment rel inputs
                var alRel = new HashSet<Thing>(DataNode.GetDescendentToysOfType<Alignment>().Where(al => al.Behavior is AlignmentRelationship));
                // Passed as a set as well.
                ComputeEngine.MarkDirty(alRel);
            }

            if (existingSchema < 43)
            {
                // flag extraction output clouds as error clouds
                foreach (var cloud in DataNode.GetDescendentToysOfType<Metrology.Physical_Toys.Cloud>().Where(e => e.GetFirstHolderOfMe().ChildTag == PrescribedChild.ExtractionOutput))
                {
                    // Those clouds become Error clouds.
                    cloud.CloudType = CloudType.Error;
                }
            }

            if (existingSchema < 44)
            {
                // mesh maker updated to default quads...
                {
                    // Each group is scoped in its own braces so every redos variable is separate.
                    var redos = DataNode.GetDescendentToysOfType<MeshMaker>();
                    // Every mesh maker under the data node is marked dirty.
                    ComputeEngine.MarkDirty(redos);
                }

                // recompute all constructions...
                {
                    var redos = DataNode.GetDescendentToysOfType<Construction>();
                    // Every construction under the data node is marked dirty.
                    ComputeEngine.MarkDirty(redos);
                }

                // recompute scalebars
                {
                    var redos = DataNode.GetDescendentToysOfType<ScaleBarToy>();
                    // Every scale bar is marked dirty.
                    ComputeEngine.MarkDirty(redos);
                }

                // recompute comparisons
                {
                    var redos = DataNode.GetDescendentToysOfType<ComparisonToy>();
                    // Every comparison is marked dirty.
                    ComputeEngine.MarkDirty(redos);
                }
                // Point projectors get their actual relinked where needed, and all their actual
                // points are rebound to them.
                foreach (var point in DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is PointProjectorBehavior).ToList())
                {
                    var act = point.GetActual();
                    // An actual with no holders is linked back to the Actual prescribed cubby in
                    // both directions: the holder list and the cubby's data.
                    if (act.WhoHoldsMe.Count == 0)
                    {
                        var cub = point.GetPrescribedChild(PrescribedChild.Actual);
                        // The cubby is added to the actual's holder list.
                        act.WhoHoldsMe.Add(cub);
                        // The cubby's data points back at the actual.
                        cub.Data = act;
                    }

                    // Every direct PointToy under the actual is then computed by the projector.
                    foreach (var point2 in act.GetDirectChildToys().OfType<PointToy>().ToList())
                    {
                        // The point's computable is set to the projector.
                        point2.MyComputable = point;
                    }
                }
            }

            if (existingSchema < 45)
            {
                // fix gdtcheck fit plane to lead line provider so the actual extension is used when extracting out of the cloud. 
                var redos = DataNode.GetDescendentToysOfType<GDTCheckToy>();
                foreach (var gdt in redos)
                {
                    // Each check is marked dirty.
                    ComputeEngine.MarkDirty(gdt);
                }
            }

            if (existingSchema < 47)
            {
                {
                    // fix tol vectors on some scc...
                    var redos = DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is FrameWizardBehavior).ToList();
                    // The whole list is marked dirty at once.
                    ComputeEngine.MarkDirty(redos);
                }

                {
                    // fix default alignment settings
                    var redos = DataNode.GetDescendentToysOfType<Alignment>().Where(align => align.Behavior is AlignmentFrameToFrame).ToList();
                    // The whole list is marked dirty at once.
                    ComputeEngine.MarkDirty(redos);
                }
            }

            if (existingSchema < 48)
            {
                // recalc point features that are computed from extracted objects...
                var pointers = DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is PointBehavior bov && bov.EvaluatesToMethod(ConstructionMethod.ExtractFromCloud)).ToList();
                // All of them are marked dirty.
                ComputeEngine.MarkDirty(pointers);
            }

            if (existingSchema < 49)
            {
                // recalc line features that are computed from axis features...
                var axisLineConstructions = DataNode.GetDescendentToysOfType<Construction>().Where(con => con.Behavior is LineBehavior bov && bov.EvaluatesToMethod(ConstructionMethod.FromObjectAxis)).ToList();
                // All of them are marked dirty.
                ComputeEngine.MarkDirty(axisLineConstructions);
            }

            if (existingSchema < 50)
            {
                // schema 50 recalcs all angular dims...
                var linDims = DataNode.GetDescendentToysOfType<AngularDimensionFeatureToy>();
                foreach (var ad in linDims)
                {
                    // Each angular dimension is marked dirty.
                    ComputeEngine.MarkDirty(ad);
                }
            }

            if (existingSchema < 51)
            {
                // clouds inside cross sections without contributors get the cross section slice as contributor
                foreach (var cloud in Root.Data.GetDescendentToysOfType<Metrology.Physical_Toys.Cloud>())
                {
                    // Computed outputs and the slices themselves are excluded.
                    if (!cloud.IsComputedOutput && cloud.GetFirstHolderOfMe().ChildTag != PrescribedChild.CrossSectionSlice)
                    {
                        // Only clouds with no contributors at all are given one.
                        if (!cloud.GetContributors().Any())
                        {
                            // Clouds outside any cross section cut are left without a contributor.
                            var m = cloud.GetFirstInstanceOfTypeInFirstPathToRoot<CrossSectionCutToy>();
                            if (m != null)
                            {
                                var cloudSlice = m.GetCloudSlice();
                                // The enclosing cut's slice becomes the cloud's contributor.
                                cloud.SetContributor(cloudSlice);
                            }
                        }
                    }
                }
            }

            if (existingSchema < 52)
            {
                // make computable connections on actuals, provided the ones from vector groups aren't broken, somehow
                foreach (var cross in Root.Data.GetDescendentToysOfType<CrossSectionCutToy>())
                {
                    // The slice and the vector group of every cut are bound to that cut as their
                    // computable.
                    cross.GetCloudSlice().MyComputable = cross;
                    cross.GetVectorGroup().MyComputable = cross;
                }
            }

            if (existingSchema < 53)
            {
                // A set, so a toy matched by more than one rule is marked dirty only once.
                var redone = new HashSet<Thing>();
                var computables = Root.Data.GetDescendentToysOfType<IComputable>();
                // Alignment has its own saved schema, separate from existingSchema; alignments are
                // included only when that number is below 3.
                if (s.GetSavedSchema(typeof(Alignment)) < 3)
                {
                    // Adds every alignment among the computables.
                    redone.UnionWith(computables.OfType<Alignment>());
                }

                // Comparisons are always included in this block.
                redone.UnionWith(computables.OfType<ComparisonToy>());
                // Constructions are always included in this block.
                redone.UnionWith(computables.OfType<Construction>());

                // One MarkDirty call covers the whole set.
                ComputeEngine.MarkDirty(redone);
            }

            if (existingSchema < 55)
            {
                // all pattern toys with gd&t checks to recompute since we do not back up the evidence of what data is evaluated...
                foreach (var pat in Root.Data.GetDescendentToysOfType<PatternToy>().Where(patternToy => patternToy.GetDescendentToysOfType<GDTCheckToy>().Any()))
                {
                    // Each such pattern is marked dirty.
                    ComputeEngine.MarkDirty(pat);
                }
            }

            if (existingSchema < 57)
            {
                // set all mesh maker data based on average edge length
                var meshMakers = Root.Data.GetDescendentToysOfType<MeshMaker>();
                foreach (var meshMaker in meshMakers)
                {
                    double edgeLength;
                    // Settings are derived from the mesh maker's data with no cancellation.
                    try
                    {
                        // Fills the generator settings that are read below.
                        meshMaker.DetermineSettingsFromData(CancellationToken.None);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged with the mesh maker's name.
                        logger.Error($"Error attempting to determine Average Edge Length for MeshMaker {meshMaker.Name}", ex);
                        // The exception is rethrown, so a failure here aborts the whole load.
                        throw;
                    }
                    // Read after DetermineSettingsFromData has filled the settings.
                    edgeLength = meshMaker.Settings.GeneratorSettings.AverageEdgeLength;
                    // When the edge length reaches the smallest hole diameter, the diameter is
                    // raised to 110 percent of the edge length. For example, an edge of 2.0 with a
                    // hole of 1.5 gives a hole of 2.2.
                    if (edgeLength >= meshMaker.Settings.GeneratorSettings.SmallestHoleDiameter)
                    {
                        meshMaker.Settings.GeneratorSettings.SmallestHoleDiameter = edgeLength + edgeLength * .1;
                    }
                }
                // Every mesh maker is marked dirty after its settings change.
                ComputeEngine.MarkDirty(meshMakers);
            }

            if (existingSchema < 58)
            {
                // renaming child tags for parent features
                foreach (var run in Root.GetAllDescendents())
                {
                    // Only cubbies whose parent is a Node held under the ParentFeatures tag are
                    // retagged.
                    if (run.Parent is Node parentNode)
                    {
                        if (parentNode.GetFirstHolderOfMe().ChildTag == PrescribedChild.ParentFeatures)
                        {
                            PrescribedChild newType;
                            // Maps each old tag to its new one; any other tag in such a node
                            // throws ArgumentException and aborts the load.
                            switch (run.ChildTag)
                            {
                                case PrescribedChild.Planes:
                                    newType = PrescribedChild.StartPoint;
                                    // The cubby's data is cast to GeometryConstruction.
                                    var startPointConstruction = (GeometryConstruction)run.Data;
                                    // A single-point start point is switched to ObjectMidPoint and
                                    // recomputed; other start points only get the new tag.
                                    if (startPointConstruction.Behavior is PointBehavior pb && pb.DesiredConstructionMethod == ConstructionMethod.SinglePoint)
                                    {
                                        pb.DesiredConstructionMethod = ConstructionMethod.ObjectMidPoint;
                                        // Only the switched construction is marked dirty.
                                        ComputeEngine.MarkDirty(startPointConstruction);
                                    }

                                    // The Planes tag becomes StartPoint.
                                    break;
                                case PrescribedChild.PolarCenter:
                                    // PolarCenter also becomes StartPoint.
                                    newType = PrescribedChild.StartPoint;
                                    break;
                                case PrescribedChild.ActualPointInputBucket:
                                    // ActualPointInputBucket becomes MeasurementPoint.
                                    newType = PrescribedChild.MeasurementPoint;
                                    break;
                                case PrescribedChild.CrossSectionVectors:
                                    // CrossSectionVectors becomes ReferencedElement.
                                    newType = PrescribedChild.ReferencedElement;
                                    break;
                                default:
                                    throw new ArgumentException();
                            }
                            // Only the tag changes; the cubby stays where it is.
                            run.ChildTag = newType;
                        }
                    }
                }
            }

            if (existingSchema < 59)
            {
                // last ran the great upgrade, prescribed children to blurs
                var toDitch = new List<Toy>(Root.GetDescendentToysOfType<InclusionToy>());
                // Every InclusionToy under Root is removed first.
                RemoveToys(toDitch);

                foreach (var perim in Root.GetDescendentToysOfType<PerimeterToy>())
                {
                    // The points of the first additive perimeter are read before the old toy is
                    // removed; only that perimeter is carried over.
                    var pts = perim.AdditivePerimeters[0].Points;

                    var oldCubby = perim.GetFirstHolderOfMe();
                    var holder = oldCubby.Parent;
                    // The position is recorded so the new feature can go right after the old
                    // cubby.
                    var indexOfOldCubby = holder.Children.IndexOf(oldCubby);

                    // The new feature keeps the perimeter's name.
                    var neue = new PerimeterFeature { Name = perim.Name };

                    var newCubby = new Cubby(neue);
                    // The new cubby is inserted right after the old one; the name is augmented if
                    // needed.
                    holder.InsertChildAugmentToyNameIfNeeded(indexOfOldCubby + 1, newCubby, out var ignore);
                    // Required children are created so that the actual and the inputs bucket
                    // exist.
                    neue.MakeRequiredChildren();

                    // The new feature's actual is fetched before the old cubby is removed.
                    var newActual = neue.GetActual();
                    // The old cubby is removed from its parent.
                    RemoveCubby(oldCubby);

                    // Any remaining holders of the old perimeter now hold the new feature's
                    // actual.
                    ReplaceToyKeepingExistingHolders(perim, newActual, ToySwapChildrenAction.A_New_Context_Copy);
                    // Registered so references to the perimeter resolve to that actual.
                    s.RegisterSwappedObject(perim, newActual);

                    var inputsBucket = neue.GetInputsBucket();
                    // Every carried-over point is added to the inputs bucket, and each one is
                    // named "Pt1".
                    foreach (var pt in pts)
                    {
                        AddPoint(inputsBucket, "Pt1", pt);
                    }
                }
            }

            if (existingSchema < 60)
            {
                // recomputes all the point clouds based dims due to the change in measuring tech...
                var angDims = Root.GetDescendentToysOfType<AngularDimensionFeatureToy>();
                // All angular dimensions are marked dirty.
                ComputeEngine.MarkDirty(angDims);

                var linDims = Root.GetDescendentToysOfType<LinearDimensionFeatureToy>();
                // All linear dimensions are marked dirty too.
                ComputeEngine.MarkDirty(linDims);
            }

            if (existingSchema < 61)
            {
                // need to mark constructions that derive from center point constructions without having their own logic in place for this...
                var pointConstructions = Root.GetDescendentToysOfType<Construction>().Where(con => con.GetActualBehavior() is PointBehavior);
                // All of them are marked dirty.
                ComputeEngine.MarkDirty(pointConstructions);
            }

            if (existingSchema < 62)
            {
                // schema 62 changes models from a single cad to a dictionary of cad models for multibody capabilities 
                foreach (var phys in Root.GetDescendentToysOfType<PhysicalToy>().ToList())
                {
                    // The old single CAD child is the one tagged MainModelTag.
                    var oldRep = phys.Children.FirstOrDefault(cub => cub.ChildTag == PrescribedChild.MainModelTag);
                    if (oldRep != null)
                    {
                        // The child's data is cast to CADToy.
                        var oldChild = (CADToy)oldRep.Data;
                        // The old child is recorded as the model info, then detached and removed
                        // from the toy.
                        phys.SetCadModelInfo(oldChild);
                        // Detached with a null second argument, unlike the other detach calls,
                        // which pass this building.
                        oldRep.DetachToy(true, null);
                        // The old child is removed from the toy.
                        phys.RemoveChild(oldRep);
                    }
                    else
                    {
                        // Without that child, the model info is built from the toy's current CAD
                        // toy and element paths.
                        phys.SetCadModelInfo(phys.GetCADToy(), phys.ElementPaths);
                    }
                }
            }

            if (existingSchema < 63)
            {
                // schema 63 fixed the gdt check plane stuff... recalc'em
                ComputeEngine.MarkDirty(Root.GetDescendentToysOfType<GeometryConstructionGDTCheck>());
            }

            if (existingSchema < 64)
            {
                // eliminate old weight toys and recalc their parents
                var oldWeights = Root.GetDescendentToysOfType<WeightToy_Old>();
                foreach (var oldWeight in oldWeights)
                {
                    // Collects the nearest Alignment above each holder of the weight's grandparent
                    // toy, skipping holders with none.
                    var featureOwners = ((Toy)oldWeight.GetParent().GetParent()).GetWhoHoldsMe().Select(c => c.GetFirstInstanceOfTypeInFirstPathToRoot<Alignment>()).Where(a => a is not null).ToList();

                    Toy toy;

                    // Linear-angular weights convert through their own method.
                    if (oldWeight is WeightToyLinearAngular_Old linAng)
                    {
                        // The alignments found above are passed to the conversion.
                        toy = linAng.ConvertToNewWeightToyType(featureOwners);
                    }
                    else
                    {
                        // Any other old weight is cast to WeightToyVector_Old before conversion.
                        toy = ((WeightToyVector_Old)oldWeight).ConvertToNewWeightToyType(featureOwners);
                    }

                    // The converted toy keeps the old weight's name.
                    toy.Name = oldWeight.Name;

                    // The new toy takes the old weight's place in every holder.
                    ReplaceToyKeepingExistingHolders(oldWeight, toy, ToySwapChildrenAction.A_New_Context_Copy);
                    // Registered so references to the old weight resolve to the new one.
                    s.RegisterSwappedObject(oldWeight, toy);
                }
            }

            if (existingSchema < 65)
            {
                // schema 65 all angular dimensions get baseline around zero...
                var angDimsType = Root.GetDescendentToysOfType<AngularDimensionFeatureToy>();
                // All of them are marked dirty.
                ComputeEngine.MarkDirty(angDimsType);
            }

            if (existingSchema < 66)
            {
                // weights are now parenting to the root of the SPC data... reparent them from external variables
                var weights = Root.GetDescendentToysOfType<WeightToy>();
                // First throws if the data root has no SPCControlNode child, which aborts the
                // load.
                var holder = (SPCControlNode)Root.Data.Children.First(c => c.Data is SPCControlNode).Data;

                foreach (var weight in weights)
                {
                    // The weight's current holder cubby.
                    var oldPlace = weight.GetFirstHolderOfMe();
                    // Looks for the cubby in the control context that corresponds to the weight's
                    // current place.
                    var newHome = GetEquivalentCubbyForContext(oldPlace, holder);

                    // Nothing happens when no equivalent exists or when the weight already sits in
                    // it.
                    if (!ReferenceEquals(newHome, oldPlace) && newHome is not null)
                    {
                        // The toy in the equivalent cubby takes over from the weight.
                        var newToy = newHome.GetToy();

                        // The weight's holders now hold that toy.
                        ReplaceToyKeepingExistingHolders(weight, newToy, ToySwapChildrenAction.A_New_Context_Copy);
                        // Registered so references to the weight resolve to that toy.
                        s.RegisterSwappedObject(weight, newToy);
                        // The old place is marked dirty.
                        oldPlace.MarkDirty();
                    }
                }
            }

            if (existingSchema < 67)
            {
                // schema 67 updates all connections...
                var cloudFeatures = Root.GetDescendentToysOfType<Metrology.Cloud_Stuff.CloudFeature>();

                // Collects every toy created or retargeted in this block so all can be marked
                // dirty at the end.
                var newToys = new List<Thing>();

                foreach (var feat in cloudFeatures)
                {
                    // The helper swaps the feature out and registers the swap.
                    var cloudWithInputs = MakeCloudWithInputsFromCloudFeature(feat);
                    // The new CloudWithInputs is tracked.
                    newToys.Add(cloudWithInputs);
                }

                // The cloud list is read after the feature conversions above.
                var targetClouds = Root.GetDescendentToysOfType<Metrology.Physical_Toys.Cloud>();
                foreach (var tc in targetClouds)
                {
                    // Only clouds typed MeasuredCloud are converted.
                    if (tc.CloudType == CloudType.MeasuredCloud)
                    {
                        // An exact type check: CloudWithInputs itself is skipped, but a derived
                        // type is still converted.
                        if (tc.GetType() != typeof(Metrology.Physical_Toys.CloudWithInputs))
                        {
                            // The helper builds a scan pass and registers its swaps.
                            var replacement = MakeScanPassFromMeasuredCloud(tc);
                            // The scan pass is tracked.
                            newToys.Add(replacement);
                        }
                    }
                }

                var cloudToClouds = Root.GetDescendentToysOfType<CloudToCloudAlignmentToy>();

                var alignments = Root.GetDescendentToysOfType<Alignment>();

                // Each cloud-to-cloud alignment first updates its clouds.
                foreach (var c2c in cloudToClouds)
                {
                    // Runs before the moving and fixed clouds are read.
                    c2c.UpdateCloudsForSchemaChange();

                    var movingCloud = c2c.GetMovingCloud();
                    var fixedCloud = c2c.GetFixedCloud();

                    // Alignments missing either cloud are left as they are.
                    if (movingCloud is not null && fixedCloud is not null)
                    {
                        var movingInstruments = movingCloud.GetContributors();
                        var fixedInstruments = fixedCloud.GetContributors();

                        // Only when both clouds have exactly one contributor and it is the same
                        // object is the moving side given its own instrument. For example, two
                        // clouds both fed by one scanner qualify, while a cloud with two
                        // contributors does not.
                        if (movingInstruments.Count == 1 && fixedInstruments.Count == 1 && ReferenceEquals(movingInstruments.First(), fixedInstruments.First()))
                        {
                            // The shared contributor must be an Instrument.
                            if (movingInstruments.First() is Instrument sharedInstrument)
                            {
                                var parent = sharedInstrument.GetParent();

                                // this will be placed at the same DOF as the old instrument, which will leave whatever was empty empty...
                                var copy = new Instrument(sharedInstrument);
                                // The copy is added under the same parent and with the same name
                                // as the original.
                                var addedInstrument = (Instrument)AddInstrument(parent, sharedInstrument.Name, copy).GetToy();

                                // Only a moving cloud with inputs has scan passes to retarget.
                                if (movingCloud is Metrology.Physical_Toys.CloudWithInputs withInputs)
                                {
                                    // Every input scan pass of the moving cloud switches to the
                                    // new instrument.
                                    var scanPasses = withInputs.GetInputScanPasses();

                                    foreach (var sp in scanPasses)
                                    {
                                        // The scan pass now uses the added instrument.
                                        sp.SetInstrument(addedInstrument);
                                        newToys.Add(sp);
                                    }

                                    // The first scan pass's adjustment transform is used; with no
                                    // scan passes it is null and nothing is transformed below.
                                    var hasXform = scanPasses.FirstOrDefault()?.AdjustmentTransform;
                                    if (hasXform != null)
                                    {
                                        // Wrapped in a new NScalingTransform before being used
                                        // below.
                                        hasXform = new NScalingTransform(hasXform);
                                    }

                                    // Collects the plane constructions held in the moving cloud's
                                    // clipping plane bucket.
                                    var thePlaneFeatures = withInputs.GetClippingPlaneBucket().GetChildToysOfTypeAndDrillContainers<GeometryConstruction>().Where(con => con.GetActualBehavior() is PlaneBehavior).ToList();

                                    // Clouds feeding those planes have their upstream scan passes
                                    // retargeted as well.
                                    foreach (var clp in thePlaneFeatures.SelectMany(feat => feat.GetInputBucket().GetChildToysOfTypeAndDrillContainers<Metrology.Physical_Toys.Cloud>()))
                                    {
                                        if (clp is Metrology.Physical_Toys.CloudWithInputs clpWithInputs)
                                        {
                                            // Walks the upstream inputs of each cloud with inputs.
                                            foreach (var input in clpWithInputs.GetUpstreamInputs(false))
                                            {
                                                if (input is Metrology.Cloud_Stuff.ScanPassToy scanPassInput)
                                                {
                                                    if (hasXform is not null)
                                                    {
                                                        // Each scan pass gets its own new NScalingTransform
                                                        // built from the first scan pass's transform.
                                                        scanPassInput.AdjustmentTransform = new NScalingTransform(hasXform);
                                                    }

                                                    // The scan pass also moves to the added instrument.
                                                    scanPassInput.SetInstrument(addedInstrument);
                                                    newToys.Add(scanPassInput);
                                                }
                                            }
                                        }
                                    }

                                    // Target inputs of the same planes follow the same rule.
                                    foreach (var feat in thePlaneFeatures)
                                    {
                                        // Every TargetToy among each plane's inputs is visited.
                                        foreach (var targ in feat.GetInputBucket().GetChildToysOfTypeAndDrillContainers<TargetToy>())
                                        {
                                            foreach (var ob in targ.GetObservations())
                                            {
                                                // Every observation of the target moves to the added
                                                // instrument.
                                                ob.SetInstrument(addedInstrument);
                                                if (hasXform != null && ob is ObservationXyz xyz)
                                                {
                                                    // The measurement is transformed as a point, and
                                                    // only when it is valid.
                                                    if (xyz.Measurement.IsValid())
                                                    {
                                                        xyz.Measurement = hasXform * xyz.Measurement;
                                                    }

                                                    if (xyz.ApproachDirection.IsValid())
                                                    {
                                                        // Directions go through MultiplyRot, so only the
                                                        // rotation part of the transform applies.
                                                        xyz.ApproachDirection = hasXform.MultiplyRot(xyz.ApproachDirection);
                                                    }

                                                    if (xyz.ProbingDirection.IsValid())
                                                    {
                                                        // The probing direction is treated the same way.
                                                        xyz.ProbingDirection = hasXform.MultiplyRot(xyz.ProbingDirection);
                                                    }
                                                }
                                            }

                                            // The target is tracked for the recompute.
                                            newToys.Add(targ);
                                        }
                                    }
                                }

                                // Every other alignment that reads the moving cloud gains the
                                // added instrument if it lacks it.
                                foreach (var alignment in alignments)
                                {
                                    // Cloud-to-cloud alignments are skipped in this loop.
                                    if (alignment is not CloudToCloudAlignmentToy)
                                    {
                                        if (alignment.GetInputClouds().Contains(movingCloud))
                                        {
                                            // Checked first so the instrument is not added twice.
                                            if (!alignment.GetInstruments().Contains(addedInstrument))
                                            {
                                                // Added in a new cubby under the alignment's
                                                // instruments bucket.
                                                alignment.GetInstrumentsBucket().AddChild(new Cubby(addedInstrument), true, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // One MarkDirty call covers every toy gathered in this block.
                ComputeEngine.MarkDirty(newToys);
            }

            if (existingSchema < 68)
            {
                // convert frozen state plays to plays with an input bucket...
                foreach (var play in Root.GetDescendentToysOfType<PlayFrozenState>())
                {
                    // The holder is taken before the swap so it can be marked dirty at the end.
                    var holderOfMe = play.GetFirstHolderOfMe();
                    // The frozen data is read before its placeholder child is removed.
                    var frozenInput = play.GetData();
                    // The DataRegion placeholder is detached and removed before the swap.
                    var parentPlaceHolder = play.GetPrescribedChild(PrescribedChild.DataRegion);

                    // Detached with this building as the second argument.
                    parentPlaceHolder.DetachToy(true, this);
                    // The placeholder is removed from the old play.
                    play.RemoveChild(parentPlaceHolder);

                    // The new play keeps the old name and display name.
                    var neuePlay = new PlayFrozenStateWithInputBucket { Name = play.Name, DisplayName = play.DisplayName };
                    // The new play takes the old play's place in every holder.
                    ReplaceToyKeepingExistingHolders(play, neuePlay, ToySwapChildrenAction.A_New_Context_Copy);
                    // Registered so references to the old play resolve to the new one.
                    s.RegisterSwappedObject(play, neuePlay);
                    // A fresh DataRegion is created on the new play.
                    neuePlay.GetPrescribedChildOrAdd(PrescribedChild.DataRegion);
                    // The frozen data is placed in that region inside a new cubby.
                    neuePlay.GetData().AddChild(new Cubby(frozenInput), true, true);
                    // The old holder is marked dirty.
                    holderOfMe.MarkDirty();
                }
            }

            if (existingSchema < 69)
            {
                // data migrated to data node with broken callbacks.
                var allPhysicalToys = Root.GetDescendentToysOfType<PhysicalToy>();
                // Not materialized, so the query is evaluated again for each toy that needs it.
                var allCloudWithInputss = Root.GetDescendentToysOfType<Metrology.Physical_Toys.CloudWithInputs>();

                foreach (var phys in allPhysicalToys)
                {
                    // Only toys computed by a cloud feature or a cloud bundle are changed.
                    var oldComputable = phys.MyComputable;

                    if (oldComputable is Metrology.Cloud_Stuff.CloudFeature || oldComputable is CloudBundle)
                    {
                        var name = ((Toy)oldComputable).Name;
                        // The computable is matched by name against the existing clouds with
                        // inputs.
                        var sameNamedClouds = allCloudWithInputss.Where(cld => cld.Name == name).ToList();
                        // Exactly one same-named cloud must exist. For example, two clouds both
                        // named like the feature leave the computable null, and so do none.
                        if (sameNamedClouds.Count == 1)
                        {
                            // The single match becomes the toy's computable.
                            phys.MyComputable = sameNamedClouds[0];
                        }
                        else
                        {
                            // Zero or several matches clear the computable.
                            phys.MyComputable = null;
                        }
                    }
                }
            }

            #endregion

            #region Category Four: Basta

            // ScanPassToy has its own saved schema, checked separately from existingSchema.
            if (s.GetSavedSchema(typeof(ScanPassToy)) < 3)
            {
                // Every scan pass under Root is selected.
                var toRedo = Root.GetDescendentToysOfType<ScanPassToy>();
                // All of them are marked dirty.
                ComputeEngine.MarkDirty(toRedo);
            }

            #endregion

            // all of these operations have been completed...
            ComputeEngine.DemandSweep();

            #region Helpers
            // Returns true only when the feature has input toys, the second item of
            // GetNominalAndActualToys yields points, and all their target offsets reduce to one
            // distinct nonzero value. For example, offsets 2, 2, 2 give true, while 0, 0 or 1, 2
            // give false.
            static bool FeatureHasInputPointsWithSingleNonZeroPlanarOffsetValue(GeometryConstruction feat)
            {
                var inputBucket = feat.GetInputBucket();
                // The null-conditional leaves toys null when there is no input bucket.
                var toys = inputBucket?.GetChildToysAndDrillContainers();
                if (!toys.HasElements())
                {
                    // No input toys means the feature does not qualify.
                    return false;
                }

                // Splits the inputs into a tuple; only Item2 is read below.
                var nominalAndActualToys = toys.GetNominalAndActualToys();

                // Points are taken directly or reduced from the toys in Item2.
                var pointsOrClouds = nominalAndActualToys.Item2.ExtractPointsOrReduciblePoints();

                if (!pointsOrClouds.HasElements())
                {
                    // No points means the feature does not qualify.
                    return false;
                }

                // Distinct leaves one entry per different offset value.
                var values = pointsOrClouds.Select(bnz => bnz.GetTargetOffset()).Distinct().ToList();

                // More than one distinct value, or a single zero, means the feature does not
                // qualify.
                if (values.Count != 1 || values[0] == 0)
                {
                    return false;
                }

                return true;
            }

            // Replaces a cloud feature and its output cloud with one CloudWithInputs, so
            // references to either resolve to the same new toy; the feature's DataNub cubby is
            // then removed.
            Metrology.Physical_Toys.CloudWithInputs MakeCloudWithInputsFromCloudFeature(Metrology.Cloud_Stuff.CloudFeature cloudFeature)
            {
                // remove the quickmesh toy...
                var quickMesh = cloudFeature.GetQuickMesh();

                if (quickMesh != null)
                {
                    // Removes the quick mesh toy.
                    RemoveToy(quickMesh);
                }

                // The voxel size is used only when Voxelize is set; otherwise 0.0 is passed.
                var neue = new Metrology.Physical_Toys.CloudWithInputs(cloudFeature.Name, cloudFeature.Voxelize ? cloudFeature.VoxelSize : 0.0, SettingsBucket.PreserveRawDataOnSave);

                // The clipping plane offset, locked flag and frozen flag are copied.
                neue.ClippingPlaneOffset = cloudFeature.ClippingPlaneOffset;
                neue.Locked = cloudFeature.Locked;
                neue.IsFrozen = cloudFeature.IsFrozen;

                // The feature's children transfer to the new cloud.
                ReplaceToyKeepingExistingHolders(cloudFeature, neue, ToySwapChildrenAction.TransferThemToNew);
                // Registered so references to the feature resolve to the new cloud.
                s.RegisterSwappedObject(cloudFeature, neue);

                // The output cloud is read from the old feature after the swap.
                var outputCloud = cloudFeature.GetOutputCloud();
                // The output cloud's color is copied to the new cloud.
                neue.ObjectColor = outputCloud.ObjectColor;

                // A second swap: holders of the output cloud now also point at the new cloud.
                ReplaceToyKeepingExistingHolders(outputCloud, neue, ToySwapChildrenAction.A_New_Context_Copy);
                // Registered so references to the output cloud resolve to the same new cloud.
                s.RegisterSwappedObject(outputCloud, neue);

                // delete the holder, no users should exist as of version earlier than 22...
                var cub = cloudFeature.GetPrescribedChild(PrescribedChild.DataNub);
                // Removes the DataNub cubby.
                RemoveCubby(cub);

                return neue;
            }

            // Mirrors the cloud feature helper for bundles, where the voxel-reduced cloud is
            // optional.
            Metrology.Physical_Toys.CloudWithInputs MakeCloudWithInputsFromCloudBundle(CloudBundle cloudBundle)
            {
                // The voxel size is used only when CreateVoxelizedCloud is set; otherwise 0.0 is
                // passed.
                var neue = new Metrology.Physical_Toys.CloudWithInputs(cloudBundle.Name, cloudBundle.CreateVoxelizedCloud ? cloudBundle.VoxelCloudVoxelSize : 0.0, SettingsBucket.PreserveRawDataOnSave);

                // The clipping plane offset, locked flag and frozen flag are copied.
                neue.ClippingPlaneOffset = cloudBundle.ClippingPlaneOffset;
                neue.Locked = cloudBundle.Locked;
                neue.IsFrozen = cloudBundle.IsFrozen;

                // The bundle's children transfer to the new cloud.
                ReplaceToyKeepingExistingHolders(cloudBundle, neue, ToySwapChildrenAction.TransferThemToNew);
                // Registered so references to the bundle resolve to the new cloud.
                s.RegisterSwappedObject(cloudBundle, neue);

                var voxelReducedCloud = cloudBundle.GetVoxelReducedCloud();
                // Without a voxel-reduced cloud, the color is not copied and the DataNub cubby is
                // kept.
                if (voxelReducedCloud != null)
                {
                    // The reduced cloud's color is copied to the new cloud.
                    neue.ObjectColor = voxelReducedCloud.ObjectColor;

                    // Holders of the reduced cloud now point at the new cloud.
                    ReplaceToyKeepingExistingHolders(voxelReducedCloud, neue, ToySwapChildrenAction.A_New_Context_Copy);
                    // Registered so references to the reduced cloud resolve to the new cloud.
                    s.RegisterSwappedObject(voxelReducedCloud, neue);

                    // delete the holder, no users should exist as of version earlier than 22...
                    var cub = cloudBundle.GetPrescribedChild(PrescribedChild.DataNub);
                    // Removes the DataNub cubby.
                    RemoveCubby(cub);
                }
                return neue;
            }

            // Builds a ScanPassToy from a measured cloud toy. Where it goes depends on the toy's
            // grandparent; its chunks are rebuilt from whichever CloudData type the toy holds.
            ScanPassToy MakeScanPassFromMeasuredCloudToy(MeasuredCloudToy mct)
            {
                // The grandparent decides where the new scan pass ends up.
                var parent = mct.GetParent().GetParent();
                // The instrument slot is cast the same way as in the cloud migration.
                var instrument = (Instrument)mct.GetPrescribedChildsToy(PrescribedChild.Instrument);

                ScanPassToy neue;

                // Under a cloud with inputs, the scan pass simply replaces the toy in place.
                if (parent is Metrology.Physical_Toys.CloudWithInputs)
                {
                    // is just a memex that landed in a normal cloud...  back to existing parent...
                    neue = new ScanPassToy(mct.Name, false, ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration());
                    // The scan pass uses the toy's instrument.
                    neue.SetInstrument(instrument);

                    // The scan pass takes the toy's place in every holder.
                    ReplaceToyKeepingExistingHolders(mct, neue, ToySwapChildrenAction.C_Distinct_Context_Copy);
                    // Registered so references to the toy resolve to the scan pass.
                    s.RegisterSwappedObject(mct, neue);
                }
                else if (parent is Construction && parent.GetParent() is Toy parentToy && parentToy.GetFirstHolderOfMe().ChildTag == PrescribedChild.ExtractionInputBucket)
                {
                    // there is no place to put this value anywhere, so we need to build the structure for it
                    var cloudWithInputs = new Metrology.Physical_Toys.CloudWithInputs(Strings.Cloud + 1, 0.0, SettingsBucket.PreserveRawDataOnSave);
                    // Creates the new cloud's required children before the scan pass is added.
                    cloudWithInputs.MakeRequiredChildren();

                    // The new cloud, not the scan pass, takes the toy's place.
                    ReplaceToyKeepingExistingHolders(mct, cloudWithInputs, ToySwapChildrenAction.C_Distinct_Context_Copy);
                    // References to the toy resolve to the new cloud.
                    s.RegisterSwappedObject(mct, cloudWithInputs);

                    // The scan pass is created inside the new cloud.
                    neue = (ScanPassToy)AddScanPass(cloudWithInputs, mct.Name, instrument).Data;
                }
                else
                {
                    // there is no place to put this value anywhere, so we need to build the structure for it
                    neue = new ScanPassToy(mct.Name, false, ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration());
                    // Every other case matches the first branch.
                    neue.SetInstrument(instrument);

                    // The scan pass takes the toy's place in every holder.
                    ReplaceToyKeepingExistingHolders(mct, neue, ToySwapChildrenAction.C_Distinct_Context_Copy);
                    // Registered so references to the toy resolve to the scan pass.
                    s.RegisterSwappedObject(mct, neue);
                }

                // A missing timestamp is replaced by the current time.
                var timeStamp = mct.TimeStamp ?? DateTime.Now;

                // Scan-line data gives one chunk per line, each keeping its own scanner frame.
                if (mct.CloudData is CloudDataScanLines lineData)
                {
                    // The scanned lines are read by reference from the line data.
                    var lines = lineData.GetNScannedPointCloudAsReference().Lines;
                    var chunks = new List<ScanChunk>(lines.Count);
                    foreach (var l in lines)
                    {
                        // Each line's points become a chunk with null intensities and qualities.
                        chunks.Add(new ScanChunk(true, l.scannerFrame, l.points, null, null));
                    }
                    // All line chunks are set together with the timestamp and a false flag.
                    neue.SetChunksForLegacyUseOnly(chunks, false, timeStamp);
                }
                else if (mct.CloudData is CloudDataVoxel dat)
                {
                    // Voxel data gives a single chunk with every direction negated on each axis.
                    var l = dat.GetAllScanDirections();
                    var o = new List<NVector3f>(l.Count);

                    foreach (var p in l)
                    {
                        // For example, (1, 0, 0) becomes (-1, 0, 0).
                        o.Add(new NVector3f(-p.x, -p.y, -p.z));
                    }

                    // One chunk holds all points with the negated directions.
                    var chunk = new ScanChunk(dat.GetAllPoints(), o);
                    neue.SetChunksForLegacyUseOnly(new() { chunk }, false, timeStamp);
                }
                else if (mct.CloudData is CloudDataPoints pointData)
                {
                    // Point data does the same, but directions may be absent and then stay null.
                    var l = pointData.GetAllScanDirections();
                    List<NVector3f> o = null;
                    if (l != null)
                    {
                        o = new List<NVector3f>(l.Count);
                        foreach (var p in l)
                        {
                            // Each present direction is negated the same way.
                            o.Add(new NVector3f(-p.x, -p.y, -p.z));
                        }
                    }

                    // One chunk holds all points with the negated or null directions.
                    var chunk = new ScanChunk(pointData.GetAllPoints(), o);
                    neue.SetChunksForLegacyUseOnly(new() { chunk }, false, timeStamp);
                }

                // The wedged transform becomes the scan pass's adjustment transform.
                neue.AdjustmentTransform = mct.WedgedCloudToCloudBase;

                return neue;
            }

            // Converts a measured cloud into a scan pass and rebuilds its chunks from a temporary
            // binary file named after the old serial number. That file must exist: FileMode.Open
            // throws when it is missing, which aborts the load.
            ScanPassToy MakeScanPassFromMeasuredCloud(Metrology.Physical_Toys.Cloud measuredCloud)
            {
                ScanPassToy neue;

                // A cloud already inside a cloud with inputs becomes a scan pass in place, keeping
                // its planar and radial offsets.
                if (measuredCloud.GetParent().GetParent() is Metrology.Physical_Toys.CloudWithInputs)
                {
                    // is just a memex that landed in a normal cloud...  back to existing parent...
                    neue = new ScanPassToy(measuredCloud.Name, false, ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration(), measuredCloud.PlanarOffset, measuredCloud.RadialOffset);

                    // The cloud's children transfer to the scan pass.
                    ReplaceToyKeepingExistingHolders(measuredCloud, neue, ToySwapChildrenAction.TransferThemToNew);
                    // Registered so references to the cloud resolve to the scan pass.
                    s.RegisterSwappedObject(measuredCloud, neue);
                }
                else
                {
                    // there is no place to put this value anywhere, so we need to build the structure for it
                    var cubbyParent = measuredCloud.GetFirstHolderOfMe();
                    // The Contributors cubby is removed once the scan pass has its instrument.
                    var cubbyInstrument = measuredCloud.GetPrescribedChild(PrescribedChild.Contributors);

                    // First throws when the cloud has no direct contributors; the first one is
                    // cast to Instrument.
                    var instrument = (Instrument)measuredCloud.GetDirectContributors().First();

                    // A new cloud with inputs is added under the cloud's parent, named
                    // Strings.Cloud with "1" appended.
                    var parent = (Metrology.Physical_Toys.CloudWithInputs)AddCloudWithInputs((Toy)measuredCloud.GetParent(), Strings.Cloud + 1, 0.0, false, SettingsBucket.PreserveRawDataOnSave).Data;
                    // The scan pass is created inside that new cloud with the same offsets.
                    neue = (ScanPassToy)AddScanPass(parent, measuredCloud.Name, instrument, measuredCloud.PlanarOffset, measuredCloud.RadialOffset).Data;

                    // Removes the Contributors cubby.
                    RemoveCubby(cubbyInstrument);

                    // The new parent cloud takes the measured cloud's place in its holders.
                    ReplaceToyKeepingExistingHolders(measuredCloud, parent, ToySwapChildrenAction.C_Distinct_Context_Copy);
                    // References to the measured cloud resolve to the new parent cloud.
                    s.RegisterSwappedObject(measuredCloud, parent);

                    // The holder taken at the start is removed.
                    RemoveCubby(cubbyParent);
                }
                
                // The simulated flag is copied.
                neue.Simulated = measuredCloud.Simulated;

                // Chunk indices read below refer to positions in these arrays.
                var points = measuredCloud.GetAllPointsInCloudFrameAsReference();
                var dirs = measuredCloud.GetAllDirectionsInCloudFrameAsReference();
                var intens = measuredCloud.GetAllIntensitiesAsReference();
                var qual = measuredCloud.GetAllQualitiesAsReference();

                // An existing pass file is renamed to the new scan pass's serial number, and the
                // rename is reported to the scan pass through hasFile.
                var path = Path.Combine(ScanPassToy.PassFolder, $"{measuredCloud.SerialNumber}.pass");
                var hasFile = false;
                if (File.Exists(path))
                {
                    var newPath = Path.Combine(ScanPassToy.PassFolder, $"{neue.SerialNumber}.pass");
                    // Moves the file under the new serial number.
                    File.Move(path, newPath);
                    hasFile = true;
                }

                // The temporary file named after the old serial number holds the chunk layout.
                var tempFilePath = Path.Combine(ScanPassToy.PassFolder, $"{measuredCloud.SerialNumber}.temp");

                var chunks = new List<ScanChunk>();
                DateTime timeStamp;

                using (var fs = new FileStream(tempFilePath, FileMode.Open))
                {
                    using (var bin = new BinaryReader(fs))
                    {
                        // The file starts with a 64-bit DateTime in binary form.
                        timeStamp = DateTime.FromBinary(bin.ReadInt64());

                        // Either double.MaxValue, meaning no transform, or the first of 16 doubles
                        // of a row-major matrix.
                        var firstNumber = bin.ReadDouble();
                        if (firstNumber != double.MaxValue)
                        {
                            // Room for the full 16-value matrix.
                            var nums = new double[16];
                            // The first value has already been read.
                            nums[0] = firstNumber;
                            // The remaining 15 values are read in order.
                            for (var i = 1; i < 16; ++i)
                            {
                                nums[i] = bin.ReadDouble();
                            }

                            // The matrix is built from the row-major array and turned into a
                            // scaling transform.
                            var mat = NTransform.FromRowMajorArray(nums).ToScalingTransform();
                            // An identity matrix leaves the adjustment transform unchanged.
                            if (!mat.IsIdentity())
                            {
                                neue.AdjustmentTransform = mat;
                            }
                        }

                        // A flag byte of 1 means grouped chunks follow. Without directions the
                        // grouped form is not read and all points go into one chunk.
                        if (bin.ReadByte() == 1 && dirs is not null)
                        {
                            // Each group begins with its point count; a count of int.MinValue ends
                            // the list.
                            var pointCount = bin.ReadInt32();
                            while (pointCount != int.MinValue)
                            {
                                var lilPoints = new List<NVector3>(pointCount);
                                // Intensity and quality lists exist only when the cloud has that
                                // data.
                                var lilIntensities = intens is not null ? new List<byte>(pointCount) : null;
                                var lilQualities = qual is not null ? new List<byte>(pointCount) : null;
                                // The direction starts invalid and is set from the group's first
                                // kept index.
                                var dir = NVector3.Invalid;

                                // The group holds one index per counted point.
                                for (var i = 0; i < pointCount; ++i)
                                {
                                    // Indices of -1, or at or beyond the point count, are skipped.
                                    // For example, indices 5, -1, 7 with 6 points keep only point
                                    // 5.
                                    var index = bin.ReadInt32();
                                    if (index != -1 && index < points.Count)
                                    {
                                        // Only the first kept index sets the direction, while
                                        // dir.x is still NaN; later indices leave it alone.
                                        if (double.IsNaN(dir.x))
                                        {
                                            var dur = dirs[index];
                                            // The stored direction is reversed before use.
                                            dur = dur.Reverse();
                                            dir = dur.ToNVector3();
                                        }
                                        // Kept points, intensities and qualities stay aligned by
                                        // index.
                                        lilPoints.Add(points[index]);
                                        lilIntensities?.Add(intens[index]);
                                        lilQualities?.Add(qual[index]);
                                    }
                                }

                                // A group with no kept points adds no chunk.
                                if (lilPoints.Count > 0)
                                {
                                    // The chunk's scanner frame sits at the average of its points
                                    // and faces the group direction.
                                    var scannerFrame = new NTransform(lilPoints.Avg(), dir);
                                    // The group becomes a chunk with its points, intensities and
                                    // qualities.
                                    chunks.Add(new ScanChunk( true, scannerFrame, lilPoints, lilIntensities, lilQualities ));
                                }

                                // Reads the next group's count, or the int.MinValue terminator.
                                pointCount = bin.ReadInt32();
                            }
                        }
                        else
                        {
                            // All points and their data form one chunk.
                            chunks.Add(new ScanChunk(points, dirs, intens, qual));
                        }
                    }
                }

                // hasFile reports whether a pass file was moved over to the new serial number.
                neue.SetChunksForLegacyUseOnly(chunks, hasFile, timeStamp);
                // The temporary file is deleted once its chunks are loaded.
                File.Delete(tempFilePath);

                return neue;
            }
            #endregion
        }
    }
}
