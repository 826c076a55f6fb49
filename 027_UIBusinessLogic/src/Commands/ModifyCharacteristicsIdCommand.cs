using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using UI.Localization;
using System.Threading;

// This command is probably overkill for "Characteristics Id settings" but would seem to have more applications in the
// future, so lets consider this command a solid Start.
namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Undoable edit of characteristic ids for one or more criteria, possibly merged from several
    /// commands.
    /// </summary>
    public class ModifyCharacteristicsIdCommand : CommandBase
    {
        //for simplicity sake for now, we will encode the below.
        // if they have null and are gonna be set, then they need .Remove for undo.
        // if they have null and are gonna be unset, then they need .Remove for do ( not possible at the moment here ).
        // if they have "blah" and are gonna be set to "blee" they need to be set to "blah" afterwards.
        // if they have "blee" and are gonna be unset, then they also need to be removed afterwards.
        private readonly List<ModifyCharacteristicsIdAction> _modifyHelpers;

        private ModifyCharacteristicsIdCommand(IFacade facade, List<ModifyCharacteristicsIdAction> modifyHelpers) : base(facade)
        {
            _modifyHelpers = modifyHelpers;
        }

        public ModifyCharacteristicsIdCommand(IFacade facade, CharacteristicsIdSettings settings, CriteriaId critId, string newId) 
            : this(facade, new List<ModifyCharacteristicsIdAction>() { new ModifyCharacteristicsIdAction(settings, critId, newId)})
        {
            
        }

        /// <summary>
        /// Merges commands by joining their actions; the list must not be empty. Do runs the
        /// actions in order, so a criterion listed twice ends with the later id, and Undo leaves it
        /// with the earlier action's captured value.
        /// </summary>
        public ModifyCharacteristicsIdCommand(List<ModifyCharacteristicsIdCommand> cmds) 
            : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd._modifyHelpers).ToList()) { }

        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            _modifyHelpers.ForEach(m => m.SetValue());
        }

        public override void Undo()
        {
            for (int i = _modifyHelpers.Count - 1; i >= 0; i--) _modifyHelpers[i].RevertValue();
        }

        public override string Description { get => CommandStrings.Modify_Characteristic_Id; set { } }

        private class ModifyCharacteristicsIdAction
        {
            private readonly CharacteristicsIdSettings _holderOfCharacteristicsIds;
            private readonly CriteriaId _critId;
            private readonly string _newId;
            private string _oldValue;

            public ModifyCharacteristicsIdAction(CharacteristicsIdSettings holderOfCharacteristicsIds, CriteriaId critId, string newId)
            {
                _holderOfCharacteristicsIds = holderOfCharacteristicsIds;
                _critId = critId;
                _newId = newId;

                // A criterion with no id is recorded as null, so undo removes the entry instead of
                // setting an id.
                if (!_holderOfCharacteristicsIds.CharacteristicIds.TryGetValue(critId, out _oldValue))
                    _oldValue = null;
            }

            public void SetValue()
            {
                _holderOfCharacteristicsIds.SetId(_critId, _newId);
            }

            public void RevertValue()
            {
                if (_oldValue == null)
                {
                    //mumble, because the API to setId using null is different than the one used to set it back;
                    _holderOfCharacteristicsIds.RemoveId(_critId);
                    return;
                }

                _holderOfCharacteristicsIds.SetId(_critId, _oldValue);
            }
        }
    }
}
