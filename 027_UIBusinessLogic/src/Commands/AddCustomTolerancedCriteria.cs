/*
 * Adds a new custom toleranced criterion to the custom criteria sets of one or more providers, as
 * an undoable command. The helper builds one CustomTolerancedCriteriaDouble per provider when it
 * is constructed and keeps each provider paired with its criterion. Do and Redo add those same
 * instances, and Undo removes them. Do throws CanExecuteException when AnyLocked, given the
 * providers that expose a toy, returns true. Do, Undo and Redo each pass the toy of every exposing
 * provider to the building's update.
 */
using System;
using GARSALIA.Core;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class AddCustomTolerancedCriteria
{
    /// <summary>
    /// Each tuple pairs a provider with the criterion built for it; keeping these instances lets
    /// Remove take out exactly what Add put in.
    /// </summary>
    private readonly List<(IHaveCustomTolerancedCriteriaSet, CustomTolerancedCriteriaDouble)> _setsToModify;

    public AddCustomTolerancedCriteria(List<IHaveCustomTolerancedCriteriaSet> criteriaSetProviders,
        ICriteriaDouble newCriteria, IDefaultTolerances defaultTolerances)
    {
        // ToList evaluates the query here, so CreateUniqueId and Create run once per provider at
        // construction: with two providers, two separate criteria are made rather than one shared
        // instance.
        _setsToModify = criteriaSetProviders.Select(
            c => (c, CustomTolerancedCriteriaDouble.Create(CreateUniqueId(newCriteria), defaultTolerances))).ToList();
    }

    /// <summary>
    /// For CriteriaLength and CriteriaAngle this returns the result of CreateCustom on the input;
    /// any other criterion type is returned unchanged.
    /// </summary>
    private static ICriteriaDouble CreateUniqueId(ICriteriaDouble criteria)
    {
        criteria = criteria switch
        {
            CriteriaLength length => CriteriaLength.CreateCustom(length),
            CriteriaAngle angle => CriteriaAngle.CreateCustom(angle),
            _ => criteria
        };

        return criteria;
    }

    /// <summary>
    /// Providers that do not implement IExposeToy are dropped, so they take no part in the lock
    /// check or the notifications; the list is rebuilt on each access.
    /// </summary>
    public List<IExposeToy> Toys => _setsToModify.Select(s => s.Item1).OfType<IExposeToy>().ToList();
    /// <summary>
    /// Adds each stored criterion to its own provider's set, in list order; RemoveCustomCriteria
    /// below takes the same instances out again.
    /// </summary>
    public static void AddCustomCriteria(AddCustomTolerancedCriteria a) =>
        a._setsToModify.ForEach(s => s.Item1.CustomTolerancedCriteriaSet.Add(s.Item2));
    public static void RemoveCustomCriteria(AddCustomTolerancedCriteria a) =>
        a._setsToModify.ForEach(s => s.Item1.CustomTolerancedCriteriaSet.Remove(s.Item2));
}

public class AddCustomTolerancedCriteriaCommand : CommandBase
{
    private readonly AddCustomTolerancedCriteria _helper;

    /// <summary>
    /// Both public constructors reach this one after the helper has been built.
    /// </summary>
    private AddCustomTolerancedCriteriaCommand(IFacade facade, AddCustomTolerancedCriteria helper) : base(facade)
    {
        _helper = helper;
    }

    public AddCustomTolerancedCriteriaCommand(IFacade facade, 
        List<IHaveCustomTolerancedCriteriaSet> criteriaSetProviders, ICriteriaDouble newCriteria, 
        IDefaultTolerances defaultTolerances) : this(facade, new AddCustomTolerancedCriteria(criteriaSetProviders, newCriteria, defaultTolerances))
    {
    }
    /// <summary>
    /// A single provider is wrapped in a one-element list and handled like the list form.
    /// </summary>
    public AddCustomTolerancedCriteriaCommand(IFacade facade, 
        IHaveCustomTolerancedCriteriaSet criteriaSetProviders, ICriteriaDouble newCriteria, 
        IDefaultTolerances defaultTolerances) : this(facade, [criteriaSetProviders], newCriteria, defaultTolerances)
    {
    }
    
    public override Exception? CanExecuteException =>
        AnyLocked(_helper.Toys) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public override void Do(CancellationToken cancelToken = new CancellationToken())
    {
        if (CanExecuteException != null)
            throw CanExecuteException;
             
        AddCustomTolerancedCriteria.AddCustomCriteria(_helper);
        NotifyOfChange();
    }

    public override void Undo()
    {
        AddCustomTolerancedCriteria.RemoveCustomCriteria(_helper);
        NotifyOfChange();
    }

    /// <summary>
    /// Unlike Do, Redo does not check CanExecuteException before adding again.
    /// </summary>
    public override void Redo()
    {
        AddCustomTolerancedCriteria.AddCustomCriteria(_helper);
        NotifyOfChange();
    }

    private void NotifyOfChange()
    {
        foreach (IExposeToy toy in _helper.Toys)
            Building.OnToyUpdate(toy.GetToy());
    }

    /// <summary>
    /// The setter discards its value, so the description is always the localized add-criteria
    /// string.
    /// </summary>
    public override string Description
    {
        get => CommandStrings.Add_Custom_Criteria;
        set { }
    }
}
