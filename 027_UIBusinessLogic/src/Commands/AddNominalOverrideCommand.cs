/*
 * Gives toleranced-criteria providers a nominal override of 0, but only providers whose parent has
 * nominal overrides and which have no override yet. The qualifying providers are picked in Do, not
 * at construction, and Undo and Redo reuse that same list. As a result, Undo removes only
 * overrides that this command added and leaves existing ones alone. Commands can be merged through
 * the coalescing constructor, which concatenates their providers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class AddNominalOverrideCommand : SetCriteriaNominalCommandBase
{
    /// <summary>
    /// Null until Do runs; Undo and Redo dereference it with !, so Do must come first.
    /// </summary>
    private List<AddOverrideHelper>? _providersToAddOverride;

    public AddNominalOverrideCommand(IFacade facade, List<ITolerancedCriteriaProvider> providers) : base(facade, providers)
    {
    }

    [CoalescingCostructor]
    public AddNominalOverrideCommand(List<AddNominalOverrideCommand> cmds) : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd._providers).ToList()) { }

    private void AddOverrides()
    {
        _providersToAddOverride!.ForEach(AddOverrideHelper.AddOverride);
    }

    private void RemoveOverrides()
    {
        _providersToAddOverride!.ForEach(AddOverrideHelper.RemoveOverride);
    }
    
    public override void Do(CancellationToken cancelToken = new())
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        // Filtering happens at Do time, so providers that gained an override after construction
        // are skipped.
        _providersToAddOverride = AddOverrideHelper.GetProvidersThatCanAddOverride(_providers);
        
        AddOverrides();
        // Only Do requests a sweep; Undo and Redo change the overrides without one.
        Facade.RequestSweep();
    }

    public override void Undo()
    {
        RemoveOverrides();
    }

    public override void Redo()
    {
        AddOverrides();
    }
}

public class AddOverrideHelper
{
    private readonly ITolerancedCriteriaProvider _provider;

    private AddOverrideHelper(ITolerancedCriteriaProvider provider)
    {
        _provider = provider;
    }
    
    public static void RemoveOverride(AddOverrideHelper p) => p._provider.RemoveNominalOverride();
    /// <summary>
    /// A newly added override always starts at the value 0.
    /// </summary>
    public static void AddOverride(AddOverrideHelper p) => p._provider.SetNominalOverride(0);
    
    public static List<AddOverrideHelper> GetProvidersThatCanAddOverride(List<ITolerancedCriteriaProvider> providers)
    {
        var p = new List<AddOverrideHelper>();
        foreach (var provider in providers)
        {
            if (CanAdd(provider, out AddOverrideHelper? addOverrideHelper))
                p.Add(addOverrideHelper!);
        }

        return p;
    }

    /// <summary>
    /// Example: if the parent has overrides and the provider has none, a helper is returned; if the
    /// provider already has one, it returns false, so Undo can never remove an override this
    /// command did not create.
    /// </summary>
    private static bool CanAdd(ITolerancedCriteriaProvider provider, out AddOverrideHelper? addOverrideHelper)
    {
        addOverrideHelper = null;
        if (!provider.ParentHasNominalOverrides())
            return false;
            
        if (provider.HasNominalOverride(out var _))
            return false;
            
        addOverrideHelper = new AddOverrideHelper(provider);
        return true;
    }
}
