/*
 * Backs a play toy that adds an SPC sample. It holds a sample name and an auto-start flag, which
 * the serializer writes and reads in a fixed order. Both values are shown through display values
 * that are built on first use, and edits to them go through SetViewModelPropertyCommand instead of
 * direct assignment. GetPlay reads the current values each time it builds the play command.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayAddSampleViewModel", 0)]
    public class PlayAddSampleViewModel : PlayToyViewModel<PlayAddSample>
    {
        private BoolValue _autoStartActionsDisplay;
        /// <summary>
        /// Defaults to true for new instances; the serializing constructor overwrites it with the
        /// stored value.
        /// </summary>
        private bool _autoStartActions = true;
        private TextValue _sampleNameDisplay;
        /// <summary>
        /// Defaults to PropertyStrings.Sample_1 until the user edits it or a stored value is read.
        /// </summary>
        private string _sampleName = PropertyStrings.Sample_1;


        public PlayAddSampleViewModel(PlayAddSample toy, IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// Reads the flag and then the name, the same order Serialize writes them after the base
        /// data; reordering either side misreads stored data.
        /// </summary>
        protected PlayAddSampleViewModel(BlurSerializer s) : base(s)
        {
            _autoStartActions = s.ReadBool();
            _sampleName = s.ReadString();
        }

        public override void Serialize(BlurSerializer s)
        {
            // Base data goes first because the reading constructor calls base(s) before reading
            // this class's two fields.
            base.Serialize(s);
            s.Write(_autoStartActions);
            s.Write(_sampleName);
        }

        protected override ICommandBase GetPlay()
        {
            // The current field values are captured when the play command is built, with
            // string.Empty as the third argument, so later edits only affect later plays.
            return new AddSPCSampleCommand(Facade, _sampleName, string.Empty, _autoStartActions);
        }

        [Property(Group.None, order: 30, preferedTemplate: "BoolEntryLabelLeft", hide: true)]
        public BoolValue AutoStartActions
        {
            get
            {
                // Built once and cached; DataSource reads the field on every call, so the cached
                // instance still shows the current value.
                if (_autoStartActionsDisplay is null)
                {
                    // Changes run as a SetViewModelPropertyCommand that targets the field by
                    // nameof, keeping the target tied to the field name; editing is disabled while
                    // the toy is locked.
                    _autoStartActionsDisplay = new BoolValue(() => "Auto Start New Action List",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () => _autoStartActions,
                        CommandWhenChanged = (bool newValue) =>
                            new SetViewModelPropertyCommand(Facade,
                                this.GetPropOrField(nameof(_autoStartActions)), Toy, (toyVm) => toyVm, newValue),
                        EnabledCheck = () => !Toy.Locked,
                    };
                }

                return _autoStartActionsDisplay;
            }
        }


        [Property(Group.None, order: 35, preferedTemplate: "TextEntryLabelLeft",
            intersectable: false)]
        public ITextValue SampleNameDisplay
        {
            get
            {
                if (_sampleNameDisplay is null)
                {
                    // Same pattern as AutoStartActions: the display reads _sampleName, writes go
                    // through a property command, and the entry is disabled when Toy.Locked is
                    // true.
                    _sampleNameDisplay = new TextValue(() => Facade, () => PropertyStrings.Sample_Name,
                        DisplayPropertyTooltip.None, false)
                    {
                        DataSource = () => _sampleName,
                        CommandWhenChanged = (string newValue) =>
                        {
                            return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_sampleName)),
                                Toy, (toyVm) => toyVm, newValue);
                        },
                        EnabledCheck = () => !Toy.Locked,
                    };
                }

                return _sampleNameDisplay;
            }
        }

        /// <summary>
        /// Overridden so this class's Property attribute, with order 10 and hide set, applies; the
        /// value is created on first access and then reused.
        /// </summary>
        [Property(Group.None, true, 10, preferedTemplate: "BoolEntryLabelLeft", hide: true)]
        public override BoolValue AutomaticallyAdvanceDisplay =>
            _automaticallyAdvanceDisplay ?? (_automaticallyAdvanceDisplay = GetAutomaticallyAdvanceBoolValue());
    }
}
