/*
 * Criteria callout view model that adds a CriteriaCalloutVisibility object, which selects the
 * values the callout shows. A new callout shows deviation when its data has deviation data and
 * actual otherwise. Copies take over the flags of a criteria source. Loading reads either the
 * schema-0 inline flags or a serialized visibility object.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using Prism.Commands;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Mapping;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("CriteriaCalloutViewModel", typeSchemaVersion: 1)]
public class CriteriaCalloutViewModel : PointReducibleCalloutViewModel
    {
        /// <summary>
        /// Each instance owns its own object. The deserializing constructor replaces it, and the
        /// copy constructor copies values into it rather than sharing the source's object.
        /// </summary>
        readonly CriteriaCalloutVisibility _calloutVisibility = new CriteriaCalloutVisibility();

        public CriteriaCalloutViewModel(CalloutToy toy, IFacade facade)
            : base(toy, facade)
        {
            // DataVM and its CalloutInfo are dereferenced directly here, so both must already
            // exist when a new callout is constructed.
            if (DataVM.CalloutInfo.HasDeviationData)
            {
                _calloutVisibility.Deviation = true;
            }
            else
            {
                _calloutVisibility.Actual = true;
            }
        }

        /// <summary>
        /// A copy keeps its own visibility object, with the flags taken from a criteria callout source.
        /// </summary>
        public CriteriaCalloutViewModel(CalloutToyViewModelBase source) : base(source)
        {
            if (source is CriteriaCalloutViewModel criteriaSource)
                _calloutVisibility.Set(criteriaSource._calloutVisibility);
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // Written after the base fields, matching the order in the deserializing constructor.
            s.Write(_calloutVisibility);
        }

        protected CriteriaCalloutViewModel(BlurSerializer s) : base(s)
        {
            var schema = s.GetSavedSchema<CriteriaCalloutViewModel>(this);

            // Schema 0 stored five flags inline. They are converted into a visibility object, and
            // CharId, which that schema lacked, is set to false.
            if (schema == 0)
            {
                var nominal = s.ReadBool();
                var actual = s.ReadBool();
                var tolerance = s.ReadBool();
                var deviation = s.ReadBool();
                var amountOut = s.ReadBool();

                _calloutVisibility = new CriteriaCalloutVisibility()
                {
                    Nominal = nominal,
                    Actual = actual,
                    Tolerance = tolerance,
                    Deviation = deviation,
                    AmountOut = amountOut,
                    CharId =false
                };
            }
            else
            {
                _calloutVisibility = (CriteriaCalloutVisibility)s.ReadObject();
            }
        }

        CriteriaCalloutVisibilityViewModel _criteriaCalloutVisibilityViewModel;

        [Drillable(Group.None)]
        public CriteriaCalloutVisibilityViewModel CriteriaCalloutVisibilityViewModel
        {
            get
            {
                // Created lazily around the same visibility object, so edits made through it
                // change this callout's flags directly. Editing is disabled while the toy is
                // locked.
                return _criteriaCalloutVisibilityViewModel ?? (_criteriaCalloutVisibilityViewModel = new CriteriaCalloutVisibilityViewModel(Facade, _calloutVisibility, () => Toy.Locked));
            }
        }

        /// <summary>
        /// Returns the live object rather than a copy, so changes to it affect this callout.
        /// </summary>
        public CriteriaCalloutVisibility GetCalloutVisibility()
        {
            return _calloutVisibility;
        }
    }
