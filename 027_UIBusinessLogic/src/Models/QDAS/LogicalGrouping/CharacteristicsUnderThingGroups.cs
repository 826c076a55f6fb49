/*
 * Pairs the node value that places one characteristics group under a thing with the values that
 * assign characteristics to that group. LogicalGroup.KValues emits the node value first and then
 * the assignments in list order. Both properties are settable and are not null-checked.
 */
using System.Collections.Generic;

namespace UI.BusinessLogic.Models.QDAS.LogicalGrouping;

public class CharacteristicsUnderThingGroups
{
    public NodeContainsNodeKFieldValue CharacteristicsGroupUnderThingNode { get; set; }
    public List<CharacteristicsGroupChildrenKFieldValue> CharacteristicsAssignedToCharacteristicsGroup { get; set; }

    public CharacteristicsUnderThingGroups(NodeContainsNodeKFieldValue characteristicsGroupUnderThingNode, List<CharacteristicsGroupChildrenKFieldValue> characteristicsAssignedToCharacteristicsGroup)
    {
        CharacteristicsGroupUnderThingNode = characteristicsGroupUnderThingNode;
        CharacteristicsAssignedToCharacteristicsGroup = characteristicsAssignedToCharacteristicsGroup;
    }
}
