using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Data_Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using static GARSALIA.Data.Metrology.ProviderStubHub;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// This building encapsulates the data representation for a metrology scene.  It is essentially the root data 
/// container.
/// </summary>
public partial class MetrologyBuilding : Building
{
    /// <summary>
    /// Adds a new mesh maker as a child. 
    /// </summary>
    /// <param name="parentIn">Parent node in which this mesh maker to be added.</param>
    /// <param name="name">The name of the mesh maker.</param>
    /// <returns>The cubby holding the new mesh maker.</returns>
    public Cubby AddMeshMaker(Thing parentIn, string name)
    {
        Toy parent = parentIn.GetToy();
        MeshMaker newMaker = new () { Name = name };
        Cubby newMakerCubby = new Cubby(newMaker);
        lock (parent)
        {
            // add children before adding to tree, in case anyone is already watching for adds on this parent and then 
            // tries to GetChild before we make children for ourselves.
            newMaker.MakeRequiredChildren();
            parent.AddChildAugmentToyNameIfNeeded(newMakerCubby);
        }
        // The active generator profile is applied after the maker is in the tree and before it is
        // marked dirty, so its first compute uses that profile.
        newMaker.Settings.GeneratorSettings.ApplyActiveProfileFromRepository(SettingsBucket);
        ComputeEngine.MarkDirty(newMaker, false);

        return newMakerCubby;
    }

