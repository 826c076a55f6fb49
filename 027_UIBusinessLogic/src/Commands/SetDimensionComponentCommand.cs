/*
 * Shows or hides one component on a set of dimension feature toys, with undo and redo, and blocks
 * the change while any of them is locked. Do removes the toys already in the target state and
 * flips the component's flag on the rest. When hiding, it deletes the holders of the existing
 * dimension toys through a nested DeleteCommand and queues a ToysUpdated notification. When
 * showing, it marks the toys dirty for the compute engine. Undo and Redo flip the flag again, then
 * run a new delete or reverse or repeat the stored one, depending on the direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    public class SetDimensionComponentCommand : CommandBase
    {
        #region Properties

        /// <summary>
        /// The constructor copies the input, and Do prunes this list in place, so afterwards it
        /// holds only the toys that change.
        /// </summary>
        public List<DimensionFeatureToy> Dimensions { get; }

        public DimensionComponent Component { get; }

        public bool NewValue { get; }

        #endregion Properties

        public override Exception CanExecuteException
        {
            get
            {
                if (this.Dimensions.Any(t => t.Locked))
                {
                    return new CommandFailureException(CommandStrings
                        .CommandPreventedToyLocked);
                }

                return null;
            }
        }

        public SetDimensionComponentCommand(IFacade facade, IEnumerable<DimensionFeatureToy> dimensions,
            DimensionComponent component,
            bool newValue) : base(facade)
        {
            this.Dimensions = dimensions.ToList();
            this.Component = component;
            this.NewValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            // dimensions that are same as newValue need to be ignored
            for (int i = this.Dimensions.Count - 1; i >= 0; i--)
            {
                // Looping from the end lets RemoveAt drop entries without skipping the next one.
                DimensionFeatureToy ft = this.Dimensions[i];
                // HasFlag is true only when all bits of Component are set.
                var shown = ft.ShownComponents.HasFlag(this.Component);

                if (this.NewValue == shown)
                {
                    this.Dimensions.RemoveAt(i);
                }   
            }

            // if all dimensions are same no need to support undo
            if (!this.Dimensions.Any())
            {
                this.CanUndo = false;
                return;
            }

            // Every remaining toy differs from NewValue, so flipping the bit with XOR puts each
            // one into the requested state.
            this.SwapFlag();
            if (!this.NewValue)
            {
                var deleteContainers = new List<Cubby>();
                foreach(var dt in Dimensions)
                {
                    Toy dim = dt.GetDimension(this.Component, false);
                    if(dim != null)
                    {
                        deleteContainers.Add(dim.GetFirstHolderOfMe());
                    }
                    
                }
                // The delete command is kept so Undo and Redo can reverse or repeat it. Toys whose
                // dimension lookup returns null add no container.
                this._deleteCommand = new DeleteCommand(this.Facade, deleteContainers, DeletionMode.DeleteAll);
                this.DoNestedCommand(this._deleteCommand, cancelToken);
                this.Building.AddNotificationToQueue(new ToysUpdated(new HashSet<Toy>(this.Dimensions)));
            }
            else
            {
                // Showing only marks the toys dirty and creates no delete command, so
                // _deleteCommand stays unset after a showing Do.
                this.Building.ComputeEngine.MarkDirty(this.Dimensions);
            }
        }

        private DeleteCommand _deleteCommand;

        public override void Undo()
        {
            this.SwapFlag();
            // Undoing a show hides the component again, so a fresh delete command is built for the
            // dimension toys that exist now and run as a nested command. Undoing a hide reverses
            // the stored deletion.
            if (this.NewValue)
            {
                var deleteContainers = new List<Cubby>();
                foreach (var dt in Dimensions)
                {
                    Toy dim = dt.GetDimension(this.Component, false);
                    if (dim != null)
                    {
                        deleteContainers.Add(dim.GetFirstHolderOfMe());
                    }

                }
                this._deleteCommand = new DeleteCommand(this.Facade, deleteContainers, DeletionMode.DeleteAll);
                this.DoNestedCommand(this._deleteCommand, CancellationToken.None);
            }
            else
            {
                this._deleteCommand.Undo();
            }

            this.Building.AddNotificationToQueue(new ToysUpdated(new HashSet<Toy>(this.Dimensions)));
        }

        public override void Redo()
        {
            this.SwapFlag();
            // Redoing a show reverses the delete command that Undo created. Redoing a hide repeats
            // the original deletion.
            if (this.NewValue)
            {
                this._deleteCommand.Undo();
            }
            else
            {
                this._deleteCommand.Redo();
            }

            this.Building.AddNotificationToQueue(new ToysUpdated(new HashSet<Toy>(this.Dimensions)));
        }

        public override string Description
        {
            get => CommandStrings.SetDimensionComponents;
            set { }
        }

        private void SwapFlag()
        {
            foreach (DimensionFeatureToy c in this.Dimensions)
            {
                // Example: ShownComponents X|Y with Component Y becomes X; applying XOR again
                // gives X|Y.
                c.ShownComponents = c.ShownComponents ^ this.Component;
            }
        }
    }
}
