/*
 * A GD&T label factory that reports whether there is a bonus tolerance, with a tooltip, and whose
 * amount-out label may be null.
 */
using GARSALIA.Core.Annotations;

namespace UI.Interfaces.Tolerance.Label;

public interface INonDimensionGdtLabelFactory : IToleranceLabelFactory, IGdtLabelFactory
{
    bool HasBonusTolerance(out string bonusToleranceTooltip);

    [CanBeNull]
    string CreateAmountOutLabel();
}
