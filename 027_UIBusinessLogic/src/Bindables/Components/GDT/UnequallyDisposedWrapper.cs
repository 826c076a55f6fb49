/*
 * Shows an outer tolerance toggle and length for the selected GD&T checks whose type implements
 * the unequally disposed interface a subclass chooses, merging values across several checks. The
 * toggle's value and the length's visibility both come from GetUsingOuterToleranceIntersect, which
 * folds each check's outer value into true, false, or null for a mix. The length's value comes
 * from GetOuterToleranceIntersect, and both methods also set RepresentsDifferentValues on the
 * display values already created. Edits become SetUnequallyDisposedToleranceCommand instances
 * built with the member taken from the first matching check. The label follows the GDT profile's
 * evaluation method through a PropertyChanged subscription that OnDispose releases.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components.GDT
{
    /// <summary>
    /// Generic base for one kind of unequally disposed tolerance; a subclass picks the member that
    /// holds the outer value and the base tolerance to start from.
    /// </summary>
    public abstract class UnequallyDisposedWrapper<TUnequallyDisposed> : RefreshableGDTBase<GDTCheckBasicTolToy> where TUnequallyDisposed : IUnequallyDisposed
    {
        private BoolValue? _usingOuterTolerance;
        private LengthValue? _outerToleranceDisplay;

        protected UnequallyDisposedWrapper(IFacade facade, Func<IList<GDTCheckToy>> checkToys) : base(facade, checkToys)
        {
            // Without this handler the label would keep its old text after the evaluation method
            // changes.
            Facade.Settings.GDTProfile.PropertyChanged += OnGDTProfilePropertyChanged;
        }

        protected override void OnDispose()
        {
            Facade.Settings.GDTProfile.PropertyChanged -= OnGDTProfilePropertyChanged;
            base.OnDispose();
        }

        public override void OnCultureChanged()
        {
            // The label strings are localized, so a culture change must re-raise the label.
            RaisePropertyChanged(nameof(UnequallyDisposedLabel));
            base.OnCultureChanged();
        }

        private void OnGDTProfilePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Facade.Settings.GDTProfile.GDTEvaluationMethod))
            {
                RaisePropertyChanged(nameof(UnequallyDisposedLabel));
            }
        }

        private static bool IsIsoEvaluationMethod(GDTEvaluationMethods method)
        {
            return method is GDTEvaluationMethods.ISO1983 or GDTEvaluationMethods.ISO2004 or GDTEvaluationMethods.ISO2012 or GDTEvaluationMethods.ISO2017;
        }

        /// <summary>
        /// The four ISO standards change the label to Offset; any other method shows Outer.
        /// </summary>
        public bool IsIso => IsIsoEvaluationMethod(Facade.Settings.GDTProfile.GDTEvaluationMethod);

        public string UnequallyDisposedLabel =>
            IsIso ? Strings.Offset_Tolerance : Strings.Outer_Tolerance;

        protected override Predicate<GDTCheckBasicTolToy> FilterCheckToysOfType => check => check is TUnequallyDisposed;

        /// <summary>
        /// Returns the property or field on a check that holds its outer tolerance; values are read
        /// and written through it.
        /// </summary>
        protected abstract Func<TUnequallyDisposed, IPropFieldEx> GetMember { get; }
        /// <summary>
        /// Returns the tolerance handed to the command when the outer tolerance is switched on; it
        /// may be null.
        /// </summary>
        protected abstract Func<GDTCheckBasicTolToy, ISetHighTolerance?> GetBaseTolerance { get; }

        private double? GetChecksOuterTolerance(TUnequallyDisposed check)
        {
            // Reads the member's current value as a nullable double; null means the check has no
            // outer tolerance.
            return (double?)GetMember(check).GetValue(check);
        }

        private bool AllCheckToysAreUnequallyDisposed(out List<TUnequallyDisposed> unequallyDisposedChecks)
        {
            // Returns true as soon as at least one check implements the interface and hands back
            // the matching checks; callers rely on this non-empty list before calling First.
            unequallyDisposedChecks = CheckToys.OfType<TUnequallyDisposed>().ToList();
            return unequallyDisposedChecks.Any();
        }

        /// <summary>
        /// Get the intersecting outer offset tolerance states
        /// </summary>
        /// <returns>
        /// true:    all toys have a value for the member defining the OUTER tolerance.
        ///
        /// false:   all toys have null for OUTER tolerance member.
        ///
        /// null:    some are true and some are false. 
        ///          this will be used to hide the label and value fields.
        /// </returns>
        public bool? GetUsingOuterToleranceIntersect()
        {
            // With no matching checks the toggle reads false and First below is never reached.
            if (!AllCheckToysAreUnequallyDisposed(out var unequallyDisposedChecks))
                return false;
            var outerToleranceResults = unequallyDisposedChecks.Select(GetChecksOuterTolerance).ToList();
            var firstValue = outerToleranceResults.First();

            // Every branch also updates RepresentsDifferentValues on the toggle if it already
            // exists, so the mixed state shows in the UI.
            if (outerToleranceResults.All(v => v is null))
            {
                if (_usingOuterTolerance != null)
                {
                    _usingOuterTolerance.RepresentsDifferentValues = false;
                }
                return false;
            }
            else if (firstValue is not null && outerToleranceResults.All(v => v.IsEqualWithinTolerance(firstValue)))
            {
                if (_usingOuterTolerance != null)
                {
                    _usingOuterTolerance.RepresentsDifferentValues = false;
                }
                return true;
            }
            else if (outerToleranceResults.Any(v => v is null))
            {
                if (_usingOuterTolerance != null)
                {
                    _usingOuterTolerance.RepresentsDifferentValues = true;
                }
                return null;
            }
            else if (outerToleranceResults.All(v => v is not null))
            {
                if (_usingOuterTolerance != null)
                {
                    _usingOuterTolerance.RepresentsDifferentValues = false;
                }
                return true;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Get the intersecting outer offset tolerance values
        /// </summary>
        /// <returns>
        /// null:    represent different values
        /// </returns>
        private double? GetOuterToleranceIntersect()
        {
            if (!AllCheckToysAreUnequallyDisposed(out var unequallyDisposedChecks))
                return null;
            var outerToleranceValues = unequallyDisposedChecks.Select(GetChecksOuterTolerance).ToList();
            var firstValue = outerToleranceValues.First();

            // Any value not within tolerance of the first marks the field as mixed; e.g. [0.1,
            // 0.1, 0.2] returns null with RepresentsDifferentValues set.
            if (outerToleranceValues.Any(v => v.IsEqualWithinTolerance(firstValue) is false))
            {
                if (_outerToleranceDisplay != null)
                {
                    _outerToleranceDisplay.RepresentsDifferentValues = true;
                }
                return null;
            }

            if (_outerToleranceDisplay != null)
            {
                _outerToleranceDisplay.RepresentsDifferentValues = false;
            }
            return outerToleranceValues.Define(v => v, avoidNull: true);
        }

        private IPropFieldEx GetUnequallyDisposedToleranceMember()
        {
            // Commands need a single member definition, taken from the first matching check; with
            // none there is nothing to edit, so this throws.
            if (!AllCheckToysAreUnequallyDisposed(out var unequallyDisposedChecks))
                throw new InvalidOperationException($"Assumes types are all of type {nameof(TUnequallyDisposed)}!");

            return GetMember(unequallyDisposedChecks.First());
        }

        [Refreshable]
        public BoolValue UsingOuterTolerance
        {
            get
            {
                if (_usingOuterTolerance is null)
                {
                    _usingOuterTolerance = new BoolValue(() => "Using Outer Tolerance",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = GetUsingOuterToleranceIntersect,
                        CommandWhenChanged = val => val ?
                            SetUnequallyDisposedToleranceCommand.TurningOnUnequallyDisposed(Facade, CheckToys.ToList(), GetUnequallyDisposedToleranceMember(), GetBaseTolerance) :
                            SetUnequallyDisposedToleranceCommand.TurningOffUnequallyDisposed(Facade, CheckToys.ToList(), GetUnequallyDisposedToleranceMember()),
                    };
                }

                return _usingOuterTolerance;
            }
        }

        [Refreshable]
        public LengthValue OuterToleranceDisplay
        {
            get
            {
                if (_outerToleranceDisplay is null)
                {
                    _outerToleranceDisplay = new LengthValue(() => this.Facade, () => Strings.Outer_Tolerance, DisplayPropertyTooltip.None, false)
                    {
                        DataSource = GetOuterToleranceIntersect,
                        CommandWhenChanged = (val) => new SetUnequallyDisposedToleranceCommand(Facade, CheckToys.Select(checkToy => (checkToy, (double?)val)).ToList()!, GetUnequallyDisposedToleranceMember()),
                        VisibilityCheck = () =>
                        {
                            var isUsingOuterTolerance = GetUsingOuterToleranceIntersect();
                            // Hidden only when no check has an outer tolerance; for a mix (null)
                            // the field stays visible.
                            return isUsingOuterTolerance is null or true;
                        },
                        EnabledCheck = () => AllCheckToysAreUnequallyDisposed(out var unequallyDisposedChecks) && unequallyDisposedChecks.All(check => GetChecksOuterTolerance(check) is not null)
                    };
                }
                return _outerToleranceDisplay;
            }
        }
    }

    public class UnequallyDisposedWrapper : UnequallyDisposedWrapper<IUnequallyDisposed>
    {
        public UnequallyDisposedWrapper(IFacade facade, Func<IList<GDTCheckToy>> checkToys) : base(facade, checkToys)
        {
        }

        /// <summary>
        /// Binds the plain variant to OuterTolerance and uses the check's main Tolerance as the
        /// base.
        /// </summary>
        protected override Func<IUnequallyDisposed, IPropFieldEx> GetMember => check => check.GetPropOrField(nameof(IUnequallyDisposed.OuterTolerance));
        protected override Func<GDTCheckBasicTolToy, ISetHighTolerance?> GetBaseTolerance => check => check.Tolerance;
    }

    public class UnequallyDisposedCompositeWrapper : UnequallyDisposedWrapper<IUnequallyDisposedComposite>
    {
        public UnequallyDisposedCompositeWrapper(IFacade facade, Func<IList<GDTCheckToy>> checkToys) : base(facade, checkToys)
        {
        }

        /// <summary>
        /// Composite checks keep the outer value on the lower tier.
        /// </summary>
        protected override Func<IUnequallyDisposedComposite, IPropFieldEx> GetMember => check => check.GetPropOrField(nameof(IUnequallyDisposedComposite.OuterToleranceLowerTier));
        /// <summary>
        /// The lower tier tolerance is read by name through GetPropOrField and cast to
        /// ISetHighTolerance.
        /// </summary>
        protected override Func<GDTCheckBasicTolToy, ISetHighTolerance?> GetBaseTolerance => check => (ISetHighTolerance?)check.GetPropOrField(nameof(GDTCheckCompositeToy.ToleranceLowerTier)).GetValue(check);
    }
}
