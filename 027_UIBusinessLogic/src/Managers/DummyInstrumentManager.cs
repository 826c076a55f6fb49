/*
 * Adapts instrument-manager duties for when no real instrument hardware is managed: connect,
 * disconnect, container and limit hooks do nothing, while camera, sound and tooling services are
 * still supplied. The constructor builds the camera and sound manager from the facade, and the
 * tooling manager is built on first use. Setting PrimaryHudModel moves the HUD flag between live
 * instruments and announces the change through the facade's event aggregator. Connected
 * instruments are read from the facade's view-model manager on demand rather than tracked here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Events;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.Settings.Instruments;

namespace UI.BusinessLogic.Managers;

public class DummyInstrumentManager : RefreshableVmBase, IInstrumentManager
{
    private readonly IFacade _facade;
    private ToolingManager _toolingManager;
    private IInstrumentToyViewModel _hudModel;

    protected override void OnDispose()
    {
        (this.SoundManager as IDisposable)?.Dispose();
        
        base.OnDispose();
    }
    
    public DummyInstrumentManager(IFacade facade)
    {
        _facade = facade;
        this.InstrumentCamera = new InstrumentCamera(facade);        
        this.SoundManager = new InstrumentSoundManager();
    }

    public IInstrumentSoundManager SoundManager { get; private set; }
    /// <summary>
    /// Created from the facade on the first read and cached in _toolingManager for later reads.
    /// </summary>
    public IToolingManager ToolingManager => _toolingManager ??= new ToolingManager(_facade);
    public void OnInstrumentWillConnect() {}

    public void OnInstrumentDidDisconnect() {}

    public IInstrumentCamera InstrumentCamera { get; }

    public IInstrumentToyViewModel PrimaryHudModel
    {
        get => _hudModel;
        set
        {
            // Assigning the same reference returns here, so no event is published and no
            // property-changed notification is raised.
            if (this._hudModel == value) return;
                
            // The outgoing model's live instrument loses the PrimaryHudModel flag before the
            // incoming one gets it; assigning null only clears the old flag.
            if (this._hudModel?.LiveInstrument != null)
            {
                this._hudModel.LiveInstrument.PrimaryHudModel = false;
            }

            this._hudModel = value;
            
            if (value?.LiveInstrument != null)
            {
                value.LiveInstrument.PrimaryHudModel = true;
            }
            
            // Published even when value is null, so subscribers also learn that the HUD model was
            // cleared.
            _facade.EventAggregator.GetEvent<BecomeHudModel>().Publish(value);
                
            this.RaisePropertyChanged(nameof(this.PrimaryHudModel));
        }
    }
    
    public List<IInstrumentToyViewModel> ConnectedInstruments
    {
        get
        {
            // Builds a new list on each read, holding only view models whose Connected is true;
            // without a facade the list is empty.
            return _facade != null ? _facade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>().Where(vm => vm.Connected).ToList()
                : [];
        }
    }


    public void OnContainerContentsChanged() {}

    public void OnMeasurementLimitChanged(IMeasurementTarget tgt){}

    public string ModelingDirectory => InstrumentModelFileParser.ModelingDirectory;

    public List<IInstrumentOem> AvailableManufacturers => _manus;
    
    /// <summary>
    /// Static, so every instance returns the same list object, which starts empty.
    /// </summary>
    private static List<IInstrumentOem> _manus { get; } = [];
}
