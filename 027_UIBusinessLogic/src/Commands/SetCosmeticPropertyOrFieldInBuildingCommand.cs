using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets a field or property without setting CanUndo like <see cref="SetPropertyOrFieldCommand"/>
    /// not meant to be directly used but to be inherited from
    /// </summary>
    public class SetCosmeticPropertyOrFieldInBuildingCommand : SetPropertyOrFieldCommand
    {
        /// <summary>
        /// Only the Toy entries are kept, because only those get an update notification. A null
        /// argument turns off the notifications completely.
        /// </summary>
        private readonly IEnumerable<Toy> toyToRequestCosmeticChange;

        /// <summary>
        /// A null is passed as the base's last argument, so the base class gets no things of its
        /// own to sweep.
        /// </summary>
        public SetCosmeticPropertyOrFieldInBuildingCommand(IFacade facade, IEnumerable<object> instances,
            string fieldOrPropName, object newValue,
            IEnumerable<GARSALIA.Data.Framework.Thing> thingsToRequestDirtSweep) : base(facade, instances, fieldOrPropName, newValue, null)
        {
            // There are times when a thing is passed instead of a toy or there's just no visual to be updated,
            // so safety checks are needed
            this.toyToRequestCosmeticChange = thingsToRequestDirtSweep != null
                ? thingsToRequestDirtSweep.OfType<Toy>()
                : null;
        }

        /// <inheritdoc cref="SetCosmeticPropertyOrFieldInBuildingCommand(UI.Interfaces.Data.IFacade, System.Collections.Generic.IEnumerable{object}, string, object, System.Collections.Generic.IEnumerable{GARSALIA.Data.Framework.Thing})"/>
        public SetCosmeticPropertyOrFieldInBuildingCommand(IFacade facade, object instance, string fieldOrPropName,
            object newValue, Toy toyToRequestCosmeticChange)
            : this(facade, instance.Yield(), fieldOrPropName, newValue, toyToRequestCosmeticChange.Yield())
        {
        }

        protected override void AfterDo(CancellationToken cancelToken = default)
        {
            if (this.toyToRequestCosmeticChange == null)
            {
                return;
            }

            // only requests dirt sweep for the affected things (generally first ancestor toy)
            // Needed this because when you change things like color Renderer.ColorComponent.Color
            // we need changed VM to be refreshed for future checks
            foreach (Toy toy in this.toyToRequestCosmeticChange)
            {
                // Runs after the base change is applied, so the refresh sees the new value.
                this.Building.OnToyUpdate(toy);
            }
        }
    }
}
