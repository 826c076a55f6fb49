/*
 * Exposes a paraboloid's focal length to scripting in display length units. Reads convert the
 * stored building-unit value for display and return NaN when the object is not valid. Writes
 * convert the value back to building units and apply it through a property-setting command that
 * runs synchronously.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Data;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic;
using UI.Localization;

namespace BrasaVel.Data
{
    [ExposeToScripting("Paraboloid (Actual/Nominal)")]
    public class IN_Paraboloid : IN_PhysicalToy<ParaboloidToyViewModel>
    {
        public IN_Paraboloid() : base() { }
        public IN_Paraboloid(ParaboloidToyViewModel item) : base(item) { }
        public IN_Paraboloid(string item) : base(item) { }

        [Parameter("FocalLength")]
        public double FocalLength
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.ParaboloidGeom.FocalLength);
            }
            set
            {
                // If the toy cannot be modified, the set silently does nothing.
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // The member is addressed by the name "FocalLength" on the paraboloid geometry, so
                // that string must match the member.
                var command = new SetPropertyOrFieldCommand(ViewModel.Facade,
                                                            ViewModel.Toy.ParaboloidGeom,
                                                            "FocalLength",
                                                            ConvertToBuildingLength(value),
                                                            ViewModel.Toy)
                {
                    Description = UI.Localization.Strings.Set + " " + PropertyStrings.Focal_Length
                };
                RunSync(command);
                WaitForChanges();
            }
        }

    }
}
