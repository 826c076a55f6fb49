/*
 * Presents the line construction settings as bindable display values for a grouped property view.
 * Each property getter builds its value once, on first read, and caches it in a backing field. The
 * lambdas it wires in (DataSource, EnabledCheck, VisibilityCheck, CommandWhenChanged) close over
 * this and read Behavior and Toy when they are invoked, so they follow the current settings rather
 * than a snapshot. A change is never assigned directly: CommandWhenChanged returns a
 * SetPropertyOrFieldCommand that carries the facade, the target settings object, the member name
 * as a string and the new value.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Localization;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur("LineBehaviorSettingsViewModel")]
    public class LineBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<LineBehavior>
    {
        /// <summary>
        /// Sets none of the backing fields; each display value below is built by its getter the
        /// first time it is read.
        /// </summary>
        protected LineBehaviorSettingsViewModel(BlurSerializer s) : base(s)
        {

        }

        public LineBehaviorSettingsViewModel(IFacade facade, Construction toy, LineBehavior beh)
            : base(facade, toy, beh)
        {
        }

        private BoolValue _offsetLineInProjectionPlane;

        [Property(Group.Geomfit_Settings, true, 35, null, CompositeGroup.None, false, false, Composite = CompositeGroup.LineSetting)]
        public BoolValue OffsetLineInProjectionPlane
        {
            get
            {
                // Null means the value is not built yet; after the first read the same BoolValue
                // is returned, so its callbacks are set up only once.
                if (this._offsetLineInProjectionPlane == null)
                {
                    // Enabled only while the toy has a single input plane whose toy is a PlaneToy
                    // and the toy is unlocked, and shown only when the behavior evaluates to the
                    // Tangent method; the string passed to the command must match the settings
                    // member it sets.
                    this._offsetLineInProjectionPlane = new BoolValue(() => PropertyStrings.Offset_in_Projection_Plane, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => new bool?(this.Behavior.LineBehaviorSettings.OffsetLineInProjectionPlane),

                        EnabledCheck = () => (this.Toy.GetSingleInputPlane()?.toy as PlaneToy != null) && !this.Toy.Locked,
                        CommandWhenChanged = (bool val) => new SetPropertyOrFieldCommand(this._facade, this.Behavior.Settings, "OffsetLineInProjectionPlane", val,this.Toy),

                        VisibilityCheck = () => this.Behavior.EvaluatesToMethod(ConstructionMethod.Tangent),
                    };
                }
                return this._offsetLineInProjectionPlane;
            }
        }

        private BoolValue _reverseProjectionOffset;

        [Property(Group.Geomfit_Settings, true, 35, null, CompositeGroup.None, false, false, Composite = CompositeGroup.LineSetting)]
        public BoolValue ReverseProjectionOffset
        {
            get
            {
                if (this._reverseProjectionOffset == null)
                {
                    // Uses the same enabled and visibility rules as OffsetLineInProjectionPlane,
                    // so the two appear and grey out together; neither check looks at whether the
                    // offset itself is switched on.
                    this._reverseProjectionOffset = new BoolValue(() => PropertyStrings.Reverse_Projection_Offset, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => new bool?(this.Behavior.LineBehaviorSettings.ReverseOffsetDirectionOfLineInProjectionPlane),

                        EnabledCheck = () => (this.Toy.GetSingleInputPlane()?.toy as PlaneToy != null) && !this.Toy.Locked,

                        VisibilityCheck = () => this.Behavior.EvaluatesToMethod(ConstructionMethod.Tangent),

                        CommandWhenChanged = (bool val) => new SetPropertyOrFieldCommand(this._facade, this.Behavior.Settings, "ReverseOffsetDirectionOfLineInProjectionPlane", val,this.Toy),
                    };
                }
                return this._reverseProjectionOffset;
            }
        }

        private SelectableValue<NVector3.Component> _fromObjectAxis;

        [Property(Group.Inputs, true, 40, null, CompositeGroup.None, false, false, PreferedTemplate = "SelectableValueLabelLeft")]
        public SelectableValue<NVector3.Component> FromObjectAxis
        {
            get
            {
                if (this._fromObjectAxis == null)
                {
                    // Offers X, Y and Z and reads the current choice from
                    // LineBehaviorSettings.FromObjectAxis; the choices come from a lambda, so a
                    // new list is built each time they are requested.
                    this._fromObjectAxis = new SelectableValue<NVector3.Component>(false, () => new List<NVector3.Component>() { NVector3.Component.X, NVector3.Component.Y, NVector3.Component.Z }, () => this.Behavior.LineBehaviorSettings.FromObjectAxis, () => Strings.Axis, DisplayPropertyTooltip.None, null, null, null, null)
                    {
                        // Visible only for the FromObjectAxis method; the namer labels X and Y
                        // explicitly and maps any other component to "Z", and editing needs only
                        // an unlocked toy, with no input plane required.
                        VisibilityCheck = () => this.Behavior.EvaluatesToMethod(ConstructionMethod.FromObjectAxis),
                        
                        NamerFunc = ((NVector3.Component component) => component switch { NVector3.Component.X => "X", NVector3.Component.Y => "Y", _ => "Z" }),
                        CommandWhenChanged = (NVector3.Component val) => new SetPropertyOrFieldCommand(this._facade, this.Behavior.Settings, "FromObjectAxis", val, this.Toy),
                        EnabledCheck = () => !this.Toy.Locked,
                    };
                }
                return this._fromObjectAxis;
            }
        }

        private BoolValue _matchNominalDirectionDisplay;

        /// <summary>
        /// Order 1 here and Order 2 on ReverseDirection fix the sequence of these two entries
        /// within the Output group.
        /// </summary>
        [Property(Group.Output, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 1)]
        public BoolValue MatchNominalDirectionDisplay
        {
            get
            {
                if (this._matchNominalDirectionDisplay == null)
                {
                    // Members are assigned after construction rather than in an initializer;
                    // unlike the projection values, its command targets TypedSettings, and with no
                    // VisibilityCheck it is not tied to a construction method.
                    this._matchNominalDirectionDisplay = new BoolValue(() => Strings.MatchNominalDirection, DisplayPropertyTooltip.MatchNominalDirectionTooltip);
                    this._matchNominalDirectionDisplay.DataSource = () => new bool?(this.Behavior.LineBehaviorSettings.MatchNominalDirection);
                    this._matchNominalDirectionDisplay.CommandWhenChanged = (bool val) => new SetPropertyOrFieldCommand(this._facade, this.Behavior.TypedSettings, "MatchNominalDirection", val, this.Toy);
                    this._matchNominalDirectionDisplay.EnabledCheck = () => !this.Toy.Locked;
                }
                return this._matchNominalDirectionDisplay;
            }
        }

        private BoolValue _reverseDirection;

        [Property(Group.Output, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 2)]
        public BoolValue ReverseDirection
        {
            get
            {
                if (this._reverseDirection == null)
                {
                    // Like MatchNominalDirection, it writes through TypedSettings, and its only
                    // condition for editing is an unlocked toy.
                    this._reverseDirection = new BoolValue(() => Strings.Reverse_Direction, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => new bool?(this.Behavior.LineBehaviorSettings.ReverseDirection),
                        CommandWhenChanged = (bool val) => new SetPropertyOrFieldCommand(this._facade, this.Behavior.TypedSettings, "ReverseDirection", val,this.Toy),
                        EnabledCheck = () => !this.Toy.Locked
                    };
                }
                return this._reverseDirection;
            }
        }
    }
}
