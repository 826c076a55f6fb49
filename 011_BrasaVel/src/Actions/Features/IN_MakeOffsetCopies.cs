/*
 * Builds a MakeOffsetCopiesCommand from script inputs and, in reverse, maps an executed command
 * back into script form. OnGetCommandFromThis packs the copy count, the converted spacing and the
 * reverse flag into OffsetCopySettings, takes the starting transform from a toy, resolves the
 * optional parent cubby, and creates the command. The toy comes either from parsing
 * ReferenceObject or from _toyToCopy. IN_MakeOffsetPlanesFromWorkingFrame fills _toyToCopy and
 * _treatToyAsFirstCopy before calling into this method. OnSetThisFromCommand rejects a plane
 * origin that is not attached to the building, and records working-frame plane copies as that
 * subclass.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Generic MakeOffsetCopies command.  Hide from UI Script Editor.")]
    public class IN_MakeOffsetCopies : ScriptingCommandWithFacade<MakeOffsetCopiesCommand>
    {
        /// <summary>
        /// A seed toy supplied by a subclass. When it is non-null, ReferenceObject is not parsed
        /// and the origin becomes the working frame toy; when it is null, the named reference
        /// object is used.
        /// </summary>
        protected PhysicalToy _toyToCopy;
        /// <summary>
        /// Passed straight to the command. The constructor below sets it false; the working-frame
        /// subclass sets it true just before delegating to OnGetCommandFromThis.
        /// </summary>
        protected bool _treatToyAsFirstCopy;

        /// <summary>
        /// Number of copies to be created
        /// </summary>
        [Input("Number of copies.", 1, false, defaultArg: "3", MappedArgument = "OffsetCopySettings.NumberOfCopies")]
        public int NumberOfCopies { get; set; } = 3;

        /// <summary>
        /// Offset spacing
        /// </summary>
        [ConverterInput("Offset spacing.", null, null, 2, false, defaultArg: "0.25", MappedArgument = "OffsetCopySettings.OffsetSpacing")]
        public double OffsetSpacing { get; set; } = 0.250;

        public IN_MakeOffsetCopies()
        {
        }

        public IN_MakeOffsetCopies(string toyToCopy, int numOfCopies = 3, double offsetSpacing = 0.250,
            string parent = null, bool reverseDirection = false, string newGroupName = null)
        {
            ReferenceObject = toyToCopy;
            NumberOfCopies = numOfCopies;
            OffsetSpacing = offsetSpacing;
            ReverseDirection = reverseDirection;
            Parent = parent;
            NewGroupName = newGroupName;
            // _toyToCopy is left null here, so a command built from this constructor always
            // resolves ReferenceObject by name.
            _treatToyAsFirstCopy = false;
        }

        /// <summary>
        /// Reference object to make copies from
        /// </summary>
        [ToyInput("Object to copy", typeof(PhysicalToy), "Reference object \"{0}\" does not exist.", 0, true, MappedArgument = "OffsetCopySettings.OriginToy")]
        public string ReferenceObject { get; set; }

        /// <summary>
        /// Parent, or container, to place copies into
        /// </summary>
        [CanBeNull]
        [CubbyInput("Parent for the copies.  Offset copies will be placed at the root if no parent is specified.", null, 3, false, defaultArg: "None", MappedArgument = "DestinationParentCubby")]
        public string Parent { get; set; }

        /// <summary>
        /// Group name to use for the copies
        /// </summary>
        [Input("Custom group name for offset copies.", 5, false, defaultArg: "None")]
        public string NewGroupName { get; set; }

        /// <summary>
        /// Indicate whether the direction of the offset should be reversed
        /// </summary>
        [Input("Indicates whether the direction of the offset should be reversed.", 4, false, defaultArg: "False", MappedArgument = "OffsetCopySettings.ReverseTransform")]
        public bool ReverseDirection { get; set; }

        protected override MakeOffsetCopiesCommand OnGetCommandFromThis()
        {
            // The script value is converted with ConvertToBuildingLength before it goes into the
            // settings, so the command receives building units and not the raw script number.
            var offsetSpacing = ConvertToBuildingLength(OffsetSpacing);
            var copySettings = new OffsetCopySettings
            {
                NumberOfCopies = NumberOfCopies,
                OffsetSpacing = offsetSpacing,
                ReverseTransform = ReverseDirection,
            };

            PhysicalToy toyToCopy;
            if (_toyToCopy == null)
            {
                // Parse resolves the name to a PhysicalToy. OriginToy is not assigned in this
                // branch.
                InputValidator.Parse<PhysicalToy>(() => ReferenceObject, out toyToCopy);
                copySettings.StartingTransform = toyToCopy.Transform;
            }
            else
            {
                toyToCopy = _toyToCopy;
                copySettings.StartingTransform = toyToCopy.Transform;
                // With a preset seed toy, copies are positioned relative to the working frame toy,
                // while the seed's own transform is still the starting point.
                copySettings.OriginToy = CurrentFacade.Building.Converter.WorkingFrameToy;
            }

            InputValidator.Parse<Cubby>(() => Parent, out var parent);

            return new MakeOffsetCopiesCommand(CurrentFacade, toyToCopy, copySettings, _treatToyAsFirstCopy, NewGroupName,
                parent);
        }
        /// <summary>
        /// Converts a recorded command back into this script command. The early return skips base,
        /// so no properties are filled from a rejected command.
        /// </summary>
        protected override void OnSetThisFromCommand(MakeOffsetCopiesCommand cmd)
        {
            if (cmd.OffsetCopySettings.OriginToy is PlaneToy planeToy && !planeToy.HasBeenAttachedToBuilding)
            {
                // A plane origin that has not been attached to the building marks the mapping as
                // failed.
                CommandResult = false;
                return;
            }

            // By using the MakeOffsetCopiesCommand command, one might have applied a rotation to the
            // WorkingFrame if copying a plane.  In this case, replace with
            // new IN_MakeOffsetPlanesFromWorkingFrame so a plane seed will be created.
            if (cmd.OriginIsWorkingFrame && cmd.ToyToCopy is PlaneToy)
            {
                MappedSetCommand = new IN_MakeOffsetPlanesFromWorkingFrame();
            }

            base.OnSetThisFromCommand(cmd);
        }
    }
}
