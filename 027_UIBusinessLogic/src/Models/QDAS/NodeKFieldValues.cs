/*
 * Builds the K-fields that describe part and group node structure. Each type writes
 * key/first-number, a space, then a second value, taking both from its own fields rather than from
 * the inherited Value. The types differ only in which K-field they use and which two values they
 * hold.
 */
namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class PartNodeKFieldValue : KFieldValue<int>
    {
        /// <summary>
        /// Both the number after the slash and the value are the node number; for example, node 4
        /// gives key/4 4.
        /// </summary>
        public PartNodeKFieldValue(int newNode) : base(KField.PartDefinition, newNode)
        {
            NodeNum = newNode;
        }

        public int NodeNum { get; }

        public override string KString => $"{KKey}/{NodeNum} {NodeNum}";
    }

    public class GroupElementKFieldValue : KFieldValue<int>
    {
        private readonly int _parentNodeNumber;

        /// <summary>
        /// Value holds the parent node, but the line puts the new node after the slash and the
        /// parent as the value; for example, (7, 2) gives key/7 2.
        /// </summary>
        public GroupElementKFieldValue(int newNodeNum, int parentNodeNumber) : base(KField.GroupElement, parentNodeNumber)
        {
            _newNodeNum = newNodeNum;
            _parentNodeNumber = parentNodeNumber;
        }

        public int NewNodeNum => _newNodeNum;

        private int _newNodeNum { get; }

        public override string KString => $"{KKey}/{_newNodeNum} {_parentNodeNumber}";
    }

    public class GroupDescriptionKFieldValue : KFieldValue<string>
    {
        private readonly string _groupDescription;

        /// <summary>
        /// The description is written as given, so an empty or null description leaves the line
        /// ending after the group number and a space.
        /// </summary>
        public GroupDescriptionKFieldValue(int groupNum, string groupDescription) : base(KField.GroupDescription, groupDescription)
        {
            GroupNum = groupNum;
            _groupDescription = groupDescription;
        }

        public int GroupNum { get; }

        public override string KString => $"{KKey}/{GroupNum} {_groupDescription}";
    }

    public class CharacteristicsGroupKFieldValue : KFieldValue<int>
    {
        /// <summary>
        /// Links a group node to a characteristic number; for example, node 3 and characteristic 12
        /// give key/3 12.
        /// </summary>
        public CharacteristicsGroupKFieldValue(int characteristicsGroupNodeNum, int characteristicsNum) : base(KField.CharacteristicsGroup, characteristicsGroupNodeNum)
        {
            CharacteristicsGroupNodeNum = characteristicsGroupNodeNum;
            CharacteristicsNum = characteristicsNum;
        }

        public int CharacteristicsGroupNodeNum { get; }

        public int CharacteristicsNum { get; }

        public override string KString => $"{KKey}/{CharacteristicsGroupNodeNum} {CharacteristicsNum}";
    }

    public class CharacteristicsGroupChildrenKFieldValue : KFieldValue<int>
    {
        private readonly int _characteristicsNode;
        private readonly int _characteristicsNumber;

        /// <summary>
        /// The line reads key/node, a space, then the characteristic number, while Value keeps only
        /// the node.
        /// </summary>
        public CharacteristicsGroupChildrenKFieldValue(int characteristicsNode, int characteristicsNumber) : base(KField.CharacteristicsGroupChildren, characteristicsNode)
        {
            _characteristicsNode = characteristicsNode;
            _characteristicsNumber = characteristicsNumber;
        }

        public override string KString => $"{KKey}/{_characteristicsNode} {_characteristicsNumber}";
    }

    public class NodeContainsNodeKFieldValue : KFieldValue<int>
    {
        private readonly int _parentNode;
        private readonly int _childNode;

        /// <summary>
        /// The line reads key/parent, a space, then the child; for example, (1, 5) gives key/1 5,
        /// and Value keeps only the parent.
        /// </summary>
        public NodeContainsNodeKFieldValue(int parentNode, int childNode) : base(KField.NodeContainsNode, parentNode)
        {
            _parentNode = parentNode;
            _childNode = childNode;
        }

        public override string KString => $"{KKey}/{_parentNode} {_childNode}";
    }
}
