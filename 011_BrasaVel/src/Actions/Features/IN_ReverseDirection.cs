/*
 * Turns a list of toy names into a ReverseDirectionCommand. Parsed toys are split so that planar
 * toys and points are reported in a warning. Toys that implement IDirection with a valid direction
 * are reversed. Empty input, or no reversible toys, yields no command.
 */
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
    [ExposeToScripting(Description = "Reverse Direction.")]
    public class IN_ReverseDirection : ScriptingCommandWithFacade<ReverseDirectionCommand>
    {
        public IN_ReverseDirection()
        {
        }

        public IN_ReverseDirection(List<string> objectsToReverse)
        {
            this.DataItems = objectsToReverse;
        }

        [ListInput("The object(s) whose direction is to be reversed.", typeof(string), typeof(PhysicalToy), null, 0, true, MappedArgument = "Toys")]
        public List<string> DataItems { get; set; }

        protected override ReverseDirectionCommand OnGetCommandFromThis()
        {
            InputValidator.Parse<PhysicalToy>(() => DataItems, out var items);
            // An empty parsed list produces no command, and no warning is added.
            if (!items.Any())
            {
                return null;
            }

            var normalToys = items.Where(t => t is IPlanar || t is PointToy).ToList();

            // A toy is selected only if it implements IDirection, its direction is valid, and it
            // is neither IPlanar nor a PointToy. For example, a planar toy with a valid direction
            // is still excluded here.
            var unsupportedToys = items.Where(t => t is IDirection d && d.GetDirection().IsValid() && !normalToys.Contains(t)).ToList();

            if (normalToys.Any())
            {
                // create a string of all remaining toys
                List<string> toyPaths = new List<string>();
                normalToys.ForEach(t => toyPaths.Add(t.GetPath()));

                string unsupportedToysString = string.Join(",", toyPaths);
                // The joined paths are comma-separated with no spaces.
                AddWarning("Objects that do not have a direction will not be reversed: " + unsupportedToysString);
            }

            if (unsupportedToys.Any())
            {
                return new ReverseDirectionCommand(CurrentFacade, unsupportedToys);
            }

            // Reached when every toy is planar, a point, or lacks a valid direction.
            return null;
        }
    }
}
