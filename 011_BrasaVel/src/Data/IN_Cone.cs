/*
 * Exposes a cone to scripts with two settable parameters, its apex angle and its length. Reads
 * return NaN for an invalid wrapper. Writes are ignored when the toy can't be modified. Otherwise
 * a write converts the value to building units, runs a SetPropertyOrFieldCommand synchronously and
 * waits for changes before returning.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.ComponentModel;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;
using IN = BrasaVel.Data.Base;

namespace BrasaVel.Data
{
    [ExposeToScripting("Cone Actual/Nominal object", false)]
    public class IN_Cone : IN_PhysicalToy<ConeToyViewModel>
    {
        public IN_Cone()
        {
        }

        public IN_Cone(ConeToyViewModel item)
            : base(item)
        {
        }

        public IN_Cone(string coneName)
            : base(coneName)
        {
        }

        #region Parameters

        /// <summary>
        /// Apex Angle of a cone.
        /// </summary>
        [Parameter("Apex Angle")]
        public double ApexAngle
        {
            get
            {
                if (!Valid)
                    return double.NaN;
                // The apex angle is stored as the cone geometry's IncludedAngle in building angle
                // units. The setter targets that same member on ConeGeom, not on the toy.
                return ConvertFromBuildingToDisplayAngle(ViewModel.Toy.ConeGeom.IncludedAngle);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.ConeGeom, nameof(ViewModel.Toy.ConeGeom.IncludedAngle), ConvertToBuildingAngle(value), ViewModel.Toy)
                {
                    Description = Strings.Set + " " + PropertyStrings.Apex_Angle,
                };

                RunSync(command);

                WaitForChanges();
            }
        }

        [Parameter("Length")]
        public double? Length
        {
            get
            {
                if (!Valid)
                    return double.NaN;
                // Length comes straight from the view model's display value, so no unit conversion
                // happens here, unlike ApexAngle.
                return ViewModel.Length.DisplayValue.Value;
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // value.Value throws InvalidOperationException when null is assigned, which the
                // nullable type allows. Otherwise the length is converted to building units and
                // set on the toy.
                var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, nameof(ViewModel.Toy.Length), ConvertToBuildingLength(value.Value), ViewModel.Toy)
                {
                    Description = Strings.Set + " " + PropertyStrings.Apex_Angle,
                };

                RunSync(command);

                WaitForChanges();
            }
        }


        #endregion Parameters
    }
}
