/*
 * Lists the ways a file save can be carried out; no member has an explicit value, so each takes
 * its position number.
 */
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    /// <summary>
    /// Options that indicate how to save a file
    /// </summary>
    public enum SaveBehaviorOption
    {
        /// <summary>
        /// As the first member this is 0, so an unset SaveBehaviorOption field or
        /// default(SaveBehaviorOption) means this option.
        /// </summary>
        Overwrite,
        DateAndTimePrefix,
        IncrementFilename,
    }
}
