/*
 * Reduces either kind of nominally-defined factory to a list of its tolerance adapters: a new
 * one-element list for a single factory, the multi factory's own ToysWithTolerance list (not a
 * copy), and an InvalidOperationException for any other implementation.
 */
using System;
using System.Collections.Generic;
using UI.Interfaces;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public static class NominallyDefinedToleranceDisplayPropsFactoryExtensions
    {
        public static List<IToyWithToleranceSettingsAdapter> GetToleranceSettings(
            this INominallyDefinedToleranceDisplayPropsFactory factory) => factory switch
        {
            INominallyDefinedToleranceDisplayPropsSingleFactory single => 
                new List<IToyWithToleranceSettingsAdapter> { single.ToyWithTolerance },
            INominallyDefinedToleranceDisplayPropsMultiFactory multiFactory => multiFactory.ToysWithTolerance,
            _ => throw new InvalidOperationException()
        };
    }
}
