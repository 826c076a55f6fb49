/*
 * Builds a refreshable wrapper for one property across a thread-safe list of objects, given the
 * facade and a panel factory.
 */
namespace UI.Interfaces.Data;

using System;
using System.Reflection;
using GARSALIA.Core;

public interface IMultiWrapper
{
    IRefreshable Factory(IFacade facade, PropertyInfo prop, GarsaliaThreadSafeList<object> data, Func<IMultiPanel> panel);
}
