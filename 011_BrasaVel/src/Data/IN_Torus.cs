/*
 * Exposes a torus toy's two sizes to scripts, each as a radius and as a diameter, so four
 * properties share two stored values. Diameter getters double the stored radius, and diameter
 * setters halve the input before unit conversion. Getters return NaN when the wrapper is not
 * Valid. Setters do nothing when the toy cannot be modified; otherwise they run a
 * SetPropertyOrFieldCommand synchronously and then wait for changes. No relation between the minor
 * and major radius is checked, and each setter changes only its own value.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.BusinessLogic.Scripting;
using UI.Localization;

namespace BrasaVel.Data
{
    [ExposeToScripting("Torus object (Actual/Nominal)")]
    public class IN_Torus : IN_PhysicalToy<TorusToyViewModel>
    {
        public IN_Torus() : base()
        {

        }

        public IN_Torus(TorusToyViewModel item) : base(item)
        {

        }
        public IN_Torus(string item) : base(item)
        {

        }

        [Parameter("Minor Radius")]
        public double MinorRadius
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                // Minor and major radii are read from and written to the torus geometry.
                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.TorusGeom.MinorRadius);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // The command edits TorusGeom, while the toy itself is passed as the last
                // argument.
                var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.TorusGeom, "MinorRadius", ConvertToBuildingLength(value),
                ViewModel.Toy)
                { Description = Strings.Set + " " + PropertyStrings.Minor_Radius };
                RunSync(cmd);
                WaitForChanges();
            }
        }
        [Parameter("Major Radius")]
        public double MajorRadius
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.TorusGeom.MajorRadius);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.TorusGeom, "MajorRadius", ConvertToBuildingLength(value),
                ViewModel.Toy)
                { Description = Strings.Set + " " + PropertyStrings.Major_Radius };
                RunSync(cmd);
                WaitForChanges();
            }
        }
        [Parameter("Minor Diameter")]
        public double MinorDiameter
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                // A stored minor radius of 3 reads back as the display length of 6.
                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.TorusGeom.MinorRadius*2);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // Setting a MinorDiameter of 8 stores a minor radius equal to the building length
                // of 4, in the same member that MinorRadius writes.
                var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.TorusGeom, "MinorRadius", ConvertToBuildingLength(value/2),
                ViewModel.Toy)
                { Description = Strings.Set + " " + PropertyStrings.Minor_Diameter };
                RunSync(cmd);
                WaitForChanges();
            }
        }
        [Parameter("Major Diameter")]
        public double MajorDiameter
        {
            get
            {
                if (!Valid)
                    return double.NaN;

                // As in MinorDiameter, the doubling happens in building units before conversion.
                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.TorusGeom.MajorRadius*2);
            }
            set
            {
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // Halving the input keeps MajorDiameter and MajorRadius in step, since both write
                // "MajorRadius".
                var cmd = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.TorusGeom, "MajorRadius", ConvertToBuildingLength(value/2),
                ViewModel.Toy)
                { Description = Strings.Set + " " + PropertyStrings.Major_Diameter };
                RunSync(cmd);
                WaitForChanges();
            }
        }
    }
}
