/*
 * Assigns node numbers to characteristic groups and thing groups from one running counter and
 * packages the resulting K-fields.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Models.QDAS.Characteristics;
using UI.BusinessLogic.Models.QDAS.ThingToQDAS;

namespace UI.BusinessLogic.Models.QDAS.Nodes
{
    public class CharacteristicsAsNodes
    {
        public List<CharacteristicsGroupKFieldValue> CharacteristicsAsNodesKFields { get; init; }
        public CharacteristicsGroupKFieldValue CharacteristicsGroupAsNode { get; init; }
        public List<IKFieldValue> GetKValues
        {
            get
            {
                // Group node first, then its children in order.
                var allKFields = new List<IKFieldValue> { CharacteristicsGroupAsNode };
                allKFields.AddRange(CharacteristicsAsNodesKFields);
                return allKFields;
            }
        }
    }
    
    public class NodesBuilder
    {
        /// <summary>
        /// Starts at 1 and is incremented before each use, so the first node built is 2 and 1 stays
        /// free for the root.
        /// </summary>
        private int _currentNodeNum = 1;
        
        public CharacteristicsAsNodes Build(CharacteristicsGroup charGroup)
        {
            // The group node takes its number before its children: a group with two children on a
            // fresh builder gets 2, and the children get 3 and 4.
            _currentNodeNum++;
            var characteristicsGroupNode = new CharacteristicsGroupKFieldValue(_currentNodeNum, charGroup.ParentCharacteristic.CharacteristicNo);
            var characteristicsAsNode = new List<CharacteristicsGroupKFieldValue>();

            foreach (var characteristic in charGroup.ChildCharacteristics)
            {
                _currentNodeNum++;
                characteristicsAsNode.Add(new CharacteristicsGroupKFieldValue(_currentNodeNum, characteristic.CharacteristicNo));
            }
            
            return new CharacteristicsAsNodes { CharacteristicsGroupAsNode = characteristicsGroupNode, CharacteristicsAsNodesKFields = characteristicsAsNode };
        }

        public ThingToGroupElement Build(ThingToGroupDescription t)
        {
            // A thing group takes the next number after any groups built so far and keeps the
            // description's group number.
            _currentNodeNum++;
            return new ThingToGroupElement(t.Thing, new GroupElementKFieldValue(_currentNodeNum, t.KFieldValue.GroupNum));
        }
    }
}
