/*
 * Wraps AddNetworkAlignmentCommand for scripting. OnGetCommandFromThis builds the command with
 * only the activation flag. Instruments, working point groups and nominal point groups are
 * attached only afterwards, in HarvestResults, by copying each parsed list into the matching
 * bucket of the new alignment. OnSetThisFromCommand works the other way: it fills the properties
 * back from a command that has already run, taking instrument paths and the active state from its
 * new alignment.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Alignments
{
    [Category("Alignment")]
    [ExposeToScripting(Description = "Adds a network alignment.")]
    public class IN_AddNetworkAlignment : ScriptingCommandWithFacade<AddNetworkAlignmentCommand>
    {
        public IN_AddNetworkAlignment()
        {
        }

        /// <summary>
        /// A null list means nothing of that kind is copied into the alignment.
        /// </summary>
        public IN_AddNetworkAlignment(List<string> instrumentsToAdd = null, List<string> pointGroupsToAdd = null, List<string> nominalPointGroupsToAdd = null, bool setAsActive = true)
        {
            Instruments = instrumentsToAdd;
            PointGroups = pointGroupsToAdd;
            NominalPointGroups = nominalPointGroupsToAdd;
            SetAsActive = setAsActive;
        }

        [CanBeNull]
        [ListInput("List of instruments.", typeof(string), typeof(Instrument), null, 0, false, "None", ExcludeFromValidation = true)]
        public List<string> Instruments { get; set; }

        [CanBeNull]
        [BucketInput("List of point groups.", PrescribedChild.WorkingPoints, null, 1, false, "None")]
        public List<string> PointGroups { get; set; }

        [CanBeNull]
        [BucketInput("List of nominal point groups.", PrescribedChild.Nominals, null, 2, false, "None")]
        public List<string> NominalPointGroups { get; set; }

        /// <summary>
        /// MappedArgument ties this property to the command's ActivateAfterAdd.
        /// </summary>
        [Input("Set as active?", 3, false, "True", MappedArgument = "ActivateAfterAdd")]
        public bool SetAsActive { get; set; } = true;

        protected override void OnSetThisFromCommand(AddNetworkAlignmentCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);

            // Instruments is replaced only when the new alignment holds at least one instrument;
            // otherwise the current value stays.
            var instruments = _command.NewToy?.GetInstruments();
            if (instruments != null && instruments.Any())
                Instruments = instruments.Select(i => i.GetPath()).ToList();

            // The active flag is derived as the inverse of IsFrozen, so a frozen alignment gives
            // SetAsActive false.
            SetAsActive = !cmd.NewToy.IsFrozen;
        }

        protected override AddNetworkAlignmentCommand OnGetCommandFromThis()
        {
            return new AddNetworkAlignmentCommand(CurrentFacade)
            {
                ActivateAfterAdd = SetAsActive
            };
        }

        protected override void HarvestResults()
        {
            // Waiting first lets NewToy and its buckets be read after pending changes have
            // settled.
            WaitForChanges();

            // If the command created no alignment, none of the lists are copied.
            if (_command?.NewToy == null)
                return;

            List<Instrument> instruments;
            InputValidator.Parse(() => Instruments, out instruments);
            if (instruments.HasElements())
            {
                // CopyCommand is given each instrument's first holder, not the instrument itself.
                var instrumentCubbies = instruments.Select(i => i.GetFirstHolderOfMe()).ToList();
                var bucket = _command.NewToy.GetInstrumentsBucket();
                var instrumentCopyCommand = new CopyCommand(_command.Facade, instrumentCubbies, bucket, false);
                RunSync(instrumentCopyCommand);
            }
            
            List<PointGroupToy> pointGroups;
            InputValidator.Parse(() => PointGroups, out pointGroups);
            // Each block runs only when its parsed list has elements. Each copy is synchronous, so
            // instruments land first, then working point groups, then nominal ones.
            if (pointGroups.HasElements())
            {
                var pointGroupBucket = _command.NewToy.GetPointGroupsBucket();
                var pointGroupCubbies = pointGroups.Select(i => i.GetFirstHolderOfMe()).ToList();
                var pointGroupCopyCommand = new CopyCommand(CurrentFacade, pointGroupCubbies, pointGroupBucket, false);
                RunSync(pointGroupCopyCommand);
            }

            List<PointGroupToy> nominalPointGroups;
            InputValidator.Parse(() => NominalPointGroups, out nominalPointGroups);
            if (nominalPointGroups.HasElements())
            {
                // Nominal point groups go to the nominal points bucket, kept apart from the
                // working point groups bucket.
                var nominalPointGroupBucket = _command.NewToy.GetNominalPointsBucket();
                var nominalPointGroupCubbies = nominalPointGroups.Select(i => i.GetFirstHolderOfMe()).ToList();
                var nominalPointGroupCopyCommand = new CopyCommand(CurrentFacade, nominalPointGroupCubbies, nominalPointGroupBucket, false);
                RunSync(nominalPointGroupCopyCommand);
            }
        }
    }
}
