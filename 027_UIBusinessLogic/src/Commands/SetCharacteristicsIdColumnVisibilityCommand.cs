/*
 * Turns the use of characteristic IDs on or off for a set of settings objects, undoably. Each
 * command keeps two maps from settings to flag: one holds the target value for Do, the other the
 * values read when the command was built, for Undo. CreateFromCommands merges several commands
 * into one and picks a single target by majority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public class SetCharacteristicsIdColumnVisibilityCommand : CommandBase
    {
        private readonly Dictionary<CharacteristicsIdSettings, bool> _forUndo;
        private readonly Dictionary<CharacteristicsIdSettings, bool> _forDo;

        private SetCharacteristicsIdColumnVisibilityCommand(IFacade facade, Dictionary<CharacteristicsIdSettings, bool> forDo, Dictionary<CharacteristicsIdSettings, bool> forUndo) : base(facade)
        {
            _forDo = forDo;
            _forUndo = forUndo;
        }

        /// <summary>
        /// The undo values are read here, at construction, not at Do time. A settings object listed
        /// twice makes ToDictionary throw.
        /// </summary>
        public SetCharacteristicsIdColumnVisibilityCommand(IFacade facade, List<CharacteristicsIdSettings> hasCharacteristicsId, bool toggleOn)
            : this(facade,  hasCharacteristicsId.ToDictionary(i => i, _ => toggleOn), hasCharacteristicsId.ToDictionary(i => i, i => i.UsingCharacteristicIds))
        {

        }

        #region Static Methods

        /// <summary>
        /// Used to generate a single command from a set of commands.
        /// Using the number of commands to determine visibility toggle on majority, toggle
        /// depending on which commands are toggled on or off in their entirety vs. a mixed configuration
        /// of toggles.
        /// </summary>
        public static SetCharacteristicsIdColumnVisibilityCommand CreateFromCommands(List<SetCharacteristicsIdColumnVisibilityCommand> cmds)
        {
            // An empty list makes First throw, so at least one command is needed.
            var facade = cmds.First().Facade;

            // Integer division makes a tie count as off: with 4 commands and 2 turning on, 2 > 2
            // is false; with 3 commands and 2 turning on, 2 > 1 is true.
            var majorityToggleOn = cmds.Count(cmd => cmd._forDo.Values.Contains(true)) > cmds.Count / 2;

            var newDo = cmds.SelectMany(cmd => cmd._forDo).ToDictionary(pair => pair.Key, _ => majorityToggleOn);
            // Undo keeps each command's own captured values. A settings object that appears in two
            // commands makes both ToDictionary calls throw.
            var newUndo = cmds.SelectMany(cmd => cmd._forUndo).ToDictionary(pair => pair.Key, pair => pair.Value);

            return new SetCharacteristicsIdColumnVisibilityCommand(facade, newDo, newUndo);
        }
        #endregion Static Methods

        public override Exception CanExecuteException { get; }
        public override void Do(CancellationToken cancelToken = default) => SetValues(_forDo);

        public override void Undo() => SetValues(_forUndo);

        private void SetValues(Dictionary<CharacteristicsIdSettings, bool> howToSet)
        {
            foreach (var potential in howToSet)
                potential.Key.UsingCharacteristicIds = potential.Value;
        }

        public override string Description { get => CommandStrings.Toggle_Visibility_on_Characteristics_ID_Column; set { } }
    }
}
