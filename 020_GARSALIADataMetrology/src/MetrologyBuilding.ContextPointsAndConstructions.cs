using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.CADAlignment;
using GARSALIA.CloudOperations;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
    public partial class MetrologyBuilding : Building
    {
        public bool FixHierarchyIfNeeded()
        {
            bool corruptionFound = false;

            var allToys = Root.GetDescendentToysOfType<Toy>();
            foreach (var toy in allToys)
            {
                //start with toy's WhoHoldsMe list
                for (int i = toy.WhoHoldsMe.Count - 1; i >= 0; i--)
                {
                    var someCubby = toy.WhoHoldsMe[i];
                    if (someCubby == null)
                    {
                        corruptionFound = true;
                        logger.Error($"BUILDING CORRUPTION: Found a toy ({toy}) with a null entry in its WhoHoldsMeList. Issue has been fixed.");
                        toy.WhoHoldsMe.RemoveAt(i);
                    }
                    else if (someCubby.GetBuilding() == null)
                    {
                        corruptionFound = true;
                        logger.Error($"BUILDING CORRUPTION: Found a toy ({toy}) with a disconnected cubby in its WhoHoldsMe list. Issue has been fixed.");
                        if (someCubby.Data == null)
                        {
                            //message from the logs:
                            //Building corruption: Found a toy (Specification) with a disconnected empty cubby in its WhoHoldsMe list! Issue has been fixed.
                            //To get another occurrence, 
                            //1) Open old data
                            //2) Make change to transform or any other settings
                            //3) Drag a different master onto a transform/specification
                            //4) Drag the old master onto the same transform/specification
                            //5) Reload old data
                            toy.WhoHoldsMe.RemoveAt(i);
                        }
                        else
                        {
                            someCubby.DetachToy();
                        }
                    }
                }

                //special case for drawing toys with context cubbies
                if (toy is DrawingToy dt && toy.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>() is SPCControlNode)
                {
                    var listToWorkWith = dt.GetDrawingItems();
                    foreach (var itemInTheList in listToWorkWith)
                    {
                        if (itemInTheList is DrawingCallout dc)
                        {
                            var callout = dc.GetCalloutToy();
                            var masterToy = callout.GetData();
                            var contextCheck = masterToy.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();
                            if (contextCheck is SPCSampleNode)
                            {
                                corruptionFound = true;
                                logger.Error($"Building corruption: A toy descending from a control drawing ({masterToy}) is a master in a sample but referenced in control! Drawing item removed.");
                                RemoveToy(callout);
                                RemoveToy(itemInTheList);
                            }
                        }
                    }
                }

            }

            var allDescendents = Root.GetAllDescendents(false);

            foreach (var descendent in allDescendents)
            {
                var itsHeldToy = descendent.Data;
                if (itsHeldToy == null)
                {
                    switch (descendent.ChildTag) //some cubbies are allowed to have null data.Ignore that situation when it occurs...the bad situation is when they have null data but are not one of these whitelisted types
                    {
                        case PrescribedChild.Specification:
                        case PrescribedChild.SamplesManualNotes:
                        case PrescribedChild.InvalidCalloutExpressionNotes:
                        case PrescribedChild.ScriptEnviroment_EditOrFree:
                        case PrescribedChild.ControlScriptEnviroment_EditOrFree:
                        case PrescribedChild.SourceInstrument:
                            //the parts on temperature compensations are a special case...allow it to exist but to be a null cubby
                        case PrescribedChild.Part:
                        //the list of lists in the Classification Bucket element of SampleClassificationControlNode is null, but neither the bucket nor that cubby are prescribed children, so don't do anything. could use with an absolute rework
                        case PrescribedChild.FileLabel:
                            //custom file labels are not required to be completely filled out
                            continue;
                    }
                    corruptionFound = true;
                    logger.Error($"BUILDING CORRUPTION: Found a cubby ({descendent}) with no toy, but which is not an expected prescribed child! Issue has NOT been fixed.");
                }
                else
                {
                    if (!itsHeldToy.WhoHoldsMe.Contains(descendent))
                    {
                        corruptionFound = true;
                        logger.Error($"BUILDING CORRUPTION: Found a cubby ({descendent}) containing a toy that didn't have that cubby in its WhoHoldsMe list! Issue has been fixed.");
                        descendent.AttachToy(itsHeldToy);
                    }

                    if (descendent.Parent == null)
                    {
                        corruptionFound = true;
                        //look through all cubbies, then all toys, to see which holds the cubby.
                        foreach (var result in allDescendents)
                        {
                            if (result.Children.Contains(descendent))
                            {
                                descendent.Parent = result;
                                break;
                            }
                        }

                        if (descendent.Parent == null)
                        {
                            foreach (var result in allToys)
                            {
                                if (result.Children.Contains(descendent))
                                {
                                    descendent.Parent = result;
                                    break;
                                }
                            }
                        }

                        logger.Error($"BUILDING CORRUPTION: Found a cubby ({descendent}) in the building hierarchy whose parent is null!");
                        logger.Error(descendent.Parent == null ? "Issue has NOT been fixed!" : "Issue has been fixed!");

                    }
                }

            }

            //if a toy is in a sample, and it is also referenced in a different context it will be unopenable
            allToys = Root.GetDescendentToysOfType<Toy>(); //refresh the list in case it was changed above for other issues

            foreach (var toy in allToys)
            {
                var holderCubbies = toy.WhoHoldsMe;
                var firstContext = holderCubbies[0].GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>(); 
                if (firstContext is SPCControlNode )
                {
                    //corruption for having something in/being a sample node in control found elsewhere. Fixing would require removing the entire sample and that's not ok (or investigating all cubbies to see how deep this goes.
                    continue;
                }
                for (int i = 1; i < holderCubbies.Count; i++)
                {
                    var compareContext = holderCubbies[i].GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();
                    if (compareContext != firstContext)
                    {
                        corruptionFound = true;
                        logger.Error($"Found a toy ({toy}) whose master is in a sample ({firstContext}) but is referenced from another context ({compareContext})! Cannot fix this issue here.");
                    }
                }
            }

            return corruptionFound;
        }

        public DisplayConverter Converter => converter;

        public SettingsRepository SettingsBucket
        {
            get => settingsBucket;
            set => settingsBucket = value;
        }

        public ContextNode Context => (ContextNode)Root.GetToy().GetPrescribedChildsToy(PrescribedChild.ControlNode);

        public bool IsControlNodeActive()
        {
            return Context == Root.Data.GetDirectChildToys().FirstOrDefault(t => t is SPCControlNode);
        }

        public Node DataNode => Context.DataNode;

        public PlayList ActivePlayList => Context.PlayList;

        public MetrologyBuilding()
        {
            var rootNode = new SPCControlNode() { Name = Strings.Control }; //engine doesn't compute the root, this is the default context
            rootNode.MakeRequiredChildren();
            ((RootToy)Root.GetToy()).MakePrescribedBranch(PrescribedChild.ControlNode, rootNode);

            var myWorld = new WorldFrameToy() { Name = Strings.World };
            DataNode.AddChild(new Cubby(myWorld));

            converter = new DisplayConverter(DisplayFormatter.DefaultInches, myWorld);
        }

        public void ChangeContext(ContextNode newContext)
        {
            var rootNode = (RootToy)Root.GetToy();
            rootNode.ChangePrescribedBranch(PrescribedChild.ControlNode, newContext); // will automatically mark as dirty and notify all ToyChange subscribers

        }

        /// <summary>
        /// Given a cubby that is some kind of PDM toy (PointToy, CurveToy, etc), attempt to find a copy of that cubby that is within the domain of desiredContext.
        /// Usage case: PlayList playback the PDM cubby recorded (nominal, measured, or deviation) may not be in the desired context.
        /// If null is passed desiredContext will be the current working context
        /// </summary>
        /// <param name="cubbyToConvert"></param>
        /// <param name="desiredContext"></param>
        /// <returns></returns>
        [CanBeNull]
        public Cubby GetEquivalentCubbyForContext(Cubby cubbyToConvert, ContextNode desiredContext = null)
        {
            if (desiredContext == null)
            {
                desiredContext = Context;
            }

            var currentContext = cubbyToConvert.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();
            if (currentContext == desiredContext)
            {
                return cubbyToConvert;
            }

            var currentPath = currentContext.GetPath(true);
            var newPath = desiredContext.GetPath(true);
            var newCubbyPath = cubbyToConvert.GetPath(true).ReplaceFirst(currentPath, newPath);
            return FindCubby(newCubbyPath);
        }

        public bool ThingIsInContext(Thing thing, ContextNode contextToCheck = null)
        {
            if (contextToCheck == null)
            {
                contextToCheck = Context;
            }

            return thing.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>() == contextToCheck;
        }

        /// <summary>
        /// Fast way to check if a stream of a metrology building is a valid file
        /// </summary>
        /// <param name="newFile"></param>
        /// <param name="savedAppVersion"></param>
        /// <param name="saveDateTime"></param>
        /// <returns></returns>
        public static bool GetFileVersionAndSavedDate(Stream newFile, out Version savedAppVersion,
            out DateTime saveDateTime)
        {
            savedAppVersion = null;
            saveDateTime = DateTime.MinValue;
            bool isValid;
            using (BinaryReader reader = new BinaryReader(newFile, System.Text.Encoding.Default, true))
            {
                try
                {
                    var header = reader.ReadBytes(FileHeader.Length);

                    isValid = header.SequenceEqual(FileHeader);

                    reader.ReadUInt16();

                    savedAppVersion = new Version(reader.ReadString());
                    saveDateTime = DateTime.FromBinary(reader.ReadInt64());
                }
                catch
                {
                    return false;
                }

                return isValid;
            }
        }

        /// <summary>
        /// Adds a point cubby to the point bucket with a point value
        /// </summary>
        /// <param name="point">Point in the point bucket</param>
        /// <param name="name">PT name</param>
        /// <returns>The Point Cubby</returns>
        public Cubby AddPoint(string name, NVector3 point)
        {
            return AddPoint(DataNode, name, point);
        }


        public Cubby AddPoint(Thing parentIn, string name, NVector3 point)
        {
            return AddPoint(parentIn, name, point, NVector3.Invalid);
        }

        public Cubby AddPoint(string name, NVector3 point, NVector3 normal)
        {
            return AddPoint(DataNode, name, point, normal);
        }

        public Cubby AddPoint(Thing parentIn, string name, NVector3 point, NVector3 normal)
        {
            var parent = parentIn.GetToy();

            var pointToy = new PointToy()
            {
                Name = name,
                Point = point,
                Normal = normal
            };

            var cubbyCreated = new Cubby(pointToy);
            lock (parent)
            {
                parent.AddChildAugmentToyNameIfNeeded(cubbyCreated);
            }

            ComputeEngine.MarkDirty(pointToy);
            return cubbyCreated;
        }

        private Construction GetConstruction(Thing firstParent)
        {
            if (firstParent.GetToy() is Construction directParentIsAConstruction)
            {
                return directParentIsAConstruction;
            }

            //for the case where there's an InputBucket or Construction's input cubby under a construction 
            if (!(firstParent.GetToy() is InputBucket parentInputBucket))
            {
                return null;
            }

            directParentIsAConstruction = parentInputBucket.GetParent() as Construction;

            return directParentIsAConstruction;
        }

        public bool IsMeasurementDistantFromFeature(ObservationXyz measurement, Instrument sourceInstrument, Thing currentParentDestination, double autoFeatureJumpTolerance)
        {
            if (autoFeatureJumpTolerance <= 0)
            {
                return false;
            }

            var parentConstruction = currentParentDestination == null ? null : GetConstruction(currentParentDestination.GetToy());
            if (parentConstruction != null && parentConstruction.IsSolidEnoughToConsiderAutoJump()) //only do this logic if the feature looks like it might be a actual feature
            {
                if (ComputePositionUpdate(measurement, sourceInstrument, out var tempTarget))
                {
                    if (parentConstruction.GetProximityToMeasuredFeature(tempTarget.Point, tempTarget.GetTargetOffsets(), out var distance))
                    {
                        if (Math.Abs(distance) > autoFeatureJumpTolerance)
                        {
                            logger.Info("***IsMeasurementDistantFromFeature returning TRUE");
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public Cubby AddMeasurement(string name, ObservationXyz measurement, Instrument sourceInstrument)
        {
            return AddMeasurement(DataNode, name, measurement, sourceInstrument);
        }

        public Cubby AddMeasurement(Thing parentIn, string name, ObservationXyz measurement, Instrument sourceInstrument, bool markDirty = true)
        {
            var parent = parentIn.GetToy();
            Cubby createdMeasCubby = null;

            var candidate = GetCandidateForObservationReplacement(parent);
            if (candidate != null)
            {
                candidate.ReplaceObservation(this, measurement);
                createdMeasCubby = candidate.GetFirstHolderOfMe();
            }
            else
            {
                //step 1: create the target/measurment infrastructure
                candidate = new TargetToy()
                {
                    Name = name
                };

                createdMeasCubby = new Cubby(candidate);
                var measuredBucket = candidate.GetPrescribedChildsToyOrAdd(PrescribedChild.MeasuredItems);
                measurement.Name = name; //new target toy; no other physical points could possibly have the same name
                measuredBucket.AddChild(new Cubby(measurement), false);

                lock (parent)
                {
                    parent.AddChild(createdMeasCubby, false);
                }
            }

            //step 2: add that tempOutput cubby and markDirty that toy
            measurement.SetInstrument(sourceInstrument);
            if (markDirty)
            {
                ComputeEngine.MarkDirty(candidate);
            }
            return createdMeasCubby;
        }

        public static TargetToy GetCandidateForObservationReplacement(Toy destinationParent)
        {
            if (!(destinationParent.GetParent()?.GetToy() is Construction constructionParent))
            { //if I don't have a construction parent, it's not an eligble input to replace
                return null;
            }

            if (!constructionParent.SinglePointMeasurement)
            { //this construction can only be point or sphere, not a generic spc feature
                return null;
            }

            var measuredBucket = destinationParent.GetDescendentToysOfType<TargetToy>();
            if (measuredBucket.Count != 1)
            { //the bucket has anything but exactly one measurement, we can't do a swap
                return null;
            }

            return measuredBucket.First();
        }

        public Cubby SynthesizeAndAddMeasurement(Thing parentIn, string name, NVector3 ptInWorld,
            Instrument sourceInstrument)
        {
            var localPt = !sourceInstrument.InstTrans * ptInWorld; //ptInWorld = inst * localPt => localPt = Inv(inst) * ptInWorld
            var newMeas = new ObservationXyz() { Measurement = localPt };
            return AddMeasurement(parentIn, name, newMeas, sourceInstrument); // default target offsets (all 0)
        }

        public bool ComputePositionUpdate(ObservationXyz measurement, Instrument sourceInstrument, out TargetToy tempTargetToy)
        {
            tempTargetToy = new TargetToy();


            if (sourceInstrument == null)
            {
                return false;
            }
            //step 1: create the target/measurment infrastructure
            tempTargetToy.Name = "POSITION UPDATE for " + sourceInstrument.Name;

            var measuredBucket = tempTargetToy.GetPrescribedChildsToyOrAdd(PrescribedChild.MeasuredItems);
            measurement.Name = tempTargetToy.Name; //this is a new, temporary TargetToy object, no other points could share this name
            measuredBucket.AddChildWithoutToy(new Cubby(measurement));

            measurement.GetPrescribedChildOrAdd(PrescribedChild.SourceInstrument).Data = sourceInstrument;

            return tempTargetToy.Compute(new ComputeInformation(this)) == null;
        }

        public Cubby AddConstruction(string name, ConstructionBehavior desiredBehavior, int index = -1, bool checkNameUniquenessAndAugment = true)
        {
            return AddConstruction(DataNode, name, desiredBehavior, index, checkNameUniquenessAndAugment);
        }

        public Cubby AddConstruction(Thing parentIn, string name, ConstructionBehavior desiredBehavior, int index = -1, bool checkNameUniquenessAndAugment = true)
        {
            var parent = parentIn.GetToy();

            var constructionName = checkNameUniquenessAndAugment ? parent.GetUniqueChildName(name) : name;

            //support for subclassed constructions here is a little gnarly right now. Revisit with a few different examples in the works and generalize.
            //this is problematic because the toy or the behavior is not necessarly always where it should be for all toy and behavior types.
            //and, the cleanup stuff needed because the behaviors are not created here any more...revisit all the cloning stuff for all the various toys or behaviors
            //that are subclassed. Here's an exhaustive list as of when I last checked this, which is old: GdtConstruction, GdtCheckConstruction

            Construction createdConstruction = desiredBehavior is GeometryBehavior gb
                ? new GeometryConstruction(gb) { Name = constructionName }
                : new Construction(desiredBehavior) { Name = constructionName };

            ///make input/extraction bucket here because the behaviors assume the buckets are non-null at all times and it doesn't work if they don't have the construction as a parent
            createdConstruction.MakeRequiredChildren(); // create extraction and input buckets

            if (createdConstruction is GeometryConstruction gc)
            {
                gc.AddDefaultGdtChecks(this);
                gc.TypedBehavior.TypedSettings.CloudExtractionSettings
                    ?.ApplyActiveProfileFromRepository(SettingsBucket);

                var meshSettings = gc.TypedBehavior.TypedSettings.MeshExtractionSettings;
                meshSettings?.ApplyActiveProfileFromRepository(SettingsBucket);
            }
            
            // get edge point settings using the repo saved on my member.
            if (createdConstruction.Behavior is EdgePointBehavior epb)
            {
	            epb.EdgePointBehaviorSettings.ApplyActiveProfileFromRepository(SettingsBucket);
            }
            

            var createdCubby = new Cubby(createdConstruction);
            lock (parent)
            {
                if (checkNameUniquenessAndAugment)
                {
                    parent.InsertChildAugmentToyNameIfNeeded(index, createdCubby, out _);
                }
                else
                {
                    parent.InsertChild(index, createdCubby);
                }
            }

            ComputeEngine.MarkDirty(createdConstruction);

            return createdCubby;
        }

        /// <summary>
        ///     1)Tries to convert the given point into a construction. The construction can then be converted to input via <see cref="PointConversionMode">PointConversionMode</see>
        ///     2)Deletes the point, and swaps the new construction in its place.
        ///     The construction can then be converted to input via <see cref="PointConversionMode">PointConversionMode</see>.
        /// </summary>
        /// <param name="toReplace"></param>
        /// <param name="conversionMode"></param>
        /// <param name="instructions">Set by existing callers in WpfUtilities to allow this function to fully undoable. Will not be set by DPI.</param>
        /// <returns>The converted point cubby</returns>
        public Construction ReplacePointToyWithFeature(PointToy toReplace, PointConversionMode conversionMode,
            out DeletionTracker instructions)
        {
            // if it was an edge point, use edge point behavior as the construction behavior
            GeometryBehavior constructionBehavior;
            switch (conversionMode)
            {
                case PointConversionMode.CreateEdgePoint:
                    constructionBehavior = new EdgePointBehavior(); 
                    break;
                default:
                    constructionBehavior = new PointBehavior();
                    break;
            }

            var convertedPointCubby = new GeometryConstruction(constructionBehavior) { Name = toReplace.Name };

            var toDelete = new DeletionTrackerMetrologyBuildingSettings();
            toDelete.measDeletionMode = DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.SwapTargetToPoint;
            var nominalItemToDelete = toReplace;
            instructions = new DeletionTracker(this, toDelete);

            if (conversionMode != PointConversionMode.SetAsInput) //set as input doesn't delete the nominal
            {
                if (toReplace is TargetToy targetToy)
                {
                    instructions = PrepareToDelete(toDelete, targetToy.GetPrescribedChildsToyOrAdd(PrescribedChild.Nominal).Yield()); //the targetToy gets deleted separately; delete only the nominals
                    nominalItemToDelete = targetToy.DowngradeTargetToyToNewPointToy(); //copies over nominal point (the one we need to delete), observatoins and target offsets, and materials and such
                    instructions.deletedItems.RemoveAt(instructions.deletedItems.Count - 1); // remove Nominal
                }
            }
            instructions.deletedItems.Insert(0, new SwappedToyInfo()
            {
                originalToy = toReplace,
                replacementToy = convertedPointCubby,
                action = ToySwapChildrenAction.SetReplacementChildrenToMatchOriginal
            });
    
            
            PerformDeletion(instructions);

            convertedPointCubby.MakeRequiredChildren();

            switch (conversionMode)
            {
                case PointConversionMode.SetAsNominal:
                    convertedPointCubby.SetNominal(nominalItemToDelete);
                    break;


                case PointConversionMode.SetAsInput:
                    convertedPointCubby.GetInputBucket().AddChild(new Cubby(toReplace));
                    break;


                // converting an existing point to an edge point requires an input point with its offsets included from the original nominal point, and markers for which dimension is the edge dimensions. These are already saved in the targetOffsets
                case PointConversionMode.CreateEdgePoint:

                    convertedPointCubby.GetInputBucket().AddChild(new Cubby(new PointToyBase(nominalItemToDelete)));
                    break;
            }

          
            
            ComputeEngine.MarkDirty(convertedPointCubby);
            

            return convertedPointCubby;
        }

        public DeletionTracker UndoReplacePointToyWithFeature(DeletionTracker originalTracker)
        {
            var swappedToyInfo = originalTracker.deletedItems.OfType<SwappedToyInfo>().FirstOrDefault();
            if (swappedToyInfo == null)
            {
                return null;
            }

            Construction toReplace = (Construction)swappedToyInfo.replacementToy;

            PointToy originalPt = (PointToy)swappedToyInfo.originalToy;

            //besides undoing the prepare to delete here, there is additional stuff created via the options dialog that needs to be removed. We don't have the info that was stored in them
            //either since we didn't save it away. So, trim off any describe items that are associate with this object
            var newUndoTracker = PrepareToDelete(new DeletionTrackerSettings(), toReplace.Yield());

            List<DeletedThingInfo> stuffToRemove = new List<DeletedThingInfo>();
            foreach (var dc in newUndoTracker.deletedItems.OfType<DeletedCubbyInfo>().Where((dc) => toReplace.WhoHoldsMe.Contains(dc.removedCubby)))
            {
                stuffToRemove.Add(dc);
            }

            foreach (var dt in newUndoTracker.deletedItems.OfType<DeletedToyInfo>()
                .Where((dt) => dt.removedToy is CalloutToy ct && ct.GetData() == toReplace))
            {
                stuffToRemove.Add(dt);
            }

            foreach (var dc in newUndoTracker.deletedItems.OfType<DeletedCubbyInfo>()
                .Where((dc) => dc.removedCubby.GetToy() is CalloutToy ct && ct.GetData() == toReplace))
            {
                stuffToRemove.Add(dc);
            }

            foreach (var dt in newUndoTracker.deletedItems.OfType<DeletedToyInfo>().Where(
                         (dt) => dt.removedToy == originalPt || dt.removedToy.GetFirstInstanceOfTypeInFirstPathToRoot<TargetToy>() == originalPt))
            {
                stuffToRemove.Add(dt);
            }

            foreach (var dc in newUndoTracker.deletedItems.OfType<DeletedCubbyInfo>().Where(
                         (dc) => dc.removedCubby.GetFirstInstanceOfTypeInFirstPathToRoot<TargetToy>() == originalPt))
            {
                stuffToRemove.Add(dc);
            }

            foreach (var item in stuffToRemove)
            {
                newUndoTracker.deletedItems.Remove(item);
            }

            UndoDeletion(originalTracker);
            PerformDeletion(newUndoTracker);
            return newUndoTracker;
        }

        /// <summary>
        /// Convenience function for adding an empty PointGroup derived from Toy, within a Thing.Cubby
        /// </summary>
        /// <returns>The PointGroup encapsulated inside a cubby.</returns>
        /// <param name="name">Name of the group</param>
        /// <param name="idx">Where to add the pointGroup in the top level pointBucket. Default is to tack it on to the back</param>
        public Cubby AddPointGroup(string name, int idx = -1)
        {
            return AddPointGroup(DataNode, name, idx);
        }

        public Cubby AddPointGroup(Thing parentIn, string name, int idx = -1)
        {
            var parent = parentIn.GetToy();
            var pointGroup = new PointGroupToy()
            {
                Name = name
            };

            Cubby cubbyCreated = new Cubby(pointGroup);
            lock (parent)
            {
                parent.InsertChildAugmentToyNameIfNeeded(idx, cubbyCreated, out _, true);
            }

            ComputeEngine.MarkDirty(pointGroup);
            return cubbyCreated;
        }

        /// <summary>
        /// Convenience function for adding an cloud of raw data points
        /// </summary>
        /// <returns>The cloud encapsulated inside a cubby</returns>
        /// <param name="name">Name of the cloud</param>
        public Cubby AddCloud(Toy parentToy, string name, CloudType cloudType)
        {
            Cubby createdCubby = new Cubby(new GARSALIA.Data.Metrology.Physical_Toys.Cloud(name, cloudType));
            lock (parentToy)
            {
                parentToy.AddChildAugmentToyNameIfNeeded(createdCubby);
            }
            ComputeEngine.MarkDirty(createdCubby);

            return createdCubby;
        }

        /// <summary>
        /// Convenience function for adding an cloud of raw data points with input bucket for transformation construction and cloud clipping and markdirties the cloud.
        /// </summary>
        /// <param name="name">Name of the CloudWithInputs</param>
        /// <returns>The cloud encapsulated inside a cubby</returns>
        public Cubby AddCloudWithInputs(Toy parentToy, string name, double voxelSize, bool addNewClippingPlane = true, bool preserveRawData = true)
        {
            var createdToy = new CloudWithInputs(name, voxelSize, preserveRawData);
            createdToy.MakeRequiredChildren();

            Cubby createdCubby = new Cubby(createdToy);
            lock (parentToy)
            {
                parentToy.AddChildAugmentToyNameIfNeeded(createdCubby);
            }

            if (addNewClippingPlane)
            {
                var newBucket = createdToy.GetClippingPlaneBucket();
                var newCloudClippingPlaneCubby = AddConstruction(newBucket, Strings.Clip_Plane + "-" + createdToy.Name, new PlaneBehavior(), -1, true);
                ((GeometryConstructionBehaviorSettings)((GeometryConstruction)newCloudClippingPlaneCubby.GetToy()).Behavior.Settings).AttemptAutoNominalExtract = false;
            }

            ComputeEngine.MarkDirty(createdCubby);

            return createdCubby;
        }


        public Cubby AddScanPass(CloudWithInputs parentCloud, string name, Instrument inst, double planarOffset = 0, double radialOffset = 0)
        {
            //NOTE: have to construct the toy from the repo parameters like this because this function doesn't know about the gui - we need a way to get
            //settings from the gui or make the gui aware of the repo
            GARSALIA.CloudOperations.ICloudOperations.StripeFilterConfiguration filter = new GARSALIA.CloudOperations.ICloudOperations.StripeFilterConfiguration(
                SettingsBucket.StripeMaxDeviation,
                SettingsBucket.StripeMaxPointSpacing,
                SettingsBucket.StripeHoleSize,
                SettingsBucket.StripeAngleFilter
            );
            ScanPassToy newScanPass = new ScanPassToy(name, SettingsBucket.FilterMeltaRio, filter, planarOffset, radialOffset);
            newScanPass.SetInstrument(inst);
            Cubby createdCubby = new Cubby(newScanPass);
            parentCloud.GetInputBucket().AddChildAugmentToyNameIfNeeded(createdCubby);
            return createdCubby;
        }
        /// <summary>
        /// Convenience function for adding the default Mesh Maker
        /// </summary>
        /// <returns>The meshmaker encapsulated inside a cubby.</returns>
        public Cubby AddMeshMaker(string name)
        {
            return AddMeshMaker(DataNode, name);
        }
    }
}
