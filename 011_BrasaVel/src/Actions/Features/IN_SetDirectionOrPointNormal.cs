/*
 * Sets a new normal or direction on feature Actuals, Nominals or points through
 * SetDirectionOrPointNormalCommand. The vector is checked before the features are resolved, then
 * converted with ConvertToBuildingUnitVector before it reaches the command.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Set feature Actual / Nominal or point normal")]
    public class IN_SetDirectionOrPointNormal : ScriptingCommandWithFacade<SetDirectionOrPointNormalCommand>
    {
        public IN_SetDirectionOrPointNormal()
        {
        }

        public IN_SetDirectionOrPointNormal(List<string> features, IN_UnitVector newNormal)
        {
            this.Features = features;
            this.NewNormal = newNormal;
        }

        /// <summary>
        /// List of feature Actuals, Nominals or points on which to set the new normal
        /// </summary>
        [ListInput("List of feature Actual or Nominal, or Point, for new normal.", typeof(string), typeof(PhysicalToy), "Object {0} is not an Actual or Nominal object, nor a point.", 0, true, MappedArgument = nameof(SetDirectionOrPointNormalCommand.Toys))]
        public List<string> Features { get; set; }

        [VectorInput("New normal vector.", VectorType.UnitVector, 1, true, MappedArgument = nameof(SetDirectionOrPointNormalCommand.NewDirection))]
        public IN_UnitVector NewNormal { get; set; }

        protected override SetDirectionOrPointNormalCommand OnGetCommandFromThis()
        {
            // An invalid unit vector throws at Failure level before any feature name is parsed, so
            // no command is created.
            if (!NewNormal.UnitVector.IsValid())
            {
                throw new ScriptCommandException("A normal direction must be provided.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            InputValidator.Parse<PhysicalToy>(() => Features, out var features);

            // The command receives the converted vector, not the script value.
            var normal = ConvertToBuildingUnitVector(NewNormal.UnitVector);

            return new SetDirectionOrPointNormalCommand(
                CurrentFacade, features, normal);
        }
    }
}
