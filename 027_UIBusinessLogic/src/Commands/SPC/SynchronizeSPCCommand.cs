using System;

using System.Threading;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Importers;
using GARSALIA.Meshing;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Commands.SPC
{
    /// <summary>
    /// Brings every SPC sample node at the root, or only SampleNodeToSync, up to date with the SPC
    /// control node; not undoable, so each nested step commits as it runs.
    /// </summary>
    public class SynchronizeSPCCommand : CommandWithCubbyResultsBase
    {
        /// <summary>
        /// When true, instruments connected at the start are disconnected before the sync and
        /// reconnected by path afterwards.
        /// </summary>
        private bool _reconnectInstruments;

        public override Exception CanExecuteException => null;
               
        protected override bool Undoable => false;

        public SPCSampleNode SampleNodeToSync { get; }

        /// <summary>
        /// A null sampleNodeToSync means every SPC sample node directly under the building root is
        /// synced.
        /// </summary>
        public SynchronizeSPCCommand(IFacade facade, SPCSampleNode sampleNodeToSync = null, bool reconnectInstruments = true) : base(facade)
        {
            SampleNodeToSync = sampleNodeToSync;
            _reconnectInstruments = reconnectInstruments;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var controlNode = Facade.SPCManager.ControlNode;
            // With no control node there is nothing to sync from, so the command reports failure
            // and changes nothing.
            if (controlNode == null)
            {
                LastResult = false;
                return;
            }

            // The control's computed state is swept before it is used as the template for
            // duplication.
            Facade.Building.ComputeEngine.DemandSweep(default);

            var sampleNodes = SampleNodeToSync != null ? SampleNodeToSync.YieldList() : Facade.Building.Root.GetToy().GetDirectChildToys().OfType<SPCSampleNode>().ToList();

            var instrumentPathsToReconnect = new List<string>();
            if (_reconnectInstruments)
            {
                var connectedInstruments = Facade.InstManager.ConnectedInstruments.Select(t => (Instrument)t.GetToy()).ToList();
                // Paths are stored instead of instrument objects because syncing may replace the
                // instrument toys; the paths are looked up again after the sync.
                instrumentPathsToReconnect = connectedInstruments.Select(i => i.GetPath()).ToList();
                var disconnectInstrumentCommand = new DisconnectInstrumentCommand(Facade, connectedInstruments);
                DoNestedCommand(disconnectInstrumentCommand, cancelToken);
            }

            // Building change notifications are held back for the whole sync and only resumed
            // after every sample is updated and marked dirty.
            Facade.PauseBuildingChangeQueue();

            var cubbiesToRemove = new List<Cubby>();
            var thingsToDirty = new HashSet<GARSALIA.Data.Framework.Thing>();
            // One serializer is shared by every sample; PrepareNewDuplicateSet starts a fresh set
            // for each sample so duplicates are not shared between samples.
            using var duplicationSerializer = new DuplicationSerializer(Facade, new List<MetrologyBuildingToy> { controlNode },
                                                                        new GarsaliaDuplicationUserInfo { LockDuplicates = true, DuplicateMeasurements = false, BakeConstructionBehaviors = true, FreezeDuplicatedAlignments = false },
                                                                        ShouldBeReference);

            // The status text shows a one-based position, e.g. the third of five samples reads
            // "(3/5)".
            var totalCount = sampleNodes.Count;
            for (var i = 0; i < totalCount; i++)
            {
                var sampleNode = sampleNodes[i];
                StatusUpdater.Update(string.Format(CommandStrings.Synchronizing__0_, sampleNode.Name) + $" ({i + 1}/{totalCount})");

                var localReferencesToUpdate = new List<(Cubby existingCubby, Cubby cubbyToUpdate)>();

                // Build a dictionary of instrument paths-to-translations so the new sample node can retain existing calibrations
                var instTranslations = sampleNode.GetDescendentToysOfType<Instrument>().ToDictionary(inst => inst.GetPath(), inst => inst.InstTrans);

                // Must run before the control's data node and playlist are walked, or the
                // duplicates for this sample would join the previous sample's set.
                duplicationSerializer.PrepareNewDuplicateSet();

                // Update the sample node data node and the playlist
                // The playlist may refer to the same toys that the data node does, so we can't call these statements from within the same loop
                UpdateSampleForControlParent(controlNode.DataNode, sampleNode, localReferencesToUpdate, duplicationSerializer, cubbiesToRemove, thingsToDirty);
                UpdateSampleForControlParent(controlNode.PlayList, sampleNode, localReferencesToUpdate, duplicationSerializer, cubbiesToRemove, thingsToDirty);
                // Can't update local references until after both the data node and playlist have been fully synced, or we risk updating the same toy twice
                UpdateLocalReferences(localReferencesToUpdate, sampleNode, thingsToDirty);

                // Restores the calibrations saved before the sync on whichever instrument now
                // lives at the same path; a path that no longer holds an instrument is skipped.
                foreach (var (path, transform) in instTranslations)
                {
                    var toy = Facade.Building.FindToy(path);
                    if (toy is Instrument instrument)
                        instrument.InstTrans = new NScalingTransform(transform);
                }

                // Need to update the datum stack in case we synced the node where a GD&T framework lives
                Facade.WrappedDatumsMediator.UpdateAvailableDatums(duplicationSerializer.GetActivatedToys().OfType<ICanBeDatum>());
            }

            StatusUpdater.Update(CommandStrings.Recomputing_Samples);
            // Dirtying happens once, after every sample, so the duplicated, inserted and replaced
            // toys are recomputed together.
            Facade.Building.ComputeEngine.MarkDirty(thingsToDirty);

            Facade.ResumeBuildingChangeQueue();
            // Text box annotations and graphics read the synced building, so the queued changes
            // must be processed before they run.
            Facade.WaitForBuildingChangeQueueToCatchUp();
            
            ProcessAffectedTextBoxAnnotations();

            Facade.MainGraphicsViewModel.InitializeGraphicsAndOverlyForNewContext();

            // Only reconnects the instruments that were connected at the start; paths that no
            // longer resolve to an instrument are dropped.
            if(instrumentPathsToReconnect.Any())
            {
                var instrumentsToReconnect = instrumentPathsToReconnect.Select(p => Facade.Building.FindToy(p)).OfType<Instrument>().ToList();
                var connectInstrumentCommand = new ConnectInstrumentCommand(Facade, instrumentsToReconnect);
                DoNestedCommand(connectInstrumentCommand, cancelToken);
            }

            var synchronizationCompleteToast = new ShowToastPayload(CommandStrings.Synchronization_Complete, ToastSeverity.Information)
            {
                ToastID = this // Explicitly setting this here so that we flag the toast as being associated with this command
            };
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(synchronizationCompleteToast);
            RequestDirtSweep();
        }

        /// <summary>
        /// Sync the non-measurement, non-construction (Other) children of the given control parent with the sample node.
        /// </summary>
        /// <param name="controlParent">A control parent node in the control that should be synced with the sample; could be the control or any toy or cubby underneath the control that has non-measurement, non-construction children</param>
        /// <param name="sampleNode">The sample node with potentially outdated content</param>
        /// <param name="localReferencesToUpdate">Keeps track of references to local toys where the toy might not have been updated yet (it may get updated later in the algorithm); don't update those until after this algorithm finishes</param>
        /// <param name="cubbiesToRemove">Keep track of duplicates that will be deleted so we only delete them once (the same duplicate may appear multiple times through the control, and if we don't keep track of them we could potentially call DoNestedCommand twice for the same cubby which will cause problems)</param>
        private void UpdateSampleForControlParent(GARSALIA.Data.Framework.Thing controlParent, SPCSampleNode sampleNode, List<(Cubby existingCubby, Cubby cubbyToUpdate)> localReferencesToUpdate, DuplicationSerializer duplicationSerializer, List<Cubby> cubbiesToRemove, HashSet<GARSALIA.Data.Framework.Thing> thingsToDirty)
        {
            // Throws when the sample has no equivalent for this control parent.
            var sampleThing = GetEquivalentSampleThing(controlParent, sampleNode);
            
            // Find equivalent cubbies in the sample and delete the ones that no longer exist in the control
            // Since this is a deep sync, if some toy is deleted from control that toy might have some children that still exist in another part of the control (like on the DDM)
            // Try to remove them and select the actual cubbies for deletion
            var newCubbiesToRemove = sampleThing.Children.Where(c => !cubbiesToRemove.Contains(c) && ShouldBeRemovedIfNotInControl(c) && Facade.Building.GetEquivalentCubbyForContext(c, Facade.SPCManager.ControlNode) == null).ToList();
            cubbiesToRemove.AddRange(newCubbiesToRemove);
            // cubbiesToRemove builds up across the whole walk and every sample, so this delete
            // gets only the cubbies not already deleted; locked duplicates are deletable here.
            var deleteDuplicatesCommand = new DeleteCommand(Facade, newCubbiesToRemove, DeletionMode.Default) { AllowLockedItemsToBeDeleted = true, DeleteSpawnedFromCompute = true };
            DoNestedCommand(deleteDuplicatesCommand, CancellationToken.None);

            // Tracks the position among the children that are synced, so skipped control children
            // do not take up a slot in the sample.
            var index = -1;
            foreach (var controlChild in controlParent.Children)
            {
                var controlChildToy = (MetrologyBuildingToy)controlChild.GetToy();
                if (!ShouldBeSynced(controlChildToy))
                    continue;

                var equivalentCubby = Facade.Building.GetEquivalentCubbyForContext(controlChild, sampleNode);
                
                var isReference = ShouldBeReference(controlChild);
                // A toy counts as deep-synced when this cubby is not the toy's first holder,
                // meaning the toy also appears elsewhere in the control.
                var deepSync = !ReferenceEquals(controlChild, controlChildToy.GetFirstHolderOfMe());
                index += 1;
                if (equivalentCubby == null)
                {
                    if (isReference)
                    {
                        // Duplicate the cubby from the control and insert it into the sample node
                        var sampleCubby = new Cubby(controlChildToy, controlChild.ChildTag);
                        // A reference cubby holds the control's own toy rather than a copy.
                        sampleThing.InsertChild(index, sampleCubby, enforceUniqueSiblingNames: false, notify: false);
                        thingsToDirty.Add(sampleCubby);
                    }
                    else if (deepSync)
                    {
                        // Dive into this toy before adding it to the sample so we can start with a fresh copy that still has existing references
                        // However, the children of this toy may reference toys in the old sample node that haven't been synced yet
                        var sampleCubby = new Cubby(controlChildToy, controlChild.ChildTag);
                        // The new cubby points at the control toy for now; UpdateLocalReferences
                        // later swaps in the sample's equivalent of the toy's first holder.
                        localReferencesToUpdate.Add((controlChildToy.GetFirstHolderOfMe(), sampleCubby));
                        sampleThing.InsertChild(index, sampleCubby, enforceUniqueSiblingNames: false, notify: false);
                    }
                    else
                    {
                        // This is not a reference, and the toy has no children to find references in
                        // Create a duplicate; if it's also in the top-level playlist the serializer will return an existing copy of that duplicate
                        var newToy = duplicationSerializer.GetTargetToyAndPrepareViewModel(controlChildToy);
                        sampleThing.InsertChild(index, new Cubby(newToy, controlChild.ChildTag), enforceUniqueSiblingNames: false, notify: false);
                        thingsToDirty.Add(newToy);
                    }
                }
                else
                {
                    // References and deep-synced toys already in the sample keep their place and
                    // content; only plain duplicates are reordered and replaced.
                    if (!isReference && !deepSync)
                    {
                        // Synchronize the relative order of the toy
                        var currentIndex = equivalentCubby.IndexInParent();

                        if (index != currentIndex)
                        {
                            // Move the cubby and start immediately because we are in the middle of typically running this inside a command.
                            new MoveCubbiesTracker(Facade.Building, equivalentCubby.YieldList(), sampleThing, index, null).MoveCubbies(true);
                        }

                        // Data field toys already in the sample are kept, so values entered in the
                        // sample are not overwritten.
                        if (ShouldBeReplacedIfAlreadyExists(controlChildToy))
                        {
                            // Replace existing toy with the new version, also ensuring we get new deep instances thanks to the serializer
                            var newToy = duplicationSerializer.GetTargetToyAndPrepareViewModel(controlChildToy);
                            Facade.Building.ReplaceToyKeepingExistingHolders(equivalentCubby.GetToy(), newToy, ToySwapChildrenAction.ReplaceEquivalent);
                            thingsToDirty.Add(newToy);
                        }
                    }
                }
                
                // Only plain duplicates are walked into through the toy; references and
                // deep-synced toys are synced through their own holders.
                if (!isReference && !deepSync)
                {
                    // This child is not a reference and the toy has no children to find references in
                    UpdateSampleForControlParent(controlChildToy, sampleNode, localReferencesToUpdate, duplicationSerializer, cubbiesToRemove, thingsToDirty);
                }

                // Sync the children held by the cubby itself
                UpdateSampleForControlParent(controlChild, sampleNode, localReferencesToUpdate, duplicationSerializer, cubbiesToRemove, thingsToDirty);
            }
        }

        private void UpdateLocalReferences(List<(Cubby existingCubby, Cubby cubbyToUpdate)> localReferencesToUpdate, SPCSampleNode sampleNode, HashSet<GARSALIA.Data.Framework.Thing> thingsToDirty)
        {
            foreach (var (existingCubbyReferencedInSample, cubbyReferencingTheExistingCubby) in localReferencesToUpdate)
            {
                // Runs only after the whole sample has been walked, so the equivalent found here
                // is the synced one.
                var equivalentCubby = Facade.Building.GetEquivalentCubbyForContext(existingCubbyReferencedInSample, sampleNode);
                var replacementToy = equivalentCubby.GetToy();

                cubbyReferencingTheExistingCubby.ReplaceToy(replacementToy);
                thingsToDirty.Add(cubbyReferencingTheExistingCubby);
            }
        }

        /// <summary>
        /// Reference children share the control's toy with every sample instead of being
        /// duplicated; this also tells the serializer which toys not to copy.
        /// </summary>
        private bool ShouldBeReference(Cubby cubby)
        {
            if (cubby.ChildTag == PrescribedChild.FirstAlignment)
                return true;

            var toy = cubby.GetToy();
            if (toy is EmbeddedFileToy or CADToy or WorldFrameToy or WeightToy)
                return true;

            // Only clouds of the default type are shared; other clouds are duplicated per sample.
            if (toy is Cloud cloud)
                return cloud.CloudType == default(CloudType);

            if (toy is Construction construction)
                return construction.Behavior is GuidePointBehavior;

            return false;
        }

        private bool ShouldBeSynced(MetrologyBuildingToy toy)
        {
            if (!toy.CanBeDuplicatedAsChild)
                return false;

            // Measurements, scan passes and SPC reports belong to each sample and are never copied
            // from the control.
            if (toy is SPCReportToy or ScanPassToy || toy is PhysicalToy physicalToy && physicalToy.IsMeasurement())
                return false;

            return true;
        }

        private bool ShouldBeReplacedIfAlreadyExists(MetrologyBuildingToy toy)
        {
            // Data field toys are never replaced once they exist in the sample.
            if (toy is DataFieldToy)
                return false;

            return true;
        }

        private GARSALIA.Data.Framework.Thing GetEquivalentSampleThing(GARSALIA.Data.Framework.Thing controlParent, SPCSampleNode sampleNode)
        {
            // A toy parent is looked up through its first holder, and the sample's toy is returned
            // rather than the cubby.
            var controlParentCubby = controlParent is Cubby cubby ? cubby : ((Toy)controlParent).GetFirstHolderOfMe();
            var sampleEquivalent = Facade.Building.GetEquivalentCubbyForContext(controlParentCubby, sampleNode);
            if (sampleEquivalent == null)
                throw new InvalidOperationException();

            if (controlParent is not Cubby)
                return sampleEquivalent.GetToy();

            return sampleEquivalent;
        }

        private bool ShouldBeRemovedIfNotInControl(Cubby cubby)
        {
            var toy = cubby.GetToy();
            // Only regular children are removed; prescribed children such as the first alignment
            // are kept.
            if (cubby.ChildTag != PrescribedChild.RegularChild)
                return false;
            if (!ShouldBeSynced((MetrologyBuildingToy) toy))
                return false;
            // is a guide point construction
            if (toy is Construction { Behavior: GuidePointBehavior })
                return false;
            // is a callout that was created uniquely for the sample
            if (toy is CalloutRegionalValueToy { CreatedInSample: true })
                return false;
            // Callouts on sample-only regional value toys are kept, and their graphics anchor is
            // cleared.
            if (toy is DrawingCallout drawingCallout
                && drawingCallout.GetCalloutToy() is CalloutRegionalValueToy { CreatedInSample: true })
            {
                ((DrawingCalloutToyViewModel) Facade.ViewModelManager.ViewModelForToy(drawingCallout)).GraphicsAnchor = null;
                return false;
            }
            
            // has children that should not be deleted
            if (toy is Node node)
            {
                var hasCalloutRegionalValueToyChild =
                    node.GetDirectChildToys()
                        .Any(t => t is CalloutRegionalValueToy { CreatedInSample: true });
                if (hasCalloutRegionalValueToyChild)
                    return false;
            }

            // Clouds built from scan passes keep sample measurement data, so they are not removed.
            if (toy is CloudWithInputs cloudWithInputs && cloudWithInputs.GetInputScanPasses().Count > 0)
                return false;
            
            return true;
        }

        private void ProcessAffectedTextBoxAnnotations()
        {
            var rtfHelper = GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaRichTextBoxHelper>();
            // One buffer is reused for every field; TextSource is set only when UpdateField
            // reports a change.
            string data = null;
            foreach (var node in Facade.SPCManager.GetSPCNodes(false))
            {
                var annotationVms = node.GetDescendentToysOfType<DrawingAnnotation>()
                                        .Select(da => (DrawingAnnotationToyViewModel)Facade.ViewModelManager.ViewModelForToy(da))
                                        .ToList();
                var dataFieldToys = node.GetDescendentToysOfType<DataFieldToy>();

                if (annotationVms.Any())
                {
                    foreach (var annVm in annotationVms)
                    {
                        if (annVm.AnnotationVm is not TextBoxAnnotationViewModel textBoxAnnVm)
                            continue;
                        foreach (var dataFieldToy in dataFieldToys)
                        {
                            if (rtfHelper.UpdateField(textBoxAnnVm, dataFieldToy, out data))
                                textBoxAnnVm.TextSource = data;
                        }
                    }
                }
            }
        }

        public override string Description
        {
            get => CommandStrings.Synchronize_Samples;
            set { }
        }

        public override IProgressDialogBehavior ProgressDialogBehavior =>
            new ProgressDialogBehavior
            {
                LocalizedHeader = CommandStrings.Synchronize_Samples,
                LocalizedMessage = CommandStrings.Preparing_to_Synchronize
            }.ShowsDialogImmediately();
    }
}
