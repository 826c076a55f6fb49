/*
 * Creates a point group, optionally registers a play measurement target for it, makes it the HUD's
 * measurement target, and copies point inputs into it, all as nested steps of one undoable
 * command. The parent defaults to the cubby holding the data node when none was given. An
 * instrument's last sticky behavior is captured before the target change and restored at the end,
 * so these steps have to keep their order.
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

namespace UI.BusinessLogic.Commands
{
    public class CreatePointGroupCommand : CommandWithToyResult<PointGroupToy>
    {
        public CreatePointGroupCommand(IFacade facade, GARSALIA.Data.Framework.Thing? parent = null, IEnumerable<Cubby>? inputs = null, bool setMeasurementTarget = true, bool addPlayToy = true, int index = -1) : base(facade)
        {
            // A Cubby parent is used as is; other Things map to their toy's first holder; a null
            // parent leaves ParentCubby null until Do fills it in.
            ParentCubby = parent as Cubby ?? parent?.GetToy().GetFirstHolderOfMe();
            SetMeasurementTarget = setMeasurementTarget;
            Inputs = inputs;
            AddPlayToy = addPlayToy;
            Index = index;
        }

        public override Exception? CanExecuteException => null;

        public string? Name { get; set; }
        public Cubby? ParentCubby { get; private set; }
        public IEnumerable<Cubby>? Inputs { get; }
        public bool SetMeasurementTarget { get; set; }
        public bool AddPlayToy { get; set; }
        public int Index { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            // With no analytics service the key is null and is still passed on to SignalAnalytics.
            var key = Analytics?.GetFeatureAnalyticsKey("PointGroup");
            SignalAnalytics(key);

            // Name can be set after construction; otherwise the localized default is used.
            var name = Name ?? Strings.PtGroup1;
            ParentCubby ??= Building.DataNode.GetToy().GetFirstHolderOfMe();

            var ptGroup = Building.AddPointGroup(ParentCubby, name, Index);
            var ptGroupToy = ptGroup.GetToy();

            AddToUndo(ptGroup, cancelToken);

            if (AddPlayToy)
            {
                // The cast assumes the new point group toy implements IMeasurementTarget.
                var cmd = new AddPlayMeasurementTargetCommand(Facade, (IMeasurementTarget)ptGroup.GetToy());
                DoNestedCommand(cmd, cancelToken);
            }

            var hud = Facade.InstManager.PrimaryHudModel?.Toy;
            // Read before SetMeasurementTarget runs, since that nested command can change the
            // instrument's last sticky behavior.
            var stickyToRestore = InstrumentWhoseStickyIsAffected?.MeasurementController.LastStickyBehavior;
            // The target is set only when requested and when a primary HUD model exists.
            if (SetMeasurementTarget && hud != null)
            {
                var cmd = new SetMeasurementTargetCommand(Facade, hud, (IMeasurementTarget)ptGroupToy, true);
                DoNestedCommand(cmd, cancelToken);
            }

            if (Inputs != null && Inputs.Any())
            {
                // Only cubbies whose Data is a PointToy are copied; other inputs are ignored
                // silently.
                var inputsValid = Inputs.Where(c => c.Data is PointToy);
                var cmd = new CopyCommand(Facade, inputsValid, ptGroupToy);
                DoNestedCommand(cmd, cancelToken);
            }

            if (InstrumentWhoseStickyIsAffected != null) //after the SetMeasurementTarget command, so the last sticky thing is restored last
            {
                var setSticky = new SetLastStickyThingCommand(Facade, InstrumentWhoseStickyIsAffected.Toy, stickyToRestore);
                DoNestedCommand(setSticky, cancelToken);
            }

            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.Create_Point_Group;
            set { }
        }

        /// <summary>
        /// Write-only from outside; when set, its earlier sticky behavior is restored after the
        /// nested commands.
        /// </summary>
        public IInstrumentToyViewModel? InstrumentWhoseStickyIsAffected { private get; set; } = null;
    }
}
