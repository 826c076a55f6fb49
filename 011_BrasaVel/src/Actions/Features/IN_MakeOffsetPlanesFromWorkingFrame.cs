using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.Features
{
    /// <summary>
    /// Offsets planes from the working frame along one of its axes. The seed plane is generated
    /// instead of read from an existing object.
    /// </summary>
    [Category("Features")]
    [ExposeToScripting(Description = "Make offset copies from working frame.")]
    public class IN_MakeOffsetPlanesFromWorkingFrame : IN_MakeOffsetCopies
    {
        public IN_MakeOffsetPlanesFromWorkingFrame()
        {
        }

        public IN_MakeOffsetPlanesFromWorkingFrame(
            string originFrame, int numOfCopies, double offsetSpacing,
            string parent = null, bool reverseDirection = false, string newGroupName = null,
            string offsetAxis = "Z", double startingOffset = 0.000) : base(null, numOfCopies, offsetSpacing,
            parent, reverseDirection, newGroupName)
        {
            // The base constructor receives null, so ReferenceObject is set here afterwards.
            ReferenceObject = originFrame;
            OriginAxis = offsetAxis;
            StartingOffset = startingOffset;
        }

        /// <summary>
        /// Axis of origin frame used to offset the copies.
        /// </summary>
        [EnumInput("Axis direction.", typeof(PlaneDirection), 6, false, defaultArg: "0", MappedArgument = "OffsetCopySettings.SelectedDirection")]
        public string OriginAxis { get; set; }

        /// <summary>
        /// Starting offset from the origin frame
        /// </summary>
        [ConverterInput("Starting offset.", null, null, 7, false, defaultArg: "0", MappedArgument = "OffsetCopySettings.StartingOffset")]
        public double StartingOffset { get; set; }

        protected override MakeOffsetCopiesCommand OnGetCommandFromThis()
        {
            // With a blank axis no seed is built, and the base command falls back to parsing
            // ReferenceObject.
            if (!string.IsNullOrWhiteSpace(OriginAxis))
            {
                // StartingOffset is converted to building length, the same way as OffsetSpacing.
                var startingOffset = ConvertToBuildingLength(StartingOffset);
                _toyToCopy = UpdateSeedPlane(CurrentFacade, OriginAxis, ReverseDirection, startingOffset);
            }

            // The generated seed plane is itself the first copy, so the command must not add
            // another copy at the seed position.
            _treatToyAsFirstCopy = true;
            return base.OnGetCommandFromThis();
        }

        /// <summary>
        /// Helper to provide auto complete vaules to the script author
        /// </summary>
        /// <param name="facade">The facade</param>
        /// <param name="propertyName">The property name</param>
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            // Only OriginAxis has suggestions; every other property gets null.
            if (propertyName == nameof(OriginAxis))
            {
                var autoCompleteItem = new AutoCompleteItem(typeof(string))
            {
                new ValueDetail{ Value = "X", Description = "X Axis", Source = PlaneDirection.YZ},
                new ValueDetail{ Value = "Y", Description = "Y Axis", Source = PlaneDirection.XZ},
                new ValueDetail{ Value = "Z", Description = "Z Axis", Source = PlaneDirection.XY},
            };

                return new AutoCompleteItems { autoCompleteItem };
            }

            return null;
        }

        /// <summary>
        /// Updates plane for proper seed to be created using offset command
        /// </summary>
        /// <param name="facade">The open facade</param>
        /// <param name="offsetAxis">Axis along which plane will be offset</param>
        /// <param name="reverseDirection">Indicates whether offset should proceed in reverse</param>
        /// <param name="startingOffset">The chosen starting offset</param>
        /// <returns>Plane with updated offset and normal vector</returns>
        public static PlaneToy UpdateSeedPlane(IFacade facade, string offsetAxis,
            bool reverseDirection, double startingOffset)
        {
            // Both the stored frame and the plane transform are copies. Shifting the plane
            // therefore never moves the working frame.
            var workingFrameTransform = facade.Building.Converter.WorkingFrame.MakeCopy();
            var plane = new PlaneToy { Name = PropertyStrings.Cut_Plane};

            var transform = workingFrameTransform.MakeCopy();
            // The plane keeps a reference to the same transform object, so the shift below moves
            // the plane.
            plane.Transform = transform;

            RotatePlaneAxis(ref plane, facade, offsetAxis);

            // The shift runs after the rotation, so it follows the selected axis, now local Z.
            // Reversing negates it: a starting offset of 2 becomes -2 along the axis.
            transform.ShiftTranslationAlongZAxis((reverseDirection ? -1 : 1) * startingOffset);

            return plane;
        }

        /// <summary>
        /// Rotates orientation of plane such that desired axis lies along positive z-axis
        /// </summary>
        /// <param name="plane">plane to rotate</param>
        /// <param name="facade">The open facade</param>
        /// <param name="axis">The desigred offset axis</param>
        private static void RotatePlaneAxis(ref PlaneToy plane, IFacade facade, string axis)
        {
            // The axes are cycled so the chosen axis becomes Z and the frame stays right-handed.
            // Any value other than "X", "Y" or "Z" leaves the copied working-frame orientation
            // unchanged. The match is case-sensitive.
            facade.Building.Converter.WorkingFrame.GetAxes(out var xAxis, out var yAxis, out var zAxis);
            // To produce offset copies in the build volume,
            // the selected axis must point in the positive z-direction, which is the direction
            // considered forward in the offset command
            if (axis.Equals("Z"))
            {
                plane.Transform.SetAxes(xAxis, yAxis, zAxis);
            }
            else if (axis.Equals("Y"))
            {
                plane.Transform.SetAxes(zAxis, xAxis, yAxis);
            }
            else if (axis.Equals("X"))
            {
                plane.Transform.SetAxes(yAxis, zAxis, xAxis);
            }
        }
    }
}
