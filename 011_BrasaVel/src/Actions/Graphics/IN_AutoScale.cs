using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core.Annotations;
using UI.Interfaces.Data;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions.Graphics
{
    /// <summary>
    ///     Autoscales the graphics zoom to fit everything, or selected objects.
    /// </summary>
    [Category("Graphics")]
    [ExposeToScripting(Description = "Auto Scale Graphics.")]
    public class IN_AutoScale : ScriptingCommandWithFacade<GraphicsFitCommand>
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="IN_AutoScale" /> class.
        /// </summary>
        public IN_AutoScale()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="IN_AutoScale" /> class.
        /// </summary>
        /// <param name="itemsToFit">The items to fit.</param>
        public IN_AutoScale(List<string> itemsToFit = null)
        {
            // A null list is kept as given; the meaning of fitting with no items depends on how
            // InputValidator and GraphicsFitCommand treat it.
            ItemsToFit = itemsToFit;
        }

        #endregion Constructors

        #region Properties 

        #region Input

        /// <summary>
        ///     Gets or sets the items to fit.
        /// </summary>
        /// <value>The items to fit.</value>
        [CanBeNull]
        [ListInput("Objects for Auto Scaling.", typeof(string), typeof(IToyViewModel), null, 0, false,
            MappedArgument = nameof(GraphicsFitCommand.ToyVmsToFit))]
        public List<string> ItemsToFit { get; set; }

        #endregion Input

        #endregion Properties

        #region OverRides

        /// <summary>
        ///     Called when [get command from this].
        /// </summary>
        /// <returns>GraphicsFitCommand.</returns>
        protected override GraphicsFitCommand OnGetCommandFromThis()
        {
            // Names are resolved to view models here; ToHashSet drops duplicates so each object is
            // fitted once.
            InputValidator.Parse(() => ItemsToFit, out List<IToyViewModel> toyVms);

            return new GraphicsFitCommand(CurrentFacade)
            {
                ToyVmsToFit = toyVms.ToHashSet()
            };
        }

        #endregion OverRides
    }
}
