/*
 * Tracks which kinds of content the facade holds (CAD toys, instruments, clouds and meshes),
 * keeping one set per kind. It raises change notifications only when a kind's count reaches 1
 * after an add or 0 after a remove. CAD transitions also publish a facade-wide event for listeners
 * outside this object. A separate locked set holds command reactors that callers poll for the
 * commands they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic
{
    
    public class FacadeContentInfo : GarsaliaLightVmBase, IFacadeContentInfo
    {
        private readonly IFacade _facade;
        public GarsaliaThreadSafeHashSet<PlaneToy> AllPlanes { get; } = new GarsaliaThreadSafeHashSet<PlaneToy>();

        //Cads
        private readonly HashSet<CADToy> _cads = new HashSet<CADToy>();
        public FacadeContentInfo(IFacade facade)
        {
            _facade = facade;
        }

        public void IncrementCadCount(CADToy cad)
        {
            _cads.Add(cad);
            // The check uses the count after adding, so the first CAD toy fires it; re-adding an
            // already tracked sole toy leaves the count at 1 and fires again.
            if (CadToyCount == 1)
            {
                RaisePropertyChanged(nameof(CadExistsInFacade));
                // The facade can be null, in which case only PropertyChanged is raised.
                _facade?.EventAggregator.GetEvent<CadToyExistenceInFacadeChangedEvent>().Publish(null);
            }
        }
        public void DecrementCadCount(CADToy cad)
        {
            _cads.Remove(cad);
            // Removing from an already empty set also leaves the count at 0 and fires.
            if (CadToyCount == 0)
            {
                RaisePropertyChanged(nameof(CadExistsInFacade));
                _facade?.EventAggregator.GetEvent<CadToyExistenceInFacadeChangedEvent>().Publish(null);
            }
        }
        public bool CadExistsInFacade => CadToyCount > 0;
        public int CadToyCount => _cads.Count;


        // Instruments
        private readonly HashSet<Instrument> _instruments = new HashSet<Instrument>();
        public bool InstrumentsExistInFacade => _instruments.Any();

        public void IncrementInstrumentCount(Instrument inst)
        {
            _instruments.Add(inst);
            if (_instruments.Count == 1)
            {
                RaisePropertyChanged(nameof(InstrumentsExistInFacade));
            }
        }
        public void DecrementInstrumentCount(Instrument inst)
        {
            _instruments.Remove(inst);
            if (_instruments.Count == 0)
            {
                RaisePropertyChanged(nameof(InstrumentsExistInFacade));
            }
        }

        //Clouds
        private readonly HashSet<Cloud> _clouds = new HashSet<Cloud>();
        public bool CloudsExistInFacade => _clouds.Any();

        public void IncrementCloudCount(Cloud cld)
        {
            _clouds.Add(cld);
            if (_clouds.Count == 1)
            {
                RaisePropertyChanged(nameof(CloudsExistInFacade));
            }
        }
        public void DecrementCloudCount(Cloud cld)
        {
            _clouds.Remove(cld);
            if (_clouds.Count == 0)
            {
                RaisePropertyChanged(nameof(CloudsExistInFacade));
            }
        }


        // Meshes
        private readonly HashSet<MeshToy> _meshes = new HashSet<MeshToy>();
        /// <summary>
        /// Quick meshes are kept in the set but not counted; both the flag and the count rescan the
        /// set on every read.
        /// </summary>
        public bool FullMeshExistInFacade => _meshes.Any(m => !m.IsQuickMesh);
        public int FullMeshToyCount => _meshes.Count(m => !m.IsQuickMesh);

        public void IncrementMeshCount(MeshToy mesh)
        {
            _meshes.Add(mesh);
            // The full-mesh count is checked after any add, so adding a quick mesh while exactly
            // one full mesh exists raises the notification again.
            if (FullMeshToyCount == 1)
            {
                RaisePropertyChanged(nameof(FullMeshExistInFacade));
            }
        }
        public void DecrementMeshCount(MeshToy mesh)
        {
            _meshes.Remove(mesh);
            if (FullMeshToyCount == 0)
            {
                RaisePropertyChanged(nameof(FullMeshExistInFacade));
            }
        }

        // Command reactions
        private readonly HashSet<IReactToCommands> _commandReactors = new HashSet<IReactToCommands>();

        public void AddCommandReactor(IReactToCommands toAdd)
        {
            // Every access to the reactor set takes this lock, so adds and removes can't change it
            // during the enumeration in GetCommandReactions.
            lock (_commandReactors)
            {
                _commandReactors.Add(toAdd);
            }
        }
        public void RemoveCommandReactor(IReactToCommands toRemove)
        {
            lock (_commandReactors)
            {
                _commandReactors.Remove(toRemove);
            }
        }



        /// <summary>
        /// Appends to both caller-supplied lists without clearing them: every reactor goes into
        /// reactorsToModify, and only non-null reactions go into listToModify. Each
        /// GetCommandReactionOrNull call runs while the lock is held, so adds and removes wait for
        /// it.
        /// </summary>
        public void GetCommandReactions(List<ICommandBase> listToModify, List<IReactToCommands> reactorsToModify)
        {
            lock (_commandReactors)
            {
                foreach (var reactor in _commandReactors)
                {
                    reactorsToModify.Add(reactor);
                    var result = reactor.GetCommandReactionOrNull();
                    if (result != null)
                    {
                        listToModify.AddRange(result);
                    }

                }
            }
        }

        public List<IReactToCommands> GetCommandReactors()
        {
            lock (_commandReactors)
            {
                // Returns a copy taken under the lock, so the caller can enumerate it while
                // reactors are added or removed.
                return _commandReactors.ToList();
            }
        }
    }
}
