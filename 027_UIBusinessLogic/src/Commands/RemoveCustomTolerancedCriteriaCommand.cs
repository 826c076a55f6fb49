/*
 * Removes the given custom criteria from the custom criteria sets of providers, as an undoable
 * command. Do works out which of the criteria each provider's set actually contains, and records
 * that per provider. Do and Redo remove only those recorded criteria, and Undo adds them back.
 * After each step, every provider that exposes a toy is notified, whether or not anything was
 * removed from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class RemoveCustomTolerancedCriteriaCommand : CommandBase
{
    private readonly List<IHaveCustomTolerancedCriteriaSet> _criteriaSetProviders;
    private readonly List<CustomTolerancedCriteriaDouble> _customCriteria;
    /// <summary>
    /// Built by Do; AddCriteria and RemoveCriteria use it with !, so Undo and Redo require Do to
    /// have run.
    /// </summary>
    private Dictionary<IHaveCustomTolerancedCriteriaSet, List<CustomTolerancedCriteriaDouble>>? _customCriteriaBeingRemoved;

    public RemoveCustomTolerancedCriteriaCommand(IFacade facade, List<IHaveCustomTolerancedCriteriaSet> criteriaSetProviders,
        List<CustomTolerancedCriteriaDouble> customCriteria) : base(facade)
    {
        _criteriaSetProviders = criteriaSetProviders;
        _customCriteria = customCriteria;
    }
    public RemoveCustomTolerancedCriteriaCommand(IFacade facade, List<IHaveCustomTolerancedCriteriaSet> criteriaSetProviders,
        CustomTolerancedCriteriaDouble customCriteria) : this(facade, criteriaSetProviders, [customCriteria])
    {
    }
    
    /// <summary>
    /// A get-only property that neither constructor sets, so it stays null and Do runs without a
    /// lock check.
    /// </summary>
    public override Exception? CanExecuteException { get; }

    public override void Do(CancellationToken cancelToken = new CancellationToken())
    {
        _customCriteriaBeingRemoved = new Dictionary<IHaveCustomTolerancedCriteriaSet, List<CustomTolerancedCriteriaDouble>>();
        foreach (var provider in _criteriaSetProviders)
        {
            foreach (var customCriteria in _customCriteria)
            {
                // Example: with providers A and B and criterion X, where only A contains X, the
                // map ends up as {A: [X]} and B is never touched.
                if (!provider.CustomTolerancedCriteriaSet.Contains(customCriteria))
                    continue;
                
                // Keys are added only on the first match, so providers containing none of the
                // criteria are absent from the map.
                if (!_customCriteriaBeingRemoved.ContainsKey(provider))
                    _customCriteriaBeingRemoved.Add(provider, []);
                
                _customCriteriaBeingRemoved[provider].Add(customCriteria);
            }
        }
        
        RemoveCriteria();
        
        NotifyOfChange();
    }

    public override void Undo()
    {
        AddCriteria();
        NotifyOfChange();
    }


    public override void Redo()
    {
        RemoveCriteria();
        NotifyOfChange();
    }

    /// <summary>
    /// Puts each recorded criterion back into the same provider it was taken from.
    /// </summary>
    private void AddCriteria()
    {
        foreach (var kvp in _customCriteriaBeingRemoved!)
        {
            var provider = kvp.Key;
            List<CustomTolerancedCriteriaDouble> criteria = kvp.Value;
            foreach (var crit in criteria)
                provider.CustomTolerancedCriteriaSet.Add(crit);
        }
    }

    private void RemoveCriteria()
    {
        foreach (KeyValuePair<IHaveCustomTolerancedCriteriaSet, List<CustomTolerancedCriteriaDouble>> kvp1 in _customCriteriaBeingRemoved!)
        {
            IHaveCustomTolerancedCriteriaSet provider = kvp1.Key;
            List<CustomTolerancedCriteriaDouble> criteria = kvp1.Value;
            foreach (CustomTolerancedCriteriaDouble crit in criteria)
                provider.CustomTolerancedCriteriaSet.Remove(crit);
        }
    }
    
    /// <summary>
    /// Uses every given provider, not just those in the removal map.
    /// </summary>
    private void NotifyOfChange()
    {
        List<IExposeToy> toys = _criteriaSetProviders.OfType<IExposeToy>().ToList();
        foreach (var toy in toys)
            Building.OnToyUpdate(toy.GetToy());
    }

    public override string Description
    {
        get => CommandStrings.Remove_Custom_Criteria;
        set { }
    }
}
