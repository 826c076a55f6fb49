/*
 * Class marker: when present, only properties carrying custom attributes trigger automatic saves.
 */
using System;

namespace UI.Settings.Base
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class FilteredSaveAttribute : Attribute
    {
    }
}
