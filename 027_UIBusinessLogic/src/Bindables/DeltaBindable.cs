/*
 * Presents a delta vector, supplied by a callback, as four bindable entries: X, Y, Z and
 * magnitude. Each DeltaWrapper receives a nullable display number, its formatted string, the raw
 * delta component, a tolerance test and the used-in-fit flag. Subclasses do the display
 * conversion, turning the raw delta into either a length vector or a free vector through the
 * building's converter. The converted vector is cached in _deltaDisplay until ProcessorRefresh
 * clears it. A delta is flagged outside tolerance only while it is used in a fit.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Components;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Bindables
{
    public abstract class DeltaBindable : RefreshableVmBase
    {
        /// <summary>
        /// Converted vector shared by all four display getters; subclasses fill it lazily and
        /// ProcessorRefresh resets it to null.
        /// </summary>
        protected DisplayVectorBase? _deltaDisplay;

        protected readonly IFacade _facade;
        protected readonly Func<NVector3> _getDelta;
        private readonly Func<double, bool> _isOutsideTolerance;
        private readonly Func<bool?>? _usedInFit;

        public abstract DisplayVectorBase DeltaDisplay { get; }

        /// <summary>
        /// With no callback, or a callback that returns null, the delta counts as used in the fit.
        /// </summary>
        public bool UsedInFit => _usedInFit?.Invoke() ?? true;

        public DeltaBindable(IFacade facade, Func<NVector3> getDelta, Func<double, bool> isOutsideTolerance, Func<bool?>? usedInFit = null)
        {
            _facade = facade;
            _getDelta = getDelta;
            _isOutsideTolerance = isOutsideTolerance;
            _usedInFit = usedInFit;
        }

        /// <summary>
        /// NaN components become null, so the wrapper gets no value instead of NaN.
        /// </summary>
        private double? GetDisplayX => double.IsNaN(DeltaDisplay.Value.x) ? null : DeltaDisplay.Value.x;
        private double? GetDisplayY => double.IsNaN(DeltaDisplay.Value.y) ? null : DeltaDisplay.Value.y;
        private double? GetDisplayZ => double.IsNaN(DeltaDisplay.Value.z) ? null : DeltaDisplay.Value.z;
        /// <summary>
        /// Magnitude is the vector length, so (3, 4, 0) gives 5; it is null whenever IsValid fails
        /// for the display vector.
        /// </summary>
        private double? GetDisplayMag => !DeltaDisplay.Value.IsValid() ? null : DeltaDisplay.Value.Length();

        private string? GetDisplayXString => DeltaDisplay.DisplayValueX;
        private string? GetDisplayYString => DeltaDisplay.DisplayValueY;
        private string? GetDisplayZString => DeltaDisplay.DisplayValueZ;
        private string? GetDisplayMagString => DeltaDisplay.DisplayValueMag;

        private bool OutsideTolerance(double displayComponentValue)
        {
            // An unused delta is never reported outside tolerance, whatever the supplied test
            // would return.
            if (!UsedInFit) return false;

            return _isOutsideTolerance(displayComponentValue);
        }

        private DeltaWrapper? _deltaX;
        [Refreshable]
        public DeltaWrapper DeltaX => _deltaX ??= new DeltaWrapper(() => GetDisplayX, () => GetDisplayXString,
            () => _getDelta().x, OutsideTolerance, () => UsedInFit);
        
        private DeltaWrapper? _deltaY;
        [Refreshable]
        public DeltaWrapper DeltaY => _deltaY ??= new DeltaWrapper(() => GetDisplayY, () => GetDisplayYString,
            () => _getDelta().y, OutsideTolerance, () => UsedInFit);

        private DeltaWrapper? _deltaZ;
        [Refreshable]
        public DeltaWrapper DeltaZ => _deltaZ ??= new DeltaWrapper(() => GetDisplayZ, () => GetDisplayZString,
            () => _getDelta().z, OutsideTolerance, () => UsedInFit);

        private DeltaWrapper? _deltaMag;
        [Refreshable]
        public DeltaWrapper DeltaMag => _deltaMag ??= new DeltaWrapper(() => GetDisplayMag, () => GetDisplayMagString,
            () => _getDelta().Length(), OutsideTolerance, () => UsedInFit);

        public override void ProcessorRefresh()
        {
            // Dropping the cache makes the next DeltaDisplay read convert the current delta
            // instead of returning the old conversion.
            _deltaDisplay = null;
            base.ProcessorRefresh();
        }
    }

    public class DeltaLengthVectorBindable : DeltaBindable
    {
        public DeltaLengthVectorBindable(IFacade facade, Func<NVector3> getDelta, Func<double, bool> isOutsideTolerance, Func<bool?>? usedInFit = null) : base(facade, getDelta, isOutsideTolerance, usedInFit) { }
        /// <summary>
        /// Converts with the converter's length-vector conversion and keeps the result until the
        /// next refresh.
        /// </summary>
        public override DisplayVectorBase DeltaDisplay => _deltaDisplay ??=
            _facade.Building.Converter.ToDisplayLengthVector(_getDelta());
    }

    public class DeltaFreeVectorBindable : DeltaBindable
    {
        public DeltaFreeVectorBindable(IFacade facade, Func<NVector3> getDelta, Func<double, bool> isOutsideTolerance, Func<bool?>? usedInFit = null) : base(facade, getDelta, isOutsideTolerance, usedInFit) { }

        /// <summary>
        /// Same caching as the length variant, but uses the free-vector conversion.
        /// </summary>
        public override DisplayVectorBase DeltaDisplay => _deltaDisplay ??=
            _facade.Building.Converter.ToDisplayFreeVector(_getDelta());
    }
}
