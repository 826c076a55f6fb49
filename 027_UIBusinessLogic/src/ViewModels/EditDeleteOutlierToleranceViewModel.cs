/*
 * Dialog that asks for an outlier threshold and then deletes outliers from the given inputs with
 * it. The threshold is shown as a length value seeded from the passed number, with a lower bound
 * of zero. Apply stays enabled only while every refreshable length value is valid, and changes in
 * the threshold's validity re-query it. When any input cloud is a CloudWithInputs, Apply first
 * asks for confirmation, because the operation finalizes such clouds, and a Cancel answer closes
 * without deleting.
 */
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Data;
using UI.Localization;
using System.Collections.Generic;

namespace UI.BusinessLogic.ViewModels
{
    /// <summary>
    /// VM for editing the outlier threshold used to delete outliers.
    /// Apply and Cancel
    /// </summary>
    public class EditDeleteOutlierToleranceViewModel : ViewBoss
    {
        private readonly IFacade _facade;
        [Refreshable]
        public LengthValue OutlierThresholdDisplay { get; }
        /// <summary>
        /// This is only the initial display value; the command uses the edited BuildingValue
        /// instead.
        /// </summary>
        private readonly double _outlierThreshold;
        private readonly List<IDeleteOutlierPoints> _inputs;

        public EditDeleteOutlierToleranceViewModel(IFacade facade, List<IDeleteOutlierPoints> inputs, double outlierThreshold)
            : base(new WindowParameters())
        {
            _facade = facade;
            _inputs = inputs;
            _outlierThreshold = outlierThreshold;
            OutlierThresholdDisplay = CreateOutlierToleranceDisplayProperty();
            // Apply is checked again whenever the threshold text turns valid or invalid.
            OutlierThresholdDisplay.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(OutlierThresholdDisplay.DisplayValueIsInvalid)) _apply?.RaiseCanExecuteChanged(); };
        }

        private LengthValue CreateOutlierToleranceDisplayProperty()
        {
            return new LengthValue(() => _facade, () => Strings.OutlierThreshold)
            {
                DataSource = () => _outlierThreshold,
                MinValue = 0
            };
        }

        /// <summary>
        /// The command is kept, so the view hears its can-execute changes.
        /// </summary>
        private DelegateCommand _apply;
        public ICommand Apply => _apply ??= new DelegateCommand(async () =>
        {
            // Checks the clouds of every input, so one CloudWithInputs among many is enough to
            // raise the warning.
            bool containsCloudWithInputs = _inputs.SelectMany(input => input.GetInputClouds().OfType<CloudWithInputs>()).Any();
            if (containsCloudWithInputs)
            {
                IGarsaliaMessageBoxService messageBoxService = Injector.GetInstance<IGarsaliaMessageBoxService>();
                GarsaliaMessageBox messageBox = new GarsaliaMessageBox
                {
                    Title = Strings.Warning,
                    Header = CommandStrings.OperationWillFinalizeClouds,
                    Message = CommandStrings.OperationWillFinalizeCloudsDetail,
                    Type = DialogIcon.Warning,
                    RightButton = DialogButton.Cancel,
                    RightButtonShortcut = 'C',
                    MiddleButton = DialogButton.OK,
                    MiddleButtonShortcut = 'o',
                    DefaultButton = DialogButton.Cancel,
                    CancelButton = DialogButton.Cancel,
                };
                var messageBoxResult = messageBoxService.ShowCustom(messageBox);
                // Choosing Cancel closes the whole dialog, not just the warning, and no outliers
                // are deleted.
                if (messageBoxResult == DialogButton.Cancel)
                {
                    ForceClose();
                    return;
                }
            }

            // BuildingValue is the threshold as currently edited in the display, which the
            // can-execute test has found valid.
            var command = new DeleteOutliersCommand(_facade, _inputs, OutlierThresholdDisplay.BuildingValue);
            await command.Run();
            ForceClose();
        }, () => GetRefreshables.OfType<LengthValue>().All(d => !d.DisplayValueIsInvalid));

        public override string Title => Strings.Delete_Outliers;

        /// <summary>
        /// A new command is built on each read. Unlike the warning's cancel path in Apply, this one
        /// reports the cancellation through OnUserCanceled before closing.
        /// </summary>
        public ICommand Cancel => new DelegateCommand(() =>
        {
            OnUserCanceled();
            ForceClose();
        });
    }
}
