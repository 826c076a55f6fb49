using System;
using System.Collections.Generic;
using System.Threading;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Base
{
    /// <summary>
    /// Specifies a transformative command that uses nested commands in its internals.
    /// </summary>
    public abstract class NestedCommandBase : CommandBase
    {
        protected NestedCommandBase(IFacade facade) : base(facade)
        {
        }

        public List<ICommandBase> CommandsToScriptRecord { get; set; }

        /// <summary>
        /// Override of primary nested command method is subtly different for this category of commands.
        /// All of the details are the same.
        /// </summary>
        protected override TType DoNestedCommand<TType>(TType cmd, CancellationToken cancelToken)
        {
            if (_nestedCommands.Contains(cmd))
                return cmd;

            cmd.Facade = Facade;
            cmd.BlockSweeps = true;

            try
            {
                cmd.Do(cancelToken);
            }
            catch (Exception e)
            {
                cmd.LastException = e;
                cmd.LastResult = false;
                throw;
            }

            _nestedCommands.Add(cmd);
            return cmd;
        }
    }
}
