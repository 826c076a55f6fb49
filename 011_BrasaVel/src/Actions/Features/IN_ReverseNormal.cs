using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using GARSALIA.Geometry;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Reverse Normal.")]
    public class IN_ReverseNormal : ScriptingCommandWithFacade<ReverseNormalCommand>
    {
        [ListInput("The object(s) whose normal is to be reversed.", typeof(string), typeof(PhysicalToy), null, 0, true, MappedArgument = "Toys")]
        public List<string> DataItems { get; set; }

        public IN_ReverseNormal()
        {
        }

        public IN_ReverseNormal(List<string> objectsToReverse)
        {
            this.DataItems = objectsToReverse;
        }

        protected override ReverseNormalCommand OnGetCommandFromThis()
        {
            InputValidator.Parse<PhysicalToy>(() => DataItems, out var items);
            // An empty selection produces no command.
            if (!items.Any())
            {
                return null;
            }

            // We support reversing the normal on convert planes and point toys as we can
            // compute the forward direction for those types manually.  It will also throw off
            // results if we attempt to add those toys to the result if there is not also a primary plane in context
            var normalToys = items.Where(t => t is IPlanar || t is PointToy).ToList();

            // Objects that have a valid direction but are neither planar nor points get a warning
            // instead of being reversed.
            var unsupportedToys = items.Where(t => t is IDirection d && d.GetDirection().IsValid() && !normalToys.Contains(t)).ToList();

            if (unsupportedToys.Any())
            {
                List<string> toyPaths = new List<string>();
                unsupportedToys.ForEach(t => toyPaths.Add(t.GetPath()));

                string unsupportedToysString = string.Join(",", toyPaths);
                AddWarning("Objects that do not have a normal will not be reversed: " + unsupportedToysString);
            }

            // There still might be some Toys, but only those that arent supported, so be sure to grab the normal toys.
            if (normalToys.Any())
            {
                // The command receives only planar and point objects. Objects with no valid
                // direction at all are dropped without a warning.
                return new ReverseNormalCommand(CurrentFacade, normalToys);
            }

            // Returns null when nothing in the selection is supported.
            return null;
        }
    }
}
