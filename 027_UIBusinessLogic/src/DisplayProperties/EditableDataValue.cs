using System;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A data value the user can change; a change runs CommandWhenChanged, or OnUserChanged when
    /// that is not set.
    /// </summary>
    public abstract class EditableDataValue<TBldg, TBldgNullable> : DataValue<TBldgNullable>, IEditableDisplayProperty
    {
        private bool _hasFocus;

        protected EditableDataValue(Func<string> label, DisplayPropertyTooltip tooltip) : base(label, tooltip)
        { }

        /// <summary>
        /// The value in building units that a change command stores.
        /// </summary>
        public abstract TBldg BuildingValue { get; }

        public Func<ICommandBase> OnUserChanged { get; set; }

        public Func<TBldg, ICommandBase> CommandWhenChanged { get; set; }

        public virtual TBldg MinValue { get; set; }

        public virtual TBldg MaxValue { get; set; }

        /// <summary>
        /// One change function for several values: each value's command is built and all run as a
        /// single undoable panel command.
        /// </summary>
        protected static Func<TBldg, ICommandBase> CreateMultiCommand(IFacade facade, Func<IMultiPanel> panel, IEnumerable<Func<TBldg, ICommandBase>> commandFuncs)
        {
            var funcs = commandFuncs.ToList();
            return value =>
            {
                var commands = funcs.Select(f => f(value)).Where(c => c != null).ToList();
                if (!commands.Any())
                    return null;

                panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(facade, commands, panel()) { Runner = commands.First().Runner };
            };
        }

        public virtual bool HasFocus
        {
            get => _hasFocus;
            set
            {
                if (_hasFocus == value) return;
                _hasFocus = value;
                RaisePropertyChanged(nameof(HasFocus));
            }
        }
    }
}
