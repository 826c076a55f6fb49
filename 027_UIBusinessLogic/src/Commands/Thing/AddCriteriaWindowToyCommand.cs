/*
 * Creates a criteria window toy in the building and registers it for undo. It then binds the toy
 * to the given instrument and, when criteria are supplied, gives it a copy of that list before
 * requesting a dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class AddCriteriaWindowToyCommand : CommandWithToyResult<CriteriaWindowToy>
    {
        private Instrument _instrument;

        public override Exception CanExecuteException => null;

        private IEnumerable<GARSALIA.Data.Metrology.Criteria> CriteriaWatchList { get; }

        public override string Description
        {
            get => CommandStrings.Create_Criteria_Window;
            set { }
        }

        public AddCriteriaWindowToyCommand(Instrument instrument, IEnumerable<GARSALIA.Data.Metrology.Criteria> criteriaWatchList, IFacade facade)
            : base(facade)
        {
            _instrument = instrument;
            CriteriaWatchList = criteriaWatchList;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var criteriaWindowToy = new CriteriaWindowToy();
            Cubby cubby = Facade.Building.AddCriteriaWindowToy(Strings.Criteria_Window, criteriaWindowToy);
            // The cubby goes into undo before the instrument and criteria are set on the toy.
            AddToUndo(cubby, cancelToken, DeletionMode.Default);
            criteriaWindowToy.SetInstrument(_instrument);

            // If the watch list is null or empty, WindowCriteriaList keeps whatever the new toy
            // starts with. Otherwise ToList copies the sequence, so later changes to the caller's
            // enumerable don't reach the toy.
            if (CriteriaWatchList?.Any() == true)
            {
                criteriaWindowToy.WindowCriteriaList = CriteriaWatchList.ToList();
            }

            RequestDirtSweep();
        }
    }
}
