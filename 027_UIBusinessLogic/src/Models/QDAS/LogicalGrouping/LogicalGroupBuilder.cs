/*
 * Builds the node tree for an export: root node 1 contains one group element per thing, and each
 * of these contains that thing's characteristic groups. All node numbers come from one
 * NodesBuilder owned by the instance, so numbering continues across calls to Create.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Models.QDAS.Nodes;
using UI.BusinessLogic.Models.QDAS.ThingsToQDAS;
using UI.BusinessLogic.Models.QDAS.ThingToQDAS;

namespace UI.BusinessLogic.Models.QDAS.LogicalGrouping
{
    public class LogicalGroupBuilder
    {
        private readonly NodesBuilder _nodesBuilder;
        private readonly ThingToGroupDescriptionBuilder _thingToGroupDescriptionBuilder = new ();

        public LogicalGroupBuilder()
        {
            _nodesBuilder = new NodesBuilder();
        }

        public LogicalGroup Create(ThingsWithCharacteristicsGroups thingsWithCharacteristics)
        {
            var allGroupDescriptions =
                _thingToGroupDescriptionBuilder.CreateGroups(thingsWithCharacteristics);

            // ToList runs here, before the thing groups are built, so characteristic group nodes
            // take the lower numbers. Example on a fresh builder: one thing with one group of a
            // parent and two children gives nodes 2, 3 and 4, and the thing's group element then
            // gets 5.
            var parentToCharAsNodes = thingsWithCharacteristics.ThingToCharacteristicsGroups.Select(CreateParentToCharacteristicsNodes)
                .ToList();
            
            var thingGroups = CreateThingGroups(allGroupDescriptions);
            // Node 1 is the root; NodesBuilder starts at 1 and increments before use, so no other
            // node gets that number.
            var nodeMapping = RootContainsThingGroups(thingGroups, parentNodeNum: 1);
            
            // Each thing's characteristic groups are placed under the first group element with the
            // same thing; First throws if a thing has none.
            var charUnderThingGroups =
                parentToCharAsNodes.Select(c => CreateCharacteristicsUnderThingGroups(thingGroups.First(thingGroup => thingGroup.Thing == c.Item1).KFieldValue.NewNodeNum, c.Item2))
                    .ToList();
            
            var logicalGroup = new LogicalGroup()
            {
                ThingToGroupDescriptions = allGroupDescriptions,
                ThingToNodes = parentToCharAsNodes,
                ThingToGroups = thingGroups,
                NodeMapping = nodeMapping,
                CharacteristicsUnderThingGroups = charUnderThingGroups
            };
            
            return logicalGroup;
        }

        private (Thing, List<CharacteristicsAsNodes>) CreateParentToCharacteristicsNodes(ThingToCharacteristicsGroups t)
        {
            var charGroupsAsNodes = t.CharacteristicsGroups.Select(_nodesBuilder.Build).ToList();
            return (t.Parent, charGroupsAsNodes);
        }
        
        /// <summary>
        /// For every characteristic group, links it under the thing's node and lists the
        /// characteristic numbers carried by its child node K-fields under the group's node number;
        /// in the example, node 5 contains node 2.
        /// </summary>
        private static List<CharacteristicsUnderThingGroups> CreateCharacteristicsUnderThingGroups(
            int parentThingGroupNum,
            List<CharacteristicsAsNodes> characteristicsAsNodes)
        {
            var charUnderThingGroups = new List<CharacteristicsUnderThingGroups>();
            
            foreach (var characteristicsAsNode in characteristicsAsNodes)
            {
                var nodeContThingGroup = new NodeContainsNodeKFieldValue(parentThingGroupNum, characteristicsAsNode.CharacteristicsGroupAsNode.CharacteristicsGroupNodeNum);
                var childrenKFields = new List<CharacteristicsGroupChildrenKFieldValue>();
                foreach (var charKField in characteristicsAsNode.CharacteristicsAsNodesKFields)
                {
                    childrenKFields.Add(new CharacteristicsGroupChildrenKFieldValue(characteristicsAsNode.CharacteristicsGroupAsNode.CharacteristicsGroupNodeNum, charKField.CharacteristicsNum));
                }
                charUnderThingGroups.Add(new CharacteristicsUnderThingGroups(nodeContThingGroup, childrenKFields));
            }

            return charUnderThingGroups;
        }
        
        private static List<NodeContainsNodeKFieldValue> RootContainsThingGroups(List<ThingToGroupElement> thingGroups, int parentNodeNum)
        {
            return thingGroups.Select(thingGroup => new NodeContainsNodeKFieldValue(parentNodeNum, thingGroup.KFieldValue.NewNodeNum)).ToList();
        }

        private List<ThingToGroupElement> CreateThingGroups(List<ThingToGroupDescription> groupDescriptions) => groupDescriptions.Select(item => _nodesBuilder.Build(item)).ToList();
    }
}
