/*
 * Base for commands that act on a list of GDT checks. It copies the given checks and records each
 * check's first GDT bucket holder. It blocks execution when any check is locked. UpdateGDTBucket
 * lets subclasses mark the checks dirty and request a sweep after they change them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Localization;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
    public abstract class GDTCommandBase : CommandBase
    {

        public override Exception CanExecuteException
        {
            get
            {
                if (!CheckToys.Any(t => t.Locked))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public List<GDTCheckToy> CheckToys { get; }
        public List<IGDTBucket> GdtBuckets { get; }

        public GDTCommandBase(IFacade facade, IList<GDTCheckToy> checkToys)
            : base(facade)
        {
            // Copies the input, so later changes to the caller's list do not affect the command. A
            // null input leaves both lists null, and a null check maps to a null holder.
            CheckToys = checkToys == null ? null : checkToys.ToList();
            GdtBuckets = CheckToys?.Select(c => c == null ? null : c.GetFirstGDTBucketHolder()).ToList();
        }



        protected void UpdateGDTBucket()
        {
            Building.ComputeEngine.MarkDirty(CheckToys, false);
            RequestDirtSweep();
        }
    }
}
