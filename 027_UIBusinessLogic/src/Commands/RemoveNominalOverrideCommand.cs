/*
 * Removes nominal overrides from toleranced-criteria providers and remembers each removed value so
 * that Undo can put it back. Qualifying providers, those that currently have an override, are
 * chosen in Do, and Undo and Redo reuse that list. Providers without an override are skipped, so
 * Undo never creates an override that was not there before. Commands can be merged through the
 * coalescing constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class RemoveNominalOverrideCommand : SetCriteriaNominalCommandBase
{
    /// <summary>
    /// Null until Do fills it; Undo and Redo dereference it with !, so they depend on Do having
    /// run.
    /// </summary>
    private List<RemoveOverrideHelper>? _providersWithOverridesToRemove;

    public RemoveNominalOverrideCommand(IFacade facade, List<ITolerancedCriteriaProvider> providers) : base(facade, providers) {}

    [CoalescingCostructor]
    public RemoveNominalOverrideCommand(List<RemoveNominalOverrideCommand> cmds) : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd._providers).ToList()) { }
    
    private void RemoveOverrides()
    {
        _providersWithOverridesToRemove!.ForEach(RemoveOverrideHelper.RemoveOverride);
    }

    private void RestoreOverrides()
    {
        _providersWithOverridesToRemove!.ForEach(RemoveOverrideHelper.RestoreOverride);
    }
    
    public override void Do(CancellationToken cancelToken = new())
    {
        if (CanExecuteException != null)
            throw CanExecuteException;
       
        // Override values are captured here, at Do time, rather than at construction.
        _providersWithOverridesToRemove = RemoveOverrideHelper.GetProvidersThatCanRemoveOverride(_providers);
        
        RemoveOverrides();
        // Only Do requests a sweep; Undo and Redo restore or remove overrides without one.
        Facade.RequestSweep();
    }

    public override void Undo()
    {
        RestoreOverrides();
    }

    public override void Redo()
    {
        RemoveOverrides();
    }
}

public class RemoveOverrideHelper
{
    private readonly ITolerancedCriteriaProvider _provider;
    private readonly double _originalNominalOverride;

    private RemoveOverrideHelper(ITolerancedCriteriaProvider provider, double originalNominalOverride)
    {
        _provider = provider;
        _originalNominalOverride = originalNominalOverride;
    }
    
    public static void RemoveOverride(RemoveOverrideHelper p) => p._provider.RemoveNominalOverride();
    /// <summary>
    /// Example: an override of 4.2 recorded in Do is removed by RemoveOverride, and RestoreOverride
    /// sets 4.2 again.
    /// </summary>
    public static void RestoreOverride(RemoveOverrideHelper p) => p._provider.SetNominalOverride(p._originalNominalOverride);
    public static List<RemoveOverrideHelper> GetProvidersThatCanRemoveOverride(List<ITolerancedCriteriaProvider> providers)
    {
        var p = new List<RemoveOverrideHelper>();
        foreach (var provider in providers)
        {
            if (CanRemove(provider, out RemoveOverrideHelper? removeOverrideHelper))
                p.Add(removeOverrideHelper!);
        }

        return p;
    }

    private static bool CanRemove(ITolerancedCriteriaProvider provider, out RemoveOverrideHelper? removeOverrideHelper)
    {
        removeOverrideHelper = null;
        if (!provider.HasNominalOverride(out double originalNominalOverride))
            return false;
            
        removeOverrideHelper = new RemoveOverrideHelper(provider, originalNominalOverride);
        return true;
    }
}
