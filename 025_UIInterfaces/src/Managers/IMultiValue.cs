/*
 * Hands out a function that returns the IMultiPanel, rather than the panel itself.
 */
using System;

namespace UI.Interfaces.Managers;

public interface IMultiValue
{
    Func<IMultiPanel> Panel { get; }
}