    /// <summary>
    /// Adds new instrument to the data tree. 
    /// </summary>
    /// <param name="parentIn">Parent node in which this instrument to be added.</param>
    /// <param name="name">The name of the instrument.</param>
    /// <param name="newInstrument">The instrument as a scene object.</param>
    /// <returns>The cubby holding the new instrument.</returns>
    public Cubby AddInstrument(Thing parentIn, string name, Instrument newInstrument)
    {
        Toy parent = parentIn.GetToy();

        newInstrument.Name = name;
        Cubby newInstCubby = new Cubby(newInstrument);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newInstCubby);
        }

        ComputeEngine.MarkDirty(newInstrument, false);

        return newInstCubby;
    }

    /// <summary>
    /// Adds new cad model to the CAD node.
    /// </summary>
    /// <param name="name">Name of the cad model.</param>
    /// <returns>The cubby holding the new cad model.</returns>
    public Cubby AddCADModel(string name, CADToy newCADToy)
    {
        return AddCADModel(DataNode, name, newCADToy);
    }

    /// <summary>
    /// Adds new cad model to the CAD node.
    /// </summary>
    /// <param name="parentIn">Parent node</param>
    /// <param name="name">Name of the cad model.</param>
    /// <returns>The cubby holding the new cad model.</returns>
    public Cubby AddCADModel(Thing parentIn, string name, CADToy newCADToy)
    {
        Toy parent = parentIn.GetToy();

        // The cad model carries the given name, e.g. the cad file name or the name the user chose.
        newCADToy.Name = name;

        Cubby newCADCubby = new Cubby(newCADToy);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newCADCubby);
        }

        ComputeEngine.MarkDirty(newCADToy, false);

        return newCADCubby;
    }

    public Cubby AddAlignment(string name, Instrument instrumentToAlign, AlignmentBehavior behavior)
    {
        return AddAlignment(DataNode, name, instrumentToAlign, behavior);
    }

    public Cubby AddAlignment(Thing parentIn, string name, Instrument instrumentToAlign, AlignmentBehavior behavior)
    {
        Toy parent = parentIn.GetToy();
        Alignment newAlignment = new Alignment(behavior)
        {
            Name = name
        };
        // Required children are made before the alignment is added to the tree, so watchers on the
        // parent see a complete alignment.
        newAlignment.MakeRequiredChildren();
        Cubby newAlignCubby = new Cubby(newAlignment);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newAlignCubby);
        }

        if (instrumentToAlign != null)
        {
            Cubby instCubby = new Cubby(instrumentToAlign);
            // The instrument is wrapped in a new cubby inside the alignment's instruments bucket,
            // so the alignment references it without moving it from its place in the tree.
            newAlignment.GetInstrumentsBucketOrAdd().AddChild(instCubby, true, true);
        }

        // Setting this to frozen prevents it from running updates, deferring until it's explicitly turned on.
        // When we need new behavior, we'll need to make sure we unfreeze this.
        // We could also add logic for new behaviors that would make it become unfrozen when it needs to do something.
        ComputeEngine.SetFrozen(newAlignment, true);

        return newAlignCubby;
    }

    /// <summary>
    /// Returns true with a message listing affected surfaces when the given movement would split a
    /// surface fed by several contributors; otherwise returns false with a null message.
    /// </summary>
    public bool WillMovementBreakRigidBodies(Dictionary<INTransform, NTransform> movingObjectAmounts,
                                             out string errorMessage)
    {
        // First see which surfaces have multiple contributors
        // We don't have direct access to whether they're rigid, so we have to look at all the surfaces
        // that are under each and see if any are rigid sets
        Dictionary<PhysicalToy, HashSet<INTransform>> surfacesToCheckForRigidMovement = new();

        var phyToys = Root.GetDescendentToysOfType<PhysicalToy>();
        // Computed outputs are excluded, and null entries are dropped before GetContributors is
        // called on them.
        phyToys.RemoveWhere(t => t == null || t.IsComputedOutput);
        foreach (var surface in phyToys)
        {
            var contributorSet = surface.GetContributors();
            // Only surfaces fed by two or more contributors can be pulled apart by moving a subset
            // of them, so single-contributor surfaces are not checked.
            if (contributorSet.Count >= 2)
                surfacesToCheckForRigidMovement.Add(surface, contributorSet);
        }

        // With no shared surfaces nothing can break, so the method returns false with a null
        // message.
        if (!surfacesToCheckForRigidMovement.Any())
        {
            errorMessage = null;
            return false;
        }

        // Then, for those, check the set of contributors against the rigid set of objects we're
        // about to move.
        // If the whole set is contained in that and all of them move by the same transform within
        // tolerance, we go ahead.
        // Otherwise we have to cancel operation and state why they can't be moved.
        HashSet<INTransform> rigidMovingObjects = new HashSet<INTransform>(movingObjectAmounts.Keys);

        List<string> objectsContributingToMultipleSurfaces = new();
        foreach (var kvp in surfacesToCheckForRigidMovement)
        {
            PhysicalToy surfCheck = kvp.Key;
            HashSet<INTransform> contribSet = kvp.Value;
            List<INTransform> contribList = contribSet.ToList();

            int originalContribCount = contribSet.Count;
            // ExceptWith mutates the set stored in the dictionary, which is fine because it is not
            // read again after this loop; contribList keeps the full list for the equality check
            // below.
            contribSet.ExceptWith(rigidMovingObjects);

            // A surface none of whose contributors move is unaffected and is skipped; one that
            // loses only some contributors is reported as broken.
            if (contribSet.Count != originalContribCount) //This means there was some commonality
            {
                if (!contribSet.Any())
                {
                    // Every contributor is in the moving set here, so each has an entry in
                    // movingObjectAmounts; a surface is allowed only when all its contributors
                    // move by the same transform within 1e-14.
                    var sampleTransform = movingObjectAmounts[contribList[0]];
                    bool allEqual = true;

                    for (int i = 1; i < contribList.Count; i++)
                    {
                        var transform = contribList[i];
                        if (!movingObjectAmounts[transform].IsEqualWithinTolerance(sampleTransform, 1e-14))
                        {
                            allEqual = false;
                            break;
                        }
                    }

                    if (allEqual)
                        continue;
                }
                objectsContributingToMultipleSurfaces.Add(surfCheck.GetPath(false));
            }
        }

        if (objectsContributingToMultipleSurfaces.Any())
        {
            var errTxt = new System.Text.StringBuilder(Strings.MovementCancelledNotRigid);
            errTxt.AppendLine();
            // List at most ten of the affected objects.
            for (int i = 0; i < objectsContributingToMultipleSurfaces.Count; i++)
            {
                errTxt.AppendLine(objectsContributingToMultipleSurfaces[i]);
                // Stops after the tenth path (index 9); the "and more" line is added only when
                // there are more than ten.
                if (i == 9) break;
            }

            if (objectsContributingToMultipleSurfaces.Count > 10)
                errTxt.AppendLine($"{Strings.AndMore}");
            // Every line ends with AppendLine, so the trailing newline is trimmed to leave no
            // blank line at the end of the message.
            int splen = System.Environment.NewLine.Length;
            errTxt.Remove(errTxt.Length - splen, splen);
            errorMessage = errTxt.ToString();
            return true;
        }

        errorMessage = null;
        return false;
    }

    /// <summary>
    /// Sets the transforms of a list of instruments with the transforms of scaling transforms in the another list.
    /// </summary>
    public bool SetInstrumentTransforms(List<Instrument> instruments, List<NScalingTransform> transforms)
    {
        Dictionary<INTransform, NTransform> movingObjectsAndAmounts = new();
        // Instruments and transforms are paired by index, so transforms must have at least as many
        // entries as instruments.
        for (int i = 0; i < instruments.Count; i++)
        {
            Instrument instrument = instruments[i];
            NScalingTransform transform = transforms[i];
            // Instruments already within 1e-14 of their target are skipped, so they are neither
            // marked unaligned nor included in the batch.
            if (!instrument.InstTrans.IsEqualWithinTolerance(transform, 1e-14))
            {
                // The delta that carries the old pose to the new one is the new transform times
                // the inverse of the current one; it must be computed before InstTrans is
                // overwritten.
                var objectAmount = transform * !instrument.InstTrans;
                movingObjectsAndAmounts.Add(instrument, objectAmount);

                // A copy is stored so that later changes to the caller's transform do not move the
                // instrument.
                instrument.InstTrans = transform.MakeCopy();
                instrument.OnInstrumentMoved(objectAmount);

                //This is potentially over-eager, because some instruments allow scaling with
                //nice registration and this could allow that to work when it currently doesn't.
                //But checking for an existing referencing alignment seems costly and
                //unnecessary since the alignment would typically be created after, and in that
                //case, no issue will occur.  We would like a check though, in case the
                //"scaleable" part of nice registration is not fully supported in some cases,
                //because no alignment was created yet.
                instrument.HasBeenAligned = false;
            }
        }

        // A compute batch is queued only when at least one instrument actually moved; the return
        // value tells the caller whether that happened.
        if (movingObjectsAndAmounts.Any())
        {
            ComputeEngine.QueueBatch(new ComputeBatchInstrumentTransform(movingObjectsAndAmounts, null));
            return true;
        }

        return false;
    }

    public Cubby AddNetworkAlignment(string name, IEnumerable<Instrument> instruments)
    {
        return AddNetworkAlignment(DataNode, name, instruments);
    }

    public Cubby AddNetworkAlignment(Thing parentIn, string name, IEnumerable<Instrument> instruments)
    {
        Toy parent = parentIn.GetToy();
        AlignmentNetwork newNetwork = new AlignmentNetwork
        {
            Name = name
        };
        newNetwork.MakeRequiredChildren();
        Cubby newNetworkCubby = new Cubby(newNetwork);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newNetworkCubby);
        }

        if (instruments is { } && instruments.Any())
        {
            var instBucket = newNetwork.GetInstrumentsBucketOrAdd();
            foreach (var inst in instruments)
            {
                instBucket.AddChild(new Cubby(inst), true, true);
            }
        }

        ComputeEngine.MarkDirty(newNetwork, false);

        return newNetworkCubby;
    }

    public List<Alignment> GetActiveAlignmentsThatConflict(Alignment thisAlignment)
    {
        var instruments = thisAlignment.GetInstruments();
        var measurementTargets = thisAlignment.GetInputs();

        List<Alignment> activeConflictingAlignments = new List<Alignment>();
        // The list is materialized before iterating, and the alignment being checked is excluded
        // so it never conflicts with itself.
        foreach (var alignment in DataNode
                                      .GetDescendentToysOfType<Alignment>()
                                      .Where(a => a != thisAlignment && a.IsAlignmentActiveIgnoreNetwork())
                                      .ToList())
        {
            var otherInstruments = alignment.GetInstruments();
            // GetInstruments is intersected in place, so this relies on it returning a fresh set
            // each call; sharing any instrument is a direct conflict.
            otherInstruments.IntersectWith(instruments);
            if (otherInstruments.Any())
                activeConflictingAlignments.Add(alignment);
            else
            {
                // Without shared instruments, a conflict still exists when the other alignment
                // measures a surface fed by this alignment's instruments while this alignment
                // measures a surface fed by the other's instruments.
                var otherTargets = alignment.GetInputs();
                bool disableOtherAlignment = false;
                foreach (var objInLibraryPath in otherTargets)
                {
                    if (objInLibraryPath is PhysicalToy physicalToy)
                    {
                        var pCon = physicalToy.GetContributors();

                        pCon.IntersectWith(instruments);
                        if (pCon.Any())
                        {
                            var instrumentsInThisAlignment = alignment.GetInstruments();
                            if (instrumentsInThisAlignment.Any())
                            {
                                foreach (var objInNewPath in measurementTargets)
                                {
                                    if (objInNewPath is PhysicalToy physToy)
                                    {
                                        var contributors = physToy.GetContributors();
                                        contributors.IntersectWith(instrumentsInThisAlignment);
                                        if (contributors.Any())
                                        {
                                            // Disable the other alignment and break out of two loops
                                            activeConflictingAlignments.Add(alignment);
                                            disableOtherAlignment = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Once the other alignment is added, its remaining targets are skipped so
                        // it is added only once.
                        if (disableOtherAlignment)
                            break;
                    }
                }
            }
        }
        return activeConflictingAlignments;
    }

    /// <summary>
    /// Sets the behavior of an alignment to enable/disable an alignment.
    /// A alignment is not allowed to active, if any of the existing active alignments contain the same instrumens, because
    /// alignments based on same instruments will override each other.
    /// </summary>
    public List<Alignment> SetAlignmentActive(Alignment alignmentToSet, bool active = true)
    {
        List<Alignment> alignmentsWithConflictingInstruments = new();
        if (active)
        {
            var alignmentsToTurnOff = GetActiveAlignmentsThatConflict(alignmentToSet);

            // Only alignments whose frozen state actually changed are reported back, so
            // already-frozen ones are left out of the returned list.
            foreach (Alignment alignment in alignmentsToTurnOff)
            {
                // We change it to frozen manually. 
                if (ComputeEngine.SetFrozen(alignment, true))
                    alignmentsWithConflictingInstruments.Add(alignment);
            }
        }
        // The target alignment is unfrozen only after the conflicting ones are frozen, so two
        // conflicting alignments are never active together; deactivating freezes it without
        // touching others.
        ComputeEngine.SetFrozen(alignmentToSet, !active);
        return alignmentsWithConflictingInstruments;
    }

    /// <summary>
    /// Gets all active alignments for a given instrument. If required, onlyActive is set to true to retrieve only active alignments.
    /// This function would be useful when user sets a measurement for an alignment.
    /// </summary>
    public HashSet<Alignment> GetAlignmentsForInstrument(Instrument inst, bool onlyActive = false)
    {
        HashSet<Alignment> matchingAlignments = new ();
        var alignments = Root.GetDescendentToysOfType<Alignment>();
        // Active here means not frozen, the same flag SetAlignmentActive toggles.
        if (onlyActive)
            alignments = alignments = new HashSet<Alignment>(alignments.Where(alignment => !alignment.IsFrozen));

        foreach (var alignment in alignments)
        {
            var instrumentsForAlignment = alignment.GetInstruments();
            if (instrumentsForAlignment.Contains(inst))
                matchingAlignments.Add(alignment);
        }
        return matchingAlignments;
    }

    public Cubby AddFrame(string name, NTransform frameToWorld)
    {
        return AddFrame(DataNode, name, frameToWorld);
    }

    public Cubby AddFrame(Thing parentIn, string name, NTransform frameToWorld)
    {
        Toy parent = parentIn.GetToy();

        FrameToy frame = new FrameToy { Name = name };
        frame.SetFrame(frameToWorld);
        Cubby newFrameCubby = new Cubby(frame);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newFrameCubby);
        }

        ComputeEngine.MarkDirty(frame, false);

        return newFrameCubby;
    }

    public Cubby AddNode(string name, int? idx = null)
    {
        return AddNode(DataNode, name, idx);
    }

    public Cubby AddNode(Thing parentIn, string name, int? idx = null)
    {
        Toy parent = parentIn.GetToy();
        Node newNode = new Node(true)   // default to visible
        {
            Name = name
        };
        Cubby newNodeCubby = new Cubby(newNode);
        lock (parent)
        {
            // Node = no children. 
            parent.InsertChildAugmentToyNameIfNeeded(idx ?? -1, newNodeCubby, out _, true, true);
        }
        ComputeEngine.MarkDirty(newNode, false);
        return newNodeCubby;
    }

    /// <summary>
    /// Adds new toy to the data tree. 
    /// </summary>
    /// <param name="name">The name of the toy.</param>
    /// <param name="newToy">The new toy.</param>
    /// <param name="idx">The child idx to add newToy to.  Default is to add at the end of the list.</param>
    /// <param name="checkNameUniqueness">Whether to check the uniqueness of the name before adding it.
    /// Can be set to false if the caller makes certain the newToy name is already unique.</param>
    /// <returns>The cubby holding the new toy.</returns>
    public Cubby AddToy(string name, MetrologyBuildingToy newToy,
                        int? idx = null,
                        bool checkNameUniqueness = true)
    {
        return AddToy(DataNode, name, newToy, idx, checkNameUniqueness);
    }

    /// <summary>
    /// Adds new toy to the data tree. 
    /// </summary>
    /// <param name="parentIn">Parent node in which this toy to be added.</param>
    /// <param name="name">The name of the toy.</param>
    /// <param name="newToy">The new toy.</param>
    /// <param name="idx">The child idx to add newToy to.  Default is to add at the end of the list.</param>
    /// <param name="checkNameUniqueness">Whether to check the uniqueness of the name before adding it.
    /// Can be set to false if the caller makes certain the newToy name is already unique.</param>
    /// <returns>The cubby holding the new toy.</returns>
    public Cubby AddToy(Thing parentIn, string name, MetrologyBuildingToy newToy,
                        int? idx = null,
        bool checkNameUniqueness = true)
    {
        Toy parent = parentIn.GetToy();

        newToy.Name = name;
        Cubby newToyCubby = new Cubby(newToy);

        // Required children are made before insertion, as in AddMeshMaker, so watchers never see
        // the toy without them.
        newToy.MakeRequiredChildren();

        lock (parent)
        {
            if (checkNameUniqueness)
                parent.InsertChildAugmentToyNameIfNeeded(idx ?? -1, newToyCubby, out _, true, true);
            else
                parent.InsertChild(idx ?? -1, newToyCubby, false, true, false);  // buckets 
        }

        ComputeEngine.MarkDirty(newToy, false);

        return newToyCubby;
    }

    public Cubby AddToyThatWasDuplicated(Thing parentIn, MetrologyBuildingToy newToy,
        int? idx = null)
    {
        Toy parent = parentIn.GetToy();

        Cubby newToyCubby = new Cubby(newToy);

        // How this works is that duplicates return new toys, but the new cubby
        // is always to the last node in the tree.  We have to fix that so it holds
        // the new data.
        if (newToy.GetFirstHolderOfMe() != newToyCubby)
        {
            newToy.WhoHoldsMe.Remove(newToyCubby);
            newToy.WhoHoldsMe.Insert(0, newToyCubby);
        }

        lock (parent)
        {
            // Inserted without renaming, since the duplicated toy already carries the name it was
            // given.
            parent.InsertChild(idx ?? -1, newToyCubby, false, true, true);  // buckets 
        }

        ComputeEngine.MarkDirty(newToyCubby, false);

        return newToyCubby;
    }

    public (Cubby, PatternToy) AddPatternToy(string name)
    {
        return AddPatternToy(DataNode, name);
    }

    public (Cubby, PatternToy) AddPatternToy(Thing parentIn, string name)
    {
        PatternToy patternToy = new PatternToy();
        Cubby patCubby = AddToy(parentIn, name, patternToy);
        return (patCubby, patternToy);
    }

    public Cubby AddPerimeterFeature(string name)
    {
        return AddPerimeterFeature(DataNode, name);
    }

    public Cubby AddPerimeterFeature(Toy parent, string name)
    {
        PerimeterFeature newFV = new PerimeterFeature
        {
            Name = name
        };
        newFV.MakeRequiredChildren();

        Cubby newFVCubby = new Cubby(newFV);
        bool nameModified;
        lock (parent)
        {
            parent.InsertChildAugmentToyNameIfNeeded(-1, newFVCubby, out nameModified, true, true);
        }

        // done separately to keep the containing structure locked for as little time as possible.
        if (nameModified)
            newFV.GetActual().Name = newFV.GetDefaultNameForPrescribedChild(PrescribedChildTypes.PFChild_Color);

        ComputeEngine.MarkDirty(newFV, false);

        return newFVCubby;
    }

    public Cubby AddMesh(string name, Instrument instrument = null)
    {
        return AddMesh(DataNode, name, instrument);
    }

    public Cubby AddMesh(Thing parentIn, string name, Instrument instrument = null)
    {
        Toy parent = parentIn.GetToy();
        MeshToy newMesh = new MeshToy
        {
            Name = name
        };
        newMesh.MakeRequiredChildren();

        Cubby newMeshCubby = new Cubby(newMesh);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newMeshCubby);
        }

        if (instrument is not null)
            newMesh.SetContributor(instrument);

        ComputeEngine.MarkDirty(newMesh, false);

        return newMeshCubby;
    }

    public bool ExportMesh(MeshToy mesh, UnitOfLength.UnitType exportUnits,
                           NTransform exportFrame, string path)
    {
        try
        {
            // Entering the lock inside the try means ExitReadLock also runs if EnterReadLock
            // throws.
            mesh.EnterReadLock();
            // The mesh is held in the building's units, as the importers store it.
            return MeshingOperations.ConvertMeshToSTL(mesh.GetMeshDataInWorld(true), Converter.BuildingUnits.LengthUnits, exportUnits, exportFrame, path);
        }
        finally
        {
            mesh.ExitReadLock();
        }
    }

    public Cubby AddEmbeddedFile(string name, string filePathName)
    {
        return AddEmbeddedFile(DataNode, name, filePathName);
    }

    public Cubby AddEmbeddedFile(Thing parentIn, string name, string filePathName)
    {
        Toy parent = parentIn.GetToy();
        EmbeddedFileToy newFile = new EmbeddedFileToy
        {
            Name = name
        };

        // A file that cannot be inserted yields null and nothing is added to the tree.
        if (!newFile.InsertFile(filePathName))
            return null;

        Cubby newFileCubby = new Cubby(newFile);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(newFileCubby);
        }

        ComputeEngine.MarkDirty(newFile, false);

        return newFileCubby;
    }

    public List<Toy> PrepareListOfMeasuredDataToRemove(List<Toy> entitiesToClearMeasurementsFrom, 
        bool includeFilterGeometries, bool currentContextOnly = true)
    {
        // Searches only the current context's data node unless currentContextOnly is false, in
        // which case the whole tree from the root is used.
        var toy = currentContextOnly ? this.DataNode : Root.Data;
        HashSet<Toy> filtersToClear = new HashSet<Toy>();
        // A null list means every measurement target and alignment under the search root; a given
        // list is used as is, so alignments appended below are added to the caller's list.
        var ents = entitiesToClearMeasurementsFrom ??
            toy.GetChildToysOfTypeAndDrillContainers<IMeasurementTarget>().Cast<Toy>().ToList();
        IEnumerable<Alignment> alignments = entitiesToClearMeasurementsFrom == null
            ? toy.GetChildToysOfTypeAndDrillContainers<Alignment>()
            : entitiesToClearMeasurementsFrom.OfType<Alignment>();
        ents.AddRange(alignments
            .SelectMany(a => a.GetChildToysOfTypeAndDrillContainers<IMeasurementTarget>().OfType<Toy>()));

        // With nothing to clear, an empty list is returned before any construction lookup.
        if (!ents.Any()) return filtersToClear.ToList();

        var allConstructions = toy.GetDescendentToysOfType<Construction>();
        if (includeFilterGeometries)
        {
            HashSet<Construction> inputConnectedToFilters = new HashSet<Construction>();

            foreach (var ent in ents)
            {
                if (ent is Construction c)
                    inputConnectedToFilters.Add(c);
                //See if a cloud is an input of a construction.
                else if (ent is Cloud)
                {
                    foreach (var con in allConstructions)
                    {
                        // A construction whose input bucket is missing does not count as
                        // connected.
                        if (con.GetInputBucket()
                               ?.GetChildToysAndDrillContainers()
                               .Contains(ent) ?? false)
                            inputConnectedToFilters.Add(con);
                    }
                }
            }

            // Only the direct filter-out child of each connected construction is collected, and
            // constructions without one are skipped.
            var filter1stOrder = inputConnectedToFilters.Select(con => con.GetPrescribedChild(
                                                            PrescribedChildTypes.FEC_FilterOut))
                                                        .Where(filterGeomCubby => filterGeomCubby != null)
                                                        .Select(cub => cub.GetToy());

            filtersToClear.UnionWith(filter1stOrder);
        }

        foreach (var ct in ents)
        {
            if (ct is IMeasurementTarget t)
                filtersToClear.UnionWith(t.GetMeasuredToys());
        }

        // There's a special entity that can set PointToyMeasState.  We need to include these
        // in the list.
        var guidePoints = allConstructions.Where(con => con.GetActualBehavior() is GuidePointBehavior).ToList();

        HashSet<Toy> guidePointMeasurements = new HashSet<Toy>();
        // A guide point is cleared when any of its inputs is already in the clear set, so it is
        // checked after measured toys are collected.
        foreach (var guide in guidePoints)
        {
            var guideInputs = guide.GetInputBucket().GetChildToysAndDrillContainers();
            foreach (var measToy in guideInputs)
            {
                if (filtersToClear.Contains(measToy))
                {
                    guidePointMeasurements.Add(guide);
                    break;
                }
            }
        }

        filtersToClear.UnionWith(guidePointMeasurements);

        return filtersToClear.ToList();
    }

    public Cubby AddCrossSectionAnalysis(string name)
    {
        return AddCrossSectionAnalysis(DataNode, name);
    }

    public Cubby AddCrossSectionAnalysis(Thing parentIn, string name)
    {
        Toy parent = parentIn.GetToy();

        var itb = new CrossSectionAnalysis
        {
            Name = name
        };
        itb.MakeRequiredChildren();
        // this needs to be set to the current settings
        itb.Settings = SettingsBucket.GetSettings<CrossSectionAnalysisSettings>();
        itb.SetupTolerances(SettingsBucket.DefaultTolerances);

        Cubby cubby = new Cubby(itb);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(cubby);
        }

        ComputeEngine.MarkDirty(itb, false);

        return cubby;
    }

    public Cubby AddDrawing(string name, DrawingToy newDrawing)
    {
        return AddDrawing(DataNode, name, newDrawing);
    }

    public Cubby AddDrawing(Thing parentIn, string name, DrawingToy newDrawing)
    {
        return AddToy(parentIn, name, newDrawing);
    }

    public Cubby AddDrawingItemToDrawing(DrawingToy destination, string name, DrawingItemBase newItem)
    {
        return AddToy(destination, name, newItem);
    }

    public Cubby AddCallout(string name, MetrologyBuildingToy calloutData)
    {
        return AddCallout(DataNode, name, calloutData);
    }

    public Cubby AddCallout(Thing parentIn, string name, MetrologyBuildingToy calloutData)
    {
        // A callout with no data is not created, and null is returned.
        if (calloutData == null) return null;
        Toy parent = parentIn.GetToy();

        CalloutToy newCallout = new CalloutToy
        {
            Name = name
        };
        newCallout.SetData(calloutData);
        Cubby cubby = new Cubby(newCallout);
        lock (parent)
        {
            parent.AddChildAugmentToyNameIfNeeded(cubby);
        }

        ComputeEngine.MarkDirty(newCallout, false);

        return cubby;
    }
}
