/*
 * Wraps the measurement result for one desired nominal so it can be shown and removed. The result
 * is fetched lazily through the supplied lookup and cached until ProcessorRefresh clears it, so
 * the delta display and remove button read the current result after each refresh. Removal is
 * handed to the caller's action. Equality follows the reference identity of the desired nominal.
 */
using System;
using System.Windows.Input;
using System.Linq;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Bindables.Components
{
    /// <summary>
    /// Wrapper for visualizing a measurement result item
    /// </summary>
    public class PointGroupMeasurementResultItemWrapper : RefreshableVmBase
    {
        /// <summary>
        /// The main facade
        /// </summary>
        protected readonly IFacade _facade;
        private DeltaFreeVectorBindable _deltaDisplay; // hold the display xyz ijk inputs
        private readonly Action<PointGroupMeasurementResultItem> _removeAction;
        private readonly Func<IPointReducible, PointGroupMeasurementResultItem> _getResult;
        private readonly Func<double, bool> _isOutsideTolerance;
        private PointGroupMeasurementResultItem _item;
        private ButtonValue _removeItem;
        
        /// <summary>
        /// Desired nominal for this item
        /// </summary>
        public IPointReducible DesiredNominal { get; }

        /// <summary>
        /// Caches the lookup result on first read; if the lookup returns null, nothing is cached
        /// and the lookup runs again on the next read.
        /// </summary>
        public PointGroupMeasurementResultItem Item => _item ?? (_item = _getResult(DesiredNominal));


        public PointGroupMeasurementResultItemWrapper(IFacade facade,
            IPointReducible desiredNominal,
            Func<IPointReducible, PointGroupMeasurementResultItem> getResult, 
            Func<double, bool> isOutsideTolerance,
            Action<PointGroupMeasurementResultItem> removeAction)
        {
            _facade = facade;
            DesiredNominal = desiredNominal;
            _getResult = getResult;
            _isOutsideTolerance = isOutsideTolerance;
            _removeAction = removeAction;
        }

        /// <summary>
        /// The delta as a xyz ijk binding
        /// </summary>
        [Refreshable]
        public DeltaFreeVectorBindable DeltaBindable
        {
            get
            {
                if (_deltaDisplay == null)
                {
                    // The delta delegate reads Item each time it is evaluated instead of capturing
                    // a result, so after a refresh clears the cache the display picks up the new
                    // result; a missing item shows NVector3.Invalid.
                    _deltaDisplay = new DeltaFreeVectorBindable(_facade, () => Item?.Delta ?? NVector3.Invalid, 
                        _isOutsideTolerance, () => true);
                }
                return _deltaDisplay;

            }
        }

        /// <summary>
        /// Remove the measured point
        /// </summary>
        [Property(Group.Checks, false, Composite = CompositeGroup.DriftCheckChecks)]
        public ButtonValue RemoveItem => _removeItem ?? (_removeItem =new ButtonValue(() => Item?.Name)
        {
            OnUserClicked = () =>
            {
                // The removal happens inside the owner's callback with the current result, and the
                // click handler itself returns null.
                _removeAction?.Invoke(Item);
                return null;
            },
            EnabledCheck = () => !((Toy)DesiredNominal).Locked,
            VisibilityCheck = () => Item?.EntitiesToDelete?.Any() == true
        });

        /// <summary>
        /// Remove the measured point
        /// </summary>
        public ICommand OnRemove => new DelegateCommand(() => { _removeAction?.Invoke(Item); });

        /// <summary>
        /// Refresh this object
        /// </summary>
        public override void ProcessorRefresh()
        {
            // Clearing the cache before the base refresh makes refreshed properties fetch a fresh
            // result, and raising the Item change lets bindings on Item re-read it.
            _item = null;
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(Item));
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var objectCasted = obj as PointGroupMeasurementResultItemWrapper;
            if (objectCasted == null)
            {
                return false;
            }

            // Equality depends on the desired nominal, not the result, so a wrapper still matches
            // itself after a refresh replaces its result.
            if (!ReferenceEquals(DesiredNominal, objectCasted.DesiredNominal))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return DesiredNominal.GetHashCode();
        }
    }
}
