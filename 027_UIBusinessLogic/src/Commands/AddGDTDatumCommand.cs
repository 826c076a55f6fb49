/*
 * Applies the same primary and secondary datum references to one datum bucket of several checks.
 * It runs one AddSingleGDTDatumCommand per check, then marks all the checks dirty and requests a
 * sweep. Undo calls each child's Undo in creation order and then marks the checks dirty again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology.GDT;
using UI.Localization;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
    public class AddGDTDatumCommand : GDTCommandBase
    {

        public AddGDTDatumCommand(IFacade facade, ICanBeDatum primaryReferenceDatum,
        ICanBeDatum secondaryReferenceDatum, PrescribedChild datumBucket, IList<GDTCheckToy> checkToys) : base(facade, checkToys)
        {
            DatumBucket = datumBucket;

            PrimaryReferenceDatum = primaryReferenceDatum;
            // A secondary datum is kept only when a primary is given; without a primary, both
            // references end up null.
            SecondaryReferenceDatum = PrimaryReferenceDatum == null ? null : secondaryReferenceDatum;
        }

        public ICanBeDatum PrimaryReferenceDatum { get; }
        public ICanBeDatum SecondaryReferenceDatum { get; }
        public PrescribedChild DatumBucket { get; }


        #region Overrides of CommandBase

        private List<AddSingleGDTDatumCommand>  _commands;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Child commands are built at Do time, one per check, so each check keeps its own undo
            // state.
            _commands =  CheckToys.Select(c => new AddSingleGDTDatumCommand(Facade, PrimaryReferenceDatum, SecondaryReferenceDatum, DatumBucket, c)).ToList();

            foreach(var command in _commands)
            {
                DoNestedCommand(command, cancelToken);
            }

            UpdateGDTBucket();
        }
        public override void Undo()
        {
            foreach (var command in _commands)
            {
                command.Undo();
            }

            UpdateGDTBucket();
        }

        public override string Description { get; set; } = CommandStrings.Add_Datum_Reference;



        #endregion

       
    }
}
