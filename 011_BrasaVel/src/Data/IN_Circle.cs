/*
 * Exposes a circle feature to scripts. Scripts can read and set its radius and the reversed-normal
 * flag of the geometry construction that fits it, and a method copies the circle into a new
 * geometry toy. Reads convert from building units to display units. Writes build a
 * SetPropertyOrFieldCommand, run it with RunSync and then call WaitForChanges before returning.
 * The copy method can attach an instrument found by name, wraps the copy in a Cubby and adds it
 * under a named parent or under the building's data node.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.ComponentModel;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;
using IN = BrasaVel.Data.Base;

namespace BrasaVel.Data
{
    [ExposeToScripting("Circle Actual/Nominal object", false)]
    public class IN_Circle : IN_PhysicalToy<CircleToyViewModel>
    {
        public IN_Circle()
        {
        }

        public IN_Circle(CircleToyViewModel toyVm)
            : base(toyVm)
        {
        }

        public IN_Circle(string circleName)
            : base(circleName)
        {
        }

        #region Parameters

        /// <summary>
        /// Radius of a circle in distance.
        /// </summary>
        [Parameter("Radius of a circle")]
        public double Radius
        {
            get
            {
                // An invalid wrapper yields NaN instead of throwing, so scripts need to test for
                // NaN.
                if (!Valid)
                    return double.NaN;
                // The toy stores the radius in building length units, and the conversion returns
                // it in the display units that scripts use.
                return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Radius);
            }
            set
            {
                // When the toy can't be modified, the assignment is ignored without any error.
                if (!CanBeModified(ViewModel.Toy))
                    return;

                // The script value is converted back to building length units before it is stored
                // on the circle toy.
                var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, nameof(ViewModel.Radius), ConvertToBuildingLength(value), ViewModel.Toy)
                {
                    Description = Strings.Set + " " + PropertyStrings.Radius,
                };

                RunSync(command);
                // The setter returns only after this wait, after the synchronous run.
                WaitForChanges();
            }
        }

        [Parameter("True/false if circle fit geometry normal is reversed.")]
        public bool? IsFitGeometryNormalReversed
        {
            get
            {
                // There may be no geometry construction. The null-conditional and the type pattern
                // both lead to null, whether the construction is missing or its view model is of
                // another type.
                var geomConstruction = GetMyGeometryConstruction(ViewModel.Toy);
                if (geomConstruction?.GetViewModel(CurrentFacade) is GeometryConstructionToyViewModel geomViewModel)
                {
                    return geomViewModel.PlanarSettings.ReverseDirection;
                }
                return null;
            }
            set
            {
                // A null assignment is ignored, so null can't be used to clear the flag.
                if (value == null)
                    return;

                var geomConstruction = GetMyGeometryConstruction(ViewModel.Toy);

                if (geomConstruction?.GetViewModel(CurrentFacade) is GeometryConstructionToyViewModel geomViewModel)
                {
                    // The command targets the planar settings inside the construction's behavior
                    // settings. Those settings are cast to the circle behavior type, and the cast
                    // throws InvalidCastException if they are of another type. The geometry
                    // construction is passed as the final argument.
                    var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ((CircleBehaviorSettingsViewModel)geomViewModel.ConstructionBehaviorViewModel.Settings).PlanarSettings, nameof(geomViewModel.PlanarSettings.ReverseDirection), value, geomConstruction)
                    {
                        Description = Strings.Set + " " + Strings.Reverse_Normal,
                    };
                    RunSync(command);
                    WaitForChanges();
                }
            }
        }

        #endregion Parameters

        #region Methods
        [ScriptableMethod("Create geometry based on Nominal.", false)]
        public void CreateGeometryFromNominal(string instrument = null, string geomName = null, string parent = null) //default instrument is null
        {
            // The copy is constructed from the existing circle toy and takes geomName, which may
            // be null.
            var copyOfCircle = new CircleToy(this.ViewModel.Toy)
            {
                Name = geomName
            };
            if (instrument != null)
            {
                //if instrument is specified, find it in building
                var cubby = ScriptableObject.FindCubbyForFacade(CurrentFacade, instrument);
                var inst = (Instrument)cubby.GetToy();
                copyOfCircle.SetContributor(inst);
            }

            // The new cubby files the copy under the base-contributors circles prescribed child.
            Cubby newCubby = new Cubby(copyOfCircle, PrescribedChild.BuildingBaseContributorsCircles);

            //append geometry to root toy if parent not explicitly specified
            // or if parent does not exist under root toy
            var parenttoy = ScriptableObject.FindCubbyForFacade(CurrentFacade, parent);
            Toy parent2Insert = CurrentFacade.Building.DataNode;
            // The lookup result is used only when parent is non-blank and found. For example, a
            // parent "Group1" that isn't found leaves the copy under the building's data node.
            if (!string.IsNullOrWhiteSpace(parent) && parenttoy != null)
                parent2Insert = parenttoy.Data;

            parent2Insert.AddChild(newCubby);
        }

        #endregion
    }
}
