/*
 * Backs the project information dialog, which edits four text settings on the facade: user name,
 * job name, part number and serial number. Each field reads its text live from facade.Settings,
 * and when the user changes it the field issues a SetPropertyOrFieldCommand for the matching
 * settings member. Load starts an operation grouper. OK commits everything recorded as one
 * operation, and Cancel or closing the window reverts it. DialogResult tells the caller which of
 * these ended the dialog.
 */
using System.Windows.Input;
using GARSALIA.Data.Framework;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Dialogs
{
    public class ProjectInfoViewModel : ViewBoss
    {
        /// <summary>
        /// Stays Cancel unless OK completes, so closing the window any other way reports Cancel.
        /// </summary>
        public DialogButton DialogResult { get; set; } = DialogButton.Cancel;


        public ProjectInfoViewModel(IFacade facade, bool inPlayAction = false) 
            : base(new WindowParameters { CanMaximize = true}, facade: facade)
        {
            UserName = CreateUserNameDisplayProperty(facade);
            JobName = CreateJobNameDisplayProperty(facade);
            PartNumber = CreatePartNumberDisplayProperty(facade);
            SerialNumber = CreateSerialNumberDisplayProperty(facade);
        }


        #region Members

        private OperationGrouper _grouper;

        #endregion

        public override void Load(UI.Interfaces.UI.IGarsaliaWindow? window = null)
        {
            base.Load(window);
            // Created after base.Load; the OK and Cancel commands use it without a null check, so
            // they need Load to have run first.
            _grouper = OperationGrouper.CaptureAllCommands(Facade);
        }

        #region Observable Properties

        [Refreshable]
        [DynamicDataField("User_Name")]
        public ITextValue UserName { get; set; }

        [Refreshable]
        [DynamicDataField("Job_Name")]
        public ITextValue JobName { get; set; }

        [Refreshable]
        [DynamicDataField("Part_Number")]
        public ITextValue PartNumber { get; set; }

        [Refreshable]
        [DynamicDataField("Serial_Number")]
        public ITextValue SerialNumber { get; set; }

        #endregion

        #region Observable Property Helpers

        private ITextValue CreateUserNameDisplayProperty(IFacade facade)
        {
            // All four fields follow one pattern: DataSource reads the stored setting, and
            // OnUserChanged turns the edited BuildingValue into a command, so no setting is
            // written here directly.
            var userNameDisplayProperty = new DisplayProperties.TextValue(()=>facade, () => PropertyStrings.User_Name);
            userNameDisplayProperty.DataSource = () => facade.Settings.UserName;
            userNameDisplayProperty.OnUserChanged = () => GetSetUserNameCommand(facade, userNameDisplayProperty.BuildingValue);
            return userNameDisplayProperty;
        }

        private ITextValue CreateJobNameDisplayProperty(IFacade facade)
        {
            var jobNameDisplayProperty = new DisplayProperties.TextValue(()=>facade, () => PropertyStrings.Job_Name);
            jobNameDisplayProperty.DataSource = () => facade.Settings.JobName;
            jobNameDisplayProperty.OnUserChanged = () => GetSetJobNameCommand(facade, jobNameDisplayProperty.BuildingValue);
            return jobNameDisplayProperty;
        }

        private ITextValue CreatePartNumberDisplayProperty(IFacade facade)
        {
            var partNumberDisplayProperty = new DisplayProperties.TextValue(()=>facade, () => PropertyStrings.Part_Number);
            partNumberDisplayProperty.DataSource = () => facade.Settings.PartNumber;
            partNumberDisplayProperty.OnUserChanged = () => GetSetPartNumberCommand(facade, partNumberDisplayProperty.BuildingValue);
            return partNumberDisplayProperty;
        }

        private ITextValue CreateSerialNumberDisplayProperty(IFacade facade)
        {
            var serialNumberDisplayProperty = new DisplayProperties.TextValue(()=>facade, () => PropertyStrings.Serial_Number);
            serialNumberDisplayProperty.DataSource = () => facade.Settings.SerialNumber;
            serialNumberDisplayProperty.OnUserChanged = () => GetSetSerialNumberCommand(facade, serialNumberDisplayProperty.BuildingValue);
            return serialNumberDisplayProperty;
        }

        #endregion

        public override string Title => PropertyStrings.Project_Information;

        #region Commands And Command Support
        
        public ICommandBase GetSetUserNameCommand(IFacade facade, string userName)
        {
            // The member name passed is this view model's own property name through nameof, so it
            // reaches the right setting only while the settings object has a member with that
            // identical name; the three methods below work the same way.
            return new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(UserName), userName);
        }

        public ICommandBase GetSetJobNameCommand(IFacade facade, string jobName)
        {
            return new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(JobName), jobName);
        }

        public ICommandBase GetSetPartNumberCommand(IFacade facade, string partNumber)
        {
            return new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(PartNumber), partNumber);
        }

        public ICommandBase GetSetSerialNumberCommand(IFacade facade, string serialNumber)
        {
            return new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(SerialNumber), serialNumber);
        }

        public ICommand OnOkClicked => new AsyncDelegateCommand(async _ =>
        {
            // Commits every command recorded since Load as one operation before setting the result
            // and closing.
            await _grouper.Accept(AcceptAction.WrapCommands("Set Project Info")); //No localization for internal command names
            DialogResult = DialogButton.Ok;
            ForceClose();
        });
        
        public ICommand OnCancelClicked => new AsyncDelegateCommand(async _ =>
        {
           // Reverts the recorded commands before closing with a Cancel result.
           await _grouper.CancelChanges();
            DialogResult = DialogButton.Cancel;
            ForceClose();
        });

        public override async void OnUserCanceled()
        {
            // The null check covers a window that closes before Load has created the grouper.
            if (_grouper != null)
                await _grouper.CancelChanges();
            base.OnUserCanceled();
        }

        #endregion
    }
}
