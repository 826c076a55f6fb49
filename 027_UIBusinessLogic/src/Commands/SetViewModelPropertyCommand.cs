using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class SetViewModelPropertyCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                if (!ToysWithVms.Any(t => t.Locked))
                {
                    return null;
                }
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        private readonly Func<string> _descriptionFunc;

        public System.Action ExtraRefreshAction { get; set; }

        public IPropFieldEx PropField { get; }
        public List<Toy> ToysWithVms { get; }
        public Func<IToyViewModel, object> GetInstanceContainingPropOrField { get; }
        public object NewValue { get; }

        private Dictionary<Toy, object> _previousValues = new Dictionary<Toy, object>();

        /// <summary>
        /// Command to set the view model of a toy
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="propField">The reflectable property or field to modify.</param>
        /// <param name="toysWithVms">A variable length list of Toys that should have their VM's modified.</param>
        /// <param name="getInstanceContainingPropOrField">a getter to get the containing reference for the property or field you are writing to. (typically will use the toy view model() or vm.Preferences ) for data binding</param>
        /// <param name="newValue">the new value to be written to the property or field to be modified</param>
        /// <param name="optionalCommandDescription">An optional command description.</param>
        public SetViewModelPropertyCommand(IFacade facade, IPropFieldEx propField, List<Toy> toysWithVms, Func<IToyViewModel, object> getInstanceContainingPropOrField, object newValue, Func<string> optionalCommandDescription = null) : base(facade)
        {
            PropField = propField;
            ToysWithVms = toysWithVms;
            GetInstanceContainingPropOrField = getInstanceContainingPropOrField;
            NewValue = newValue;
            _descriptionFunc = optionalCommandDescription;
        }

        /// <summary>
        /// Command to set the view model of a toy
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="propField">the property or field stored in the viewmodel you wish to set</param>
        /// <param name="toysWithVm">a toy that should have it's VM modified.</param>
        /// <param name="getInstanceContainingPropOrField">a getter to get the containing reference for the property or field you are writing to. (typically will use the toy view model() or vm.Preferences ) for data binding</param>
        /// <param name="newValue">the new value to be written to the property or field to be modified</param>
        /// <param name="optionalCommandDescription">An optional command description.</param>
        public SetViewModelPropertyCommand(IFacade facade, IPropFieldEx propField, Toy toysWithVm, Func<IToyViewModel, object> getInstanceContainingPropOrField, object newValue, Func<string> optionalCommandDescription = null) : this(facade, propField, toysWithVm.YieldList(), getInstanceContainingPropOrField, newValue, optionalCommandDescription)
        {
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // An empty or null toy list throws here instead of producing a no-op command.
            if (ToysWithVms == null || !ToysWithVms.Any())
            {
                throw new InvalidOperationException("No toys provided for setting value.");
            }

            _previousValues.Clear();
            foreach (var toy in ToysWithVms)
            {
                // The value is written on the object returned by the getter, which may be the view
                // model or an object inside it such as Preferences.
                var vm = Facade.ViewModelManager.WaitForToyToBeWrapped(toy);
                var inst = GetInstanceContainingPropOrField(vm);
                // Add throws if a toy appears twice in ToysWithVms.
                _previousValues.Add(toy, PropField.GetValue(inst));
                PropField.SetValue(inst, NewValue);
            }

            ToysWithVms.ForEach(Building.OnToyUpdate);
            ExtraRefreshAction?.Invoke();
        }

        public override void Undo()
        {
            // An Undo with no recorded values, such as one before any Do, changes nothing and
            // sends no update.
            if (_previousValues.Any())
            {
                foreach (var kvp in _previousValues)
                {
                    var vm = Facade.ViewModelManager.WaitForToyToBeWrapped(kvp.Key);
                    var inst = GetInstanceContainingPropOrField(vm);
                    PropField.SetValue(inst, kvp.Value);
                }

                // OnToyUpdate is called on the data model toys so views bound to them pick up the
                // view model change.
                ToysWithVms.ForEach(Building.OnToyUpdate);
                ExtraRefreshAction?.Invoke();
            }
        }

        public override string Description
        {
            // Without a description function the description is null.
            get { return _descriptionFunc?.Invoke(); }
            set { return; }
        }
    }
}
