/*
 * Presents the first cubby a cubby-creating command made as a typed toy wrapper, so callers read
 * the result as the expected type.
 */
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Base
{
    public abstract class CommandWithToyResult<TType> : CommandWithCubbyResultsBase, ICommandWithToyResult where TType : class, IExposeToy
    {
        protected CommandWithToyResult(IFacade facade) : base(facade)
        {
        }

        /// <summary>
        /// Null when no cubby was created or when the first cubby's data is not a TType.
        /// </summary>
        public TType NewToy => FirstNewCubbyCreated?.Data as TType;

        public Toy GetToy() => NewToy?.GetToy();
    }
}
