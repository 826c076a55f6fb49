/*
 * Exposes a cylinder feature's radius, diameter and length to scripts in display units. Every
 * getter returns NaN when the wrapper is not Valid. Every setter acts only when the toy is not a
 * computed output and otherwise throws a Failure-level script exception. Diameter has no stored
 * value of its own: it reads and writes Radius, doubling on read and halving on write.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;


namespace BrasaVel.Data
{
	[ExposeToScripting("Cylinder feature")]
	public class IN_Cylinder : IN_PhysicalToy<CylinderToyViewModel>
	{

		public IN_Cylinder() { }
		public IN_Cylinder(CylinderToyViewModel toyVm) : base(toyVm) { }
		public IN_Cylinder(string cylinderName) : base(cylinderName) { }

		[Parameter("Radius of a cylinder")]
		public double Radius
		{
			get
			{
				if (!Valid)
				{
					return Double.NaN;
				}
				return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Radius);
			}
			set
			{
				// A computed-output toy takes its geometry from computation, so the nominal value
				// is editable only when this flag is false.
				if (!ViewModel.Toy.IsComputedOutput)
				{
					var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, nameof(CylinderToy.Radius),
						ConvertToBuildingLength(value), ViewModel.Toy)
					{
						Description = Strings.Set + " " + PropertyStrings.Radius
					};
					RunSync(command);
					// Radius and Diameter wait for changes after the command, but the Length
					// setter does not.
					WaitForChanges(null);
				}
				else
				{
					throw new ScriptCommandException("Nominal Radius cannot be set.  Make sure Nominal exists.",
						ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
			}
		}

		[Parameter("Diameter")]
		public double Diameter
		{
			get
			{
				if (!Valid)
				{
					return Double.NaN;
				}
				// The radius is doubled before conversion. For example, a building radius of 5
				// gives a building diameter of 10, which is then converted to display units.
				return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Radius * 2);
			}
			set
			{
				if (!ViewModel.Toy.IsComputedOutput)
				{
					// The diameter is converted first and then halved, so a display value of 20
					// stores a radius equal to half of 20's building-unit equivalent.
					var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, nameof(CylinderToy.Radius),
						ConvertToBuildingLength(value) / 2, ViewModel.Toy)
					{
						Description = Strings.Set + " " + PropertyStrings.Diameter
					};
					RunSync(command);
					WaitForChanges(null);
				}
				else
				{
					throw new ScriptCommandException(
						"Diameter can only be set on Nominal.  Make sure Nominal exists.",
						ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
			}
		}

		[Parameter("Length")]
		public double Length
		{
			get
			{
				if (!Valid)
				{
					return Double.NaN;
				}
				// Length is read from the toy's geometry cast to ILength, not from the
				// CylinderToy.Length member that the setter writes. The cast throws if the
				// geometry does not implement ILength.
				return ConvertFromBuildingToDisplayLength(((ILength)ViewModel.Toy.GetGeometry()).Length);
			}
			set
			{
				if (!ViewModel.Toy.IsComputedOutput)
				{
					var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy, nameof(CylinderToy.Length),
						ConvertToBuildingLength(value), ViewModel.Toy)
					{
						Description = Strings.Set + " " + Strings.Length
					};
					RunSync(command);
				}
				else
				{
					throw new ScriptCommandException(
						"Length can only be set on Nominal.  Make sure Nominal exists.",
						ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
			}
		}
	}
}
