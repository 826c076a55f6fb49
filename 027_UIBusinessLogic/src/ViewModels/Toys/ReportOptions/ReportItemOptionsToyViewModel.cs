/*
 * Base for the report item options view models. It keeps each boolean option in a dictionary keyed
 * by the Options enum's integer values, and a second dictionary caches one display property per
 * key, built lazily on first read. Subclasses register their keys in a CommonInit called from
 * their constructor and again from OnFacadeAssigned, always after the base class's own, so a key
 * exists before a getter indexes it. Only the option dictionary and Comments are serialized.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    [Blur("ReportItemOptionsToyViewModel", 1)]
    public abstract class ReportItemOptionsToyViewModel : ToyViewModel<ReportItemOptionsToy>, IReportItemOptionsToyViewModel
    {
        /// <summary>
        /// These integer values are the keys saved with the option dictionary. Renumbering a member
        /// would make existing saved options load under a different option.
        /// </summary>
        public enum Options
        {
            ReportingFrame = 0,
            StartNewPage = 1,
            ShowSummary = 2,
            ShowGraph = 3,
            ShowDetails = 4,
            ShowOutOfToleranceOnly = 5,
            Comments = 6
        }
        
        /// <summary>
        /// Holds the current on/off state of each registered option. The code here only adds or
        /// overwrites entries.
        /// </summary>
        private readonly Dictionary<int, bool> _optionsDictionary = new Dictionary<int, bool>();
        private ContainerDetail _boolSectionContentsContainer;

        public string Comments { get; set; } = String.Empty;

        /// <summary>
        /// A key mapped to null means the option is registered but its property is not yet built.
        /// The Get...DisplayProperty methods fill the entry on first use and reuse it afterwards.
        /// </summary>
        protected readonly Dictionary<int, DisplayProperty> _displayProperties = new Dictionary<int, DisplayProperty>();
        protected ReportItemOptionsToyViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// The write order, options then Comments, must match the read order in the deserializing
        /// constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_optionsDictionary);
            s.Write(Comments);
        }
        protected ReportItemOptionsToyViewModel(BlurSerializer s) : base(s)
        {
            // Data saved at schema 0 has no comment text, so in that case Comments keeps its empty
            // default.
            _optionsDictionary = s.ReadDictionary<int, bool>();
            if (s.GetSavedSchema<ReportItemOptionsToyViewModel>(this) >= 1)
                Comments = s.ReadString();
        }

        [Container(Group.BoolReportItemOptions, Order = 140)]
        public ContainerDetail BoolSectionContentsContainer => _boolSectionContentsContainer ??= new ContainerDetail { PreferedStyle = ContainerStyleNames.GroupBoxExpander, IsContentLocked = () =>Toy.Locked };

        [Property(Group.None, true, 0, "ReportItemOptionBoolTemplate", CompositeGroup.None, false, true)]
        public override BoolValue UserLocked => base.UserLocked;
        public void SetReportOption(int key, bool value)
        {
            _optionsDictionary[key] = value;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that was neither registered by any CommonInit nor
        /// present in saved data.
        /// </summary>
        public bool GetReportOption(int key)
        {
            return _optionsDictionary[key];
        }

        /// <summary>
        /// Leaves saved or user-set values untouched, so re-running setup after deserialization
        /// does not reset them. For example, a loaded ShowGraph of true stays true even though the
        /// default is false.
        /// </summary>
        public void AddReportOptionIfNotExisting(int key, bool defaultValue = true)
        {
            if (!_optionsDictionary.ContainsKey(key))
                _optionsDictionary.Add(key, defaultValue);
        }

        /// <summary>
        /// Also resets an already cached display property to null, so the next getter call builds a
        /// fresh one.
        /// </summary>
        protected void AddDisplayPropKeyToDictionary(int keyInt)
        {
            _displayProperties[keyInt] = null;
        }

        public override string IconResource => "ReportIcon";

        public string ReportItemName => (Facade.ViewModelManager.ViewModelForToy(Toy?.GetParent()?.GetToy()) as ReportItemToyViewModel)?.ReportedItemName;

        /// <summary>
        /// True when the grandparent is a DrawingTable. In that case start-new-page and comments
        /// are hidden.
        /// </summary>
        protected bool IsInDrawing => Toy.GetParent()?.GetParent() is DrawingTable;
        protected override bool RefreshFieldsOnly => false;

        /// <summary>
        /// Falls back to Strings.Default when the parent report item is missing or has no frame of
        /// reference.
        /// </summary>
        private string FrameLabel
        {
            get
            {
                FrameToy frameToy = ParentReportItem?.GetFrameOfReference();
                return frameToy == null ? Strings.Default : frameToy.Name;
            }
        }


        public ReportItemToy ParentReportItem => Toy.GetParent() as ReportItemToy;

        /// <summary>
        /// The ??= builds the BoolValue only when the cached entry is null, but the indexer read
        /// throws if the key was never registered. The check box reads the live dictionary value,
        /// and a user change becomes a SetReportItemOptionCommand for this option and toy.
        /// </summary>
        protected BoolValue GetBoolValue(Options option, Func<string> description)
        {
            return (BoolValue)(_displayProperties[(int)option] ??= new BoolValue(description)
            {
                DataSource = () => _optionsDictionary[(int)option],
                CommandWhenChanged = (value) => new SetReportItemOptionCommand(Facade, value, (int)option, Toy),
                EnabledCheck = () => !Toy.Locked
            });
        }

        protected BoolValue GetShowSummaryDisplayProperty()
        {
            return GetBoolValue(Options.ShowSummary, () => PropertyStrings.Fit_Summary);
        }
        protected BoolValue GetShowErrorGraphDisplayProperty()
        {
            return GetBoolValue(Options.ShowGraph, () => PropertyStrings.Error_Graph);
        }
        protected BoolValue GetShowDetailsDisplayProperty()
        {
            return GetBoolValue(Options.ShowDetails, () => PropertyStrings.Details);
        }
        protected BoolValue GetShowOutOfToleranceOnlyDisplayProperty()
        {
            return GetBoolValue(Options.ShowOutOfToleranceOnly, () => PropertyStrings.Only_show_out_of_tolerance);
        }

        /// <summary>
        /// A click starts a prompt workflow that asks for the parent report item's reporting frame
        /// and locks the layout editor property panel while it runs. The button is hidden whenever
        /// the toy has a drawing ancestor.
        /// </summary>
        protected ButtonValue GetReportingFrameDisplayProperty()
        {
            if (_displayProperties[(int)Options.ReportingFrame] == null)
            {
                ButtonValue dispProp = new ButtonValue(() => PropertyStrings.Reporting_Frame, () => FrameLabel, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch);
                dispProp.OnUserClicked = () =>
                {
                    var selectFrameStep = new SelectReportingFrameStep(Facade, dispProp.Data().OfType<ReportItemToy>().ToList());
                    PromptWorkflow workflow = new PromptWorkflow(Facade, selectFrameStep, () => Strings.SetReportingFrame)
                    {
                        LockLayoutEditorPropertyPanel = true
                    };

                    Facade.PromptingManager.BeginPrompt(workflow);
                    return null;
                };
                dispProp.Data = () => ParentReportItem.Yield();
                dispProp.VisibilityCheck = () => Toy.FindDrawingAncestor() == null;
                dispProp.EnabledCheck = () => !Toy.Locked;

                _displayProperties[(int)Options.ReportingFrame] = dispProp;
            }
            return (ButtonValue)_displayProperties[(int)Options.ReportingFrame];
        }


        /// <summary>
        /// Inside a drawing table the check is set to hidden on every call; outside one, this
        /// method leaves visibility alone.
        /// </summary>
        protected BoolValue GetStartNewPageDisplayProperty()
        {
            var prop = GetBoolValue(Options.StartNewPage, () => PropertyStrings.Start_New_Page);
            if (IsInDrawing)
            {
                prop.VisibilityCheck = () => false;
            }

            return prop;
        }

        /// <summary>
        /// An edit becomes a SetViewModelPropertyCommand on the Comments property. The command
        /// resolves the toy's view model as a ReportItemOptionsCommentsToyViewModel.
        /// </summary>
        protected TextValue GetCommentsDisplayProperty()
        {
            if (_displayProperties[(int)Options.Comments] == null)
            {
                var prop = new TextValue(() => Facade, () => PropertyStrings.Comments);
                prop.DataSource = () => Comments;
                prop.CommandWhenChanged = (newVal) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("Comments"), Toy, toyVm => toyVm as ReportItemOptionsCommentsToyViewModel, newVal);
                if (IsInDrawing)
                {
                    prop.VisibilityCheck = () => false;
                }
                prop.EnabledCheck = () => !Toy.Locked;

                _displayProperties[(int)Options.Comments] = prop;
            }
            
            return (TextValue)_displayProperties[(int)Options.Comments];
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Hide = true)]
        public override ITextValue Name => base.Name;
    }

    /// <summary>
    /// Adds details and out-of-tolerance-only toggles, both off by default, on top of the
    /// page-break, comments and reporting-frame options. The alignment option view models build on
    /// this class.
    /// </summary>
    [Blur("ReportItemOptionsDetailsAndReportingFrameToyViewModel")]
    public class ReportItemOptionsDetailsAndReportingFrameToyViewModel : ReportItemOptionsPageBreakAndReportingFrameToyViewModel
    {
        public ReportItemOptionsDetailsAndReportingFrameToyViewModel(ReportItemOptionsToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }
        protected ReportItemOptionsDetailsAndReportingFrameToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            AddReportOptionIfNotExisting((int)Options.ShowDetails, false);
            AddDisplayPropKeyToDictionary((int)Options.ShowDetails);
            AddReportOptionIfNotExisting((int)Options.ShowOutOfToleranceOnly, false);
            AddDisplayPropKeyToDictionary((int)Options.ShowOutOfToleranceOnly);
        }
        [Property(Group.BoolReportItemOptions, true, 10, "ReportItemOptionBoolTemplate")]
        public BoolValue ShowDetailsValue => GetShowDetailsDisplayProperty();

        [Property(Group.None, true, 20, "ReportItemOptionBoolTemplate")]
        public BoolValue ShowOutOfToleranceOnlyValue
        {
            get
            {
                BoolValue boolValue = GetShowOutOfToleranceOnlyDisplayProperty();
                // This check is set again on every read, so out-of-tolerance-only is usable only
                // while details is ticked and the toy is unlocked. With details off, it is greyed
                // out whatever its stored value.
                boolValue.EnabledCheck = () => ShowDetailsValue.DisplayValue == true && !Toy.Locked;
                return boolValue;
            }
        }
    }
}
