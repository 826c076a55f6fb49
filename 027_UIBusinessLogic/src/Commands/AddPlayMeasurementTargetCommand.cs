/*
 * Adds a play toy that sets a measurement target by passing the given target as data to the
 * generic add-with-data command.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddPlayMeasurementTargetCommand : AddPlayToyWithDataCommand<PlayMeasurementTarget, MetrologyBuildingToy>
    {
        /// <summary>
        /// The target is cast to MetrologyBuildingToy, so any other IMeasurementTarget type throws
        /// InvalidCastException; a null name falls back to the localized default.
        /// </summary>
        public AddPlayMeasurementTargetCommand(IFacade facade, IMeasurementTarget measurementTarget, Toy parent = null, int index = -1, string playToyName = null, bool checkNameUniqueness = true)
            : base(facade, playToyName ?? Strings.Set_Measurement_Target, parent, (MetrologyBuildingToy)measurementTarget, string.Format(Strings.Add_0_Action, Strings.Set_Measurement_Target), 
              index, checkNameUniqueness)
        {
        }

        public override string Description
        {
            get { return CommandStrings.Add_Set_Measurement_Target; }
            // The setter ignores its value, so the description text stays fixed.
            set { }
        }
    }
}
