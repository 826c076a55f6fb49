/*
 * Holds the K-field values of one logical grouping and flattens them in a fixed order: group
 * descriptions, characteristic node values per thing, group elements, node mapping, and then for
 * each characteristics group its node value followed by its assignments. Every list is init-only
 * and starts as null!, so it must be set in the object initializer before KValues is read.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Models.QDAS.ThingToQDAS;
using UI.BusinessLogic.Models.QDAS.Nodes;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Models.QDAS.LogicalGrouping;

public class LogicalGroup
{
        public List<ThingToGroupDescription> ThingToGroupDescriptions { get; init; } = null!;
        public List<(Thing thing, List<CharacteristicsAsNodes> characteristicsAsNodes)> ThingToNodes { get; init; } = null!;
        public List<ThingToGroupElement> ThingToGroups { get; init; } = null!;
        public List<NodeContainsNodeKFieldValue> NodeMapping { get; init; } = null!;
        public List<List<CharacteristicsUnderThingGroups>> CharacteristicsUnderThingGroups { get; init; } = null!;

        /// <summary>
        /// Rebuilt on every read; each call returns a new list, so a caller can change that list
        /// without affecting the group.
        /// </summary>
        public List<IKFieldValue> KValues
        {
            get
            {
                List<IKFieldValue> all = [];
                all.AddRange(ThingToGroupDescriptions.Select(g => g.KFieldValue));
                all.AddRange(ThingToNodes.SelectMany(c => c.characteristicsAsNodes.SelectMany(charAsNodes => charAsNodes.GetKValues)));
                all.AddRange(ThingToGroups.Select(thingGroup => thingGroup.KFieldValue));
                all.AddRange(NodeMapping);
                foreach (var group in CharacteristicsUnderThingGroups)
                {
                    foreach (var characteristicUnderThingGroup in group)
                    {
                        all.Add(characteristicUnderThingGroup.CharacteristicsGroupUnderThingNode);
                        all.AddRange(characteristicUnderThingGroup.CharacteristicsAssignedToCharacteristicsGroup);
                    }
                }

                return all;
            }
        }
}
