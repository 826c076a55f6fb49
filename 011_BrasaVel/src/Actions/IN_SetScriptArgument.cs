/*
 * Lets a script define a named global value. RunTask resolves the event aggregator from the IoC
 * container and publishes a SetScriptArgumentEvent carrying the name and value. The command itself
 * stores nothing and makes no checks on either input.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using Prism.Events;
using System.Threading.Tasks;
using UI.Injection;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description ="Sets global argument whose value can be accessed during script execution.")]
    public class IN_SetScriptArgument : ScriptingCommand
    {
        [Input("Name of script argument for use as a global variable.", order: 0, required:true)]
        public string ArgumentName { get; set; }

        [Input("Script Argument value.", order: 1, required: true)]
        public object ArgumentValue { get; set; }
        public IN_SetScriptArgument()
        {
        }

        public IN_SetScriptArgument(string argumentName, object argumentValue)
        {
            ArgumentName = argumentName;
            ArgumentValue = argumentValue;
        }

        protected override async Task RunTask()
        {
            // The aggregator is resolved on every run rather than kept in a field.
            var _eventAggregator = IoC.GetInstance<IEventAggregator>();
            _eventAggregator.GetEvent<SetScriptArgumentEvent>().Publish(new ScriptArgumentPayload { ArgumentName = ArgumentName, ArgumentValue = ArgumentValue });
        }
    }

}
