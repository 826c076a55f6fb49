using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using GARSALIA.Core;

// ReSharper disable once CheckNamespace - It's more convenient to not have this inside of the namespace above pragma warning disable IDE0130 // Namespace does not match folder structure
namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// A command that sets the value of a propertyOR field on many objects.
    /// This command only works on GUI knowledge of things (changes without notifying the datamodel to avoid extra events).
    ///
    /// It's possible this could change in the future when we sort out the command model better.
        /// </summary>
    public class SetPropertyOrFieldCommand : CommandBase, IRemoveFromBuilding
    {
        protected IList<object> _instances;

        /// <summary>
        /// example "Minimum", this is what we use with reflection to get the property
        /// </summary>
        protected readonly IPropFieldEx _firstProperty;

        /// <summary>
        /// The thing we ask the data model to run an extra sweep on!
        /// </summary>
        protected readonly List<GARSALIA.Data.Framework.Thing> _toRequestDirtSweepAfterChange;

        public override Exception CanExecuteException
        {
            get
            {
                // this can happen if the only thing that is changing is an attached Thing (i.e. a where bucket) in this case the thing to get locked is actually the affected toy
                if (!(_toRequestDirtSweepAfterChange?.Any(t => (t as Toy)?.Locked ?? false) ?? false)
                    && !Instances.Any(i => (i as Toy)?.Locked ?? false))
                {
                    return null;
                }

                return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
            }
        }

        /// <summary>
        /// Extra refresh action that is ran after do and after undo
        /// </summary>
        public System.Action ExtraRefreshAction { get; set; }

        public override bool IsCancelable
        {
            get { return true; }
        }

        /// <summary>
        /// so we know what to change back to if the user wants to undo
        /// </summary>
        protected readonly Dictionary<object, object> _oldValues = new Dictionary<object, object>();

        /// <summary>
        /// Sets the property  or field of an object to the new value.
        /// If the storage type is a value type you must supply a value that is equal or greater than the precision of the storage type.
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="instances">The instances upon which to modify the property. If non are supplied does nothing!</param>
        /// <param name="fieldOrPropName">The name of the field or property.</param>
        /// <param name="newValue">The new value. If value type it must be equal or greater precision than the field/property you are modifying</param>
        /// <param name="thingsToRequestDirtSweep">optional, thing to mark dirty and request a dirt sweep later. Only provide this if you are changing a value inside of something. It's so we know to mark the toy dirty for compute later.</param>
        public SetPropertyOrFieldCommand(IFacade facade, IEnumerable<object> instances, string fieldOrPropName, object newValue, IEnumerable<GARSALIA.Data.Framework.Thing> thingsToRequestDirtSweep = null)
            : base(facade)
        {
            // A caller's List<Thing> is reused as is rather than copied; a null argument becomes
            // an empty list so later Any() checks never see null.
            var things = thingsToRequestDirtSweep as List<GARSALIA.Data.Framework.Thing> ?? (thingsToRequestDirtSweep == null ? new List<GARSALIA.Data.Framework.Thing>() : thingsToRequestDirtSweep.ToList());

            var tempInsts = instances as IList<object> ?? (instances == null ? null : instances.ToList()) ?? new List<object>();

            // Null entries are dropped here, so Instances never holds null and a list of only
            // nulls behaves like an empty one.
            _instances = tempInsts.Where(i => i != null).ToList();
            // With no instances the command is not undoable and the constructor returns early,
            // leaving _firstProperty, NewValue and the sweep list unset.
            Undoable = Instances.Any();
            if (!Instances.Any())
                return;

            _toRequestDirtSweepAfterChange = things.Where(thing => thing != null).ToList();
            NewValue = newValue;
            FieldOrPropName = fieldOrPropName ?? throw new ArgumentNullException(nameof(fieldOrPropName));
            // The first instance decides which member is used; Do looks the same name up again on
            // every instance, so all instances must expose a member with that name.
            _firstProperty = Instances[0].GetPropOrField(FieldOrPropName);
            // For value-type members the new value's type is checked up front so a mismatch fails
            // at construction rather than partway through Do. A null newValue would throw here
            // when the member is a value type.
            if (_firstProperty != null && _firstProperty.IsValueType && !_firstProperty.TypeCheck(newValue.GetType()))
            {
                throw new ArgumentOutOfRangeException(nameof(newValue), $"Type {newValue.GetType().Name} && {_firstProperty.Name} do not match!");
            }
        }

        /// <summary>
        /// Sets the property  or field of an object to the new value.
        /// If the storage type is a value type you must supply a value that is equal or greater than the precision of the storage type.
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="instance">The instance upon which to modify the property.</param>
        /// <param name="fieldOrPropName">The name of the field or property.</param>
        /// <param name="newValue">The new value. If value type it must be equal or greater precision than the field/property you are modifying</param>
        /// <param name="thingToRequestDirtSweep">optional, thing to mark dirty and request a dirt sweep later. Only provide this if you are changing a value inside of something. It's so we know to mark the toy dirty for compute later.</param>
        public SetPropertyOrFieldCommand(IFacade facade, object instance, string fieldOrPropName, object newValue, GARSALIA.Data.Framework.Thing thingToRequestDirtSweep = null)
            : this(facade, instance.Yield(), fieldOrPropName, newValue, thingToRequestDirtSweep?.Yield()) { }

        /// <summary>
        /// After the Do or Undo operation, anything that would make the setting change valid should be run here.
        /// </summary>
        protected virtual void AfterDo(CancellationToken cancelToken = default(CancellationToken))
        {
            // The dirt sweep runs only when sweep targets were given; plain GUI-side changes skip
            // the compute engine.
            if (ToRequestDirtSweepAfterChange.Any())
            {
                Building.ComputeEngine.MarkDirty(ToRequestDirtSweepAfterChange, false);
                Building.ComputeEngine.DemandSweep(cancelToken, this);
            }
        }

        public override string Description { get; set; }

        protected override bool Undoable { get; }

        public IList<object> Instances
        {
            get { return _instances; }
        }

        public List<GARSALIA.Data.Framework.Thing> ToRequestDirtSweepAfterChange
        {
            get { return _toRequestDirtSweepAfterChange; }
        }

        public object NewValue { get; }

        public string FieldOrPropName { get; }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Old values are captured fresh on each Do, so a redo records what is there at that
            // moment rather than reusing stale values.
            _oldValues.Clear();

            if (!Instances.Any())
                return;

            foreach (var inst in Instances)
            {
                var prop = inst.GetPropOrField(_firstProperty.Name);
                // Dictionary.Add throws if the same instance appears twice in Instances.
                _oldValues.Add(inst, prop.GetValue(inst));
                prop.SetValue(inst, NewValue);
            }

            AfterDo(cancelToken);

            ExtraRefreshAction?.Invoke();
        }

        public override void Undo()
        {
            // Nested commands such as deletes from RemoveToys are undone first and then cleared,
            // so a redo has to create them again.
            if (_nestedCommands.Any())
            {
                new NestedCommandsUndoRedoHelper(_nestedCommands, RequestDirtSweep).Undo();
                _nestedCommands.Clear();
            }

            foreach (var keypair in _oldValues)
            {
                var prop = keypair.Key.GetPropOrField(FieldOrPropName);
                prop.SetValue(keypair.Key, keypair.Value);
            }

            // AfterDo runs without a cancellation token on undo, so the sweep it demands cannot be
            // cancelled.
            AfterDo();
            ExtraRefreshAction?.Invoke();
        }

        /// <summary>
        /// Meant for inheriting classes to use.
        /// Creates a DeleteCommand from each toy and RemovalReason, and preps it to delete this toy as well.
        /// </summary>
        public void RemoveToys(IEnumerable<Toy> toys)
        {
            // Deletion targets the holders of each toy (WhoHoldsMe), not the toys themselves, and
            // is run as a nested command so Undo can reverse it.
            DoNestedCommand(new DeleteCommand(Facade, toys.SelectMany(t => t.WhoHoldsMe),DeletionMode.DeleteAll) { DeleteSpawnedFromCompute = true }, CancellationToken.None);  
        }
    }
}
