/*
 * Base for label drag helpers: holds the facade, the toy and the index of the dimension
 * characteristic a label belongs to. Only the index is saved, so after loading OnFacadeAssigned
 * must supply the facade and toy again. The static factory picks the subclass from the
 * characteristic's type, and subclasses override UpdateOffset to react to drags.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers;

[Blur("LabelDragHelper", 2)]
public class LabelDragHelper : RefreshableVmBase, IBlurSerializable
{
    protected IFacade _facade;
    protected Toy _toy;
    protected int _obIdx;

    public LabelDragHelper(IFacade facade, Toy toy, int obIdx)
    {
        _facade = facade;
        _toy = toy;
        _obIdx = obIdx;
    }

    public virtual void Serialize(BlurSerializer s)
    {
        s.Write(_obIdx);
    }

    protected LabelDragHelper(BlurSerializer s)
    {
        // Schema 0 data starts with a double and schema 0 or 1 data ends with an object; both are
        // read and discarded so the stream stays aligned.
        var curSchema = s.GetSavedSchema<LabelDragHelper>(this);
        if (curSchema < 1)
            s.ReadDouble();
        _obIdx = s.ReadInt();
        if (curSchema < 2)
            s.ReadObject();
    }

    public void OnFacadeAssigned(IFacade facade, Toy parentToy)
    {
        _toy = parentToy;
        _facade = facade;
    }

    /// <summary>
    /// No-op here; only the angle and length subclasses move their label.
    /// </summary>
    public virtual void UpdateOffset(NVector3 newEndPos, Ray selRay)
    {
    }

    public static LabelDragHelper LabelDragHelperFactory(IFacade facade, Toy toy, int obIdx)
    {
        var dimChar = GetDimensionableCharacteristic(facade, toy, obIdx);
        // Returns null when no characteristic matches obIdx, so callers must handle null; any
        // characteristic other than angle or length throws.
        return dimChar switch
        {
            null => null,
            DimensionableCharacteristicAngle => new AngleLabelDragHelper(facade, toy, obIdx),
            DimensionableCharacteristicLength dimensionableCharacteristicLength => new LengthLabelDragHelper(facade, toy, obIdx, dimensionableCharacteristicLength),
            _ => throw new InvalidOperationException("Label Drag Helper only supports length and angle dimensions"),
        };
    }

    protected static DimensionableCharacteristic GetDimensionableCharacteristic(IFacade facade, Toy toy, int obIdx)
    {
        if (toy.GetViewModel(facade) is not IDimensionableToyViewModel dimensionable)
            return null;
        var dimChars = dimensionable.GetDimensions();
        // Matches the characteristic whose ID, cast to int, equals obIdx; null if the view model
        // is not dimensionable or has no dimension list.
        var dimChar = dimChars?.FirstOrDefault(d => (int)d.ID == obIdx);
        return dimChar ?? null;
    }
}
