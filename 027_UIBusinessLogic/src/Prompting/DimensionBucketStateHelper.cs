/*
 * Tells which kinds of feature an input bucket holds by splitting its child toys and drill
 * containers into constructions and independent physical toys.
 */
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public static class DimensionBucketStateHelper
    {
        public static (bool hasValidConstructions, bool hasValidRealThings) WhatFeaturesAreValid(InputBucket input)
        {
            // Item1 holds the constructions and Item2 the independent physical toys. Only presence
            // is checked, and when both lists are empty the method still reports both kinds as
            // valid.
            var extractedToys = input.GetChildToysAndDrillContainers().GetConstructionsAndIndependentPhysicalToys();

            bool hasValidConstructions = extractedToys.Item1.Any();
            bool hasValidRealThings = extractedToys.Item2.Any();
            if (hasValidRealThings && !hasValidConstructions)
            {
                return (false, true);
            }

            if (hasValidConstructions && !hasValidRealThings)
            {
                return (true, false);
            }

            return (true, true);
        }
    }
}
