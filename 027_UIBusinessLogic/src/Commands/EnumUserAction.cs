/*
 * Builds a submenu with one checkable item per value of the enum T. Each item's checked state and
 * command are computed at call time. The current context toy view models are filtered by
 * IsToyVmSelectable and passed with the value to the derived IsEnumSelected and OnSelected
 * delegates.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public abstract class EnumUserAction<T> : UserAction, IUserActionWithSubMenuItems where T : Enum
{
    public List<IUserAction> SubMenuItems { get; } = [];

    protected abstract Func<T, List<IToyViewModel>, bool> IsEnumSelected { get; }

    protected abstract Func<T, List<IToyViewModel>, ICommandBase?> OnSelected { get; }

    protected abstract Func<T, string> GetLocalizedName { get; }

    protected abstract Func<IToyViewModel, bool> IsToyVmSelectable { get; }

    protected EnumUserAction(IFacade facade) : base(facade)
    {
        // GetLocalizedName is read here, during base construction. The other delegates are read
        // only when an item is queried or run, so they always see the current selection.
        Enum.GetValues(typeof(T)).Cast<T>().ToList().ForEach(o =>
        {
            SubMenuItems.Add(new EnumUserActionItemWrapper<T>(Facade,
                o,
                enumType =>
                {
                    var toys = ContextToyViewModels.Where(IsToyVmSelectable).ToList();
                    return IsEnumSelected.Invoke(enumType, toys);
                },
                enumType =>
                {
                    var toys = ContextToyViewModels.Where(IsToyVmSelectable).ToList();
                    return OnSelected.Invoke(enumType, toys);
                },
                GetLocalizedName
            ));
        });
    }
}
