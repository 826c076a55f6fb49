/*
 * Exposes a sphere toy's size to scripts as Radius and Diameter, and both are backed by the one
 * Radius member on the toy. Getters return NaN when the wrapper is not Valid and convert building
 * length to display length. Setters do nothing if the toy cannot be modified. Otherwise they
 * convert display length to building length, send a SetPropertyOrFieldCommand for "Radius" on the
 * toy, run it synchronously and wait for changes.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.BusinessLogic.Scripting;
using UI.Localization;
using UI.BusinessLogic.Commands;
using GARSALIA.Data.Framework;

namespace BrasaVel.Data
{
    [ExposeToScripting("Sphere object (Actual/Nominal)")]
    public class IN_Sphere : IN_PhysicalToy<SphereToyViewModel>
    {
        public IN_Sphere() : base()
        {

        }
        public IN_Sphere(SphereToyViewModel toyVm) : base(toyVm)
        {

        }

        /// <summary>
        /// Wrap a new sphere toy.
        /// </summary>
        public IN_Sphere(string sphereName) : base(sphereName)
        {

        }

        [Parameter("Radius of a sphere")]
        public double Radius
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Radius);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // "Radius" is matched by name at run time, so it has to stay in step with the
                // toy's member name.
                var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, "Radius", ConvertToBuildingLength(value),
                ViewModel.Toy)
                { Description = Strings.Set + " " + PropertyStrings.Radius };
                RunSync(cmd);
                WaitForChanges();
            }
        }

        [Parameter("Diameter of a sphere")]
        public double Diameter
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                // Doubling happens before unit conversion, so a stored radius of 5 reads back as
                // the display length of 10.
                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Radius * 2);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // The input is halved before conversion, so a Diameter of 20 stores a radius equal
                // to the building length of 10.
                var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, "Radius", ConvertToBuildingLength(value / 2),
                ViewModel.Toy)
                { Description = Strings.Set + " " + PropertyStrings.Diameter };
                RunSync(cmd);
                WaitForChanges();
            }
        }
    }
}
