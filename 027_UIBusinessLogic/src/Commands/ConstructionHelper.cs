/*
 * Re-resolves a plane toy through the Construction that computes it, so code that holds onto a toy
 * gets whichever output of that construction now fills the same role. The constructor records once
 * whether the toy was the actual, nominal or computed nominal output. Current then asks the
 * construction again for that role. Both the construction and the original toy are held weakly, so
 * this helper does not keep either one alive.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class ConstructionHelper<TToy> where TToy : PhysicalToy
{
    private readonly WeakReference<Construction> _construction;
    private readonly bool _isActual;
    private readonly bool _isNominal;
    private readonly bool _isComputedNominal;
    private readonly WeakReference<TToy> _originalPlane;

    public ConstructionHelper(TToy plane)
    {
        _originalPlane = new WeakReference<TToy>(plane);
        var construction = plane?.MyComputable as Construction;
        _construction = new WeakReference<Construction>(construction);
        // With a null plane the construction is null, every right side is null and all three flags
        // come out true. With a non-null toy whose MyComputable is not a Construction, all three
        // flags are false.
        _isActual = plane == construction?.GetActual();
        _isNominal = plane == construction?.GetNominal();
        _isComputedNominal = plane == construction?.GetComputedNominal();
    }

    public TToy Current
    {
        get
        {
            if (_construction.TryGetTarget(out var foundConstruction))
            {
                // Actual is tested first, so a toy that matched several roles resolves as the
                // actual output.
                if (_isActual)
                    return foundConstruction.GetActual() as TToy;
                if (_isNominal)
                    return foundConstruction.GetNominal() as TToy;
                // This is also the result when the toy matched none of the three roles.
                return foundConstruction.GetComputedNominal() as TToy;
            }
            // This path runs when the construction was collected or was never set. If the toy was
            // also collected, TryGetTarget leaves the out value null and null is returned.
            _originalPlane.TryGetTarget(out var constructionPlane);
            return constructionPlane;
        }
    }
}
