/*
 * Keeps one drag helper per dimension index for a toy, in a thread-safe dictionary, creating each
 * on first use through the factory. Drag events go to that helper and then queue a graphics update
 * for the toy. Saved helpers lack facade and toy, so OnFacadeAssigned must pass them on after
 * loading; ProcessorRefresh cascades to every helper.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers;

[Blur("LabelManager", 2)]
public class LabelManager : RefreshableVmBase, IBlurSerializable
{
    private IFacade _facade;
    private Toy _toy;
    private readonly GarsaliaThreadSafeDictionary<int, LabelDragHelper> _labels = new ();

    public LabelManager(IFacade facade, Toy toy)
    {
        _facade = facade;
        _toy = toy;
    }

    public void OnFacadeAssigned(IFacade facade, Toy parentToy)
    {
        _facade = facade;
        _toy = parentToy;
        foreach (var item in _labels.Values)
        {
            item.OnFacadeAssigned(facade, parentToy);
        }
    }

    public void Serialize(BlurSerializer s)
    {
        s.WriteDictionaryValueOb(_labels);
    }

    protected LabelManager(BlurSerializer s)
    {
        // Schema 0 helpers are read but dropped, leaving the empty dictionary; schema 0 or 1 data
        // ends with an object that is read and discarded.
        var curSchema = s.GetSavedSchema<LabelManager>(this);
        if (curSchema < 1)
            _ = s.ReadDictionaryValueOb<GarsaliaThreadSafeDictionary<int, LabelDragHelper>, int, LabelDragHelper>();
        else
            _labels = s.ReadDictionaryValueOb<GarsaliaThreadSafeDictionary<int, LabelDragHelper>, int, LabelDragHelper>();
        if (curSchema < 2)
            s.ReadObject();
    }

    private LabelDragHelper GetDragHelperOrAdd(int obIdx)
    {
        // A null from the factory is not cached, so the lookup is retried on the next call and
        // null is returned to the caller.
        if (!_labels.TryGetValue(obIdx, out var labelDragHelper))
        {
            labelDragHelper = LabelDragHelper.LabelDragHelperFactory(_facade, _toy, obIdx);
            if (labelDragHelper != null)
            {
                var kvp = new KeyValuePair<int, LabelDragHelper>(obIdx, labelDragHelper);
                _labels.Add(kvp);
            }
        }
        return labelDragHelper;
    }

    public LabelDragHelper GetDragHelper(int obIdx) => GetDragHelperOrAdd(obIdx);

    public void DragEvent(int obIdx, NVector3 startPosWorld, NVector3 endPosWorld, Ray selectionRay)
    {
        // The helper updates its own offset first, so the queued graphics update draws the label
        // at its new place.
        GetDragHelperOrAdd(obIdx).UpdateOffset(endPosWorld, selectionRay);
        _facade.Building.AddNotificationToQueue(new GraphicsUpdate(_toy, false));
    }

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        foreach (var kvp in _labels)
        {
            kvp.Value.ProcessorRefresh();
        }
    }
}
