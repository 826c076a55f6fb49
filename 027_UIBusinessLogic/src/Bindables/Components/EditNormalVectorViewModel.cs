/*
 * Drives a dialog for editing the normal direction of a set of physical toys. On first Load it
 * starts capturing commands in an operation grouper. It then gives a z-axis normal to point toys
 * whose direction is invalid or zero, and builds one multi-value unit vector editor over every
 * toy's direction property. Apply runs the editor's apply, accepts the captured commands as one
 * edit labelled Edit_Normal, and closes. Cancel, whether from the button or the window, cancels
 * the captured changes. Both expect Load to have run first, since the grouper is created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components
{
    public class EditNormalVectorViewModel : ViewBoss
    {
        private IFacade _facade;
        private Func<string> _title;
        /// <summary>
        /// Created once in Load and shared by Apply and both cancel paths; it is null until Load
        /// runs.
        /// </summary>
        private OperationGrouper _operationGrouper;
        /// <summary>
        /// Replaced in the constructor by a ToList copy, so later changes to the caller's sequence
        /// are not seen.
        /// </summary>
        private List<IPhysicalToyViewModel> _ptToyVms = new List<IPhysicalToyViewModel>();
        private Func<IMultiPanel> _panel;
         


        public EditNormalVectorViewModel(IFacade facade, IEnumerable<IPhysicalToyViewModel> vms, Func<IMultiPanel> panel,  Func<string> title) : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
        {
            _facade = facade;
            _title = title;
            _ptToyVms = vms.ToList();
            _panel = panel;
        }
        
        /// <summary>
        /// Assigned only inside Load's task, so it stays null until Load has run once.
        /// </summary>
        [Refreshable]
        public UnitVectorValue TempUnitVectorValue { get; private set; }

  
        public override void Load(IGarsaliaWindow window = null)
        {
            
            base.Load(window);
            // This guard lets repeated Load calls skip a second capture and editor rebuild.
            if(_operationGrouper == null)
            {
                // Capture starts before the default-normal command runs, so that command is issued
                // while capture is active.
                _operationGrouper = OperationGrouper.CaptureAllCommands(_facade);

                // The Wait blocks the caller until the default normals are set and the editor is
                // built, so TempUnitVectorValue is ready when Load returns.
                Task.Run(async () =>
                {
                    // Default any null points to the z axis
                    // This is a special case where some points still have no normal from acquisition and the immediate acquisition is enabled.
                    // Doing it here instead of to the points directly because it makes it clear to the user that it was an assumption
                    List<PointToy> newList = new List<PointToy>();
                    // Only point toy view models get a default normal; other kinds are still
                    // included in the editor below.
                    foreach (var ptToyVm in _ptToyVms.OfType<PointToyViewModel>().ToList())
                    {
                        // A missing display value maps to Invalid, so it takes the first branch.
                        var direction = ptToyVm.GetDirectionDisplayProperty().DisplayValue?.Value ?? NVector3.Invalid;
                        if (!direction.IsValid())
                        {
                            newList.Add((PointToy)ptToyVm.Toy);
                        }
                        else if (direction.IsZero())
                        {
                            newList.Add((PointToy)ptToyVm.Toy);
                        }
                    }

                    if (newList.Any())
                    {
                        await new SetPointNormalCommand(_facade, newList, _facade.Building.Converter.WorkingFrame.GetZAxis()).Run();
                    }

                    
                    var values = _ptToyVms.Select(t => t.GetDirectionDisplayProperty()).ToList();
                    TempUnitVectorValue = new MultiUnitVectorValue(_facade, values, null, _panel);
                    // Each user change builds a command over all toys with the editor's current
                    // building value; any toy that is not a PhysicalToy becomes null in that list.
                    TempUnitVectorValue.OnUserChanged = () => new SetDirectionOrPointNormalCommand(this.Facade,
                        _ptToyVms.Select(v => v.GetToy() as PhysicalToy).ToList()!, TempUnitVectorValue.BuildingValue);
                    TempUnitVectorValue.HasFocus = true;
                    // The editor is disabled while any of the toys is locked by the user.
                    TempUnitVectorValue.EnabledCheck = () => !_ptToyVms.Any(vm => vm.LockedByUser);


                }).Wait();
            }
            
            
        }

        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public ICommand OnApply => new DelegateCommand(async () =>
        {
            TempUnitVectorValue.OnApply.Execute(null);
            await _operationGrouper.Accept(AcceptAction.WrapCommands(PropertyStrings.Edit_Normal));
            ForceClose();
        });

        public ICommand OnCancel => new DelegateCommand(async () =>
        {
            await _operationGrouper.CancelChanges();
            ForceClose();
        });

        public override void OnUserCanceled()
        {
            _operationGrouper.CancelChanges(); 
            base.OnUserCanceled();
        }
        /// <summary>
        /// The title delegate is invoked on every read, with Edit_Normal as the fallback.
        /// </summary>
        public override string Title => _title?.Invoke() ?? PropertyStrings.Edit_Normal;
    }

}
