/*
 * Connects a text input field to a string data source. Edits reported by the field become commands
 * for the target, are optionally wrapped for undo, and are followed by a recheck of the Validator.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DispProps2.Abstract;
using UI.Injection;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DispProps2.SingleSelect;

public class TextProp : DataProp<string, string>, IInputFieldHost<string>
{
    public TextProp(Func<object> target, Func<string> dataSource, bool continuouslyUpdateTargets = false) : base(target, dataSource, continuouslyUpdateTargets)
    {
        // The lambda reads DataSource on each call, so a DataSource that SetUpDataPropForMulti
        // replaces after this constructor still reaches the field.
        TextInputField = new InputField(() => DataSource(), UpdateValue);
    }

    public Func<string, string> ValidCheck { get; set; }
    public virtual string WatermarkText => "wm";
    public InputField TextInputField { get; }

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        TextInputField.ProcessorRefresh();
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        TextInputField.OnCultureChanged();
    }

    protected override string ValueToReturnIfRepresentsDifferentValues => "*";

    private void UpdateValue(InputField field, string oldValue, string newValue, bool placeOnUndoStack)
    {
        Task.Run(async () =>
        {
            var cmd = GetCommand(newValue);
            if (cmd != null)
            {
                // On the undo path, a generic command from the container runs the new-value
                // command on do and a command built for oldValue on undo. For example, changing
                // "a" to "b" is undone by applying "a".
                if (placeOnUndoStack)
                {
                    var genericCmd = IoC.Current.Container.GetInstance<IGenericCommand>();
                    genericCmd.Description = cmd.Description;
                    genericCmd.Facade = cmd.Facade;
                    genericCmd.OnDo = () => genericCmd.DoCommand(cmd);

                    var undoCmd = GetCommand(oldValue);
                    genericCmd.OnUndo = () => genericCmd.DoCommand(undoCmd);

                    // With continuous updating, the generic command goes through
                    // MultiCommand.CreateForAlreadyExecutedCommands rather than being run
                    // directly.
                    if (ContinuouslyUpdateTargets)
                        await MultiCommand.CreateForAlreadyExecutedCommands(new List<ICommandBase>{genericCmd}, new List<ICommandBase>{genericCmd}).Run();
                    else
                        await genericCmd.Run();
                }
                else if (ContinuouslyUpdateTargets)
                {
                    // Without the undo stack, the command runs only under continuous updating and
                    // is then marked not undoable. With neither flag set, nothing runs and only
                    // revalidation happens.
                    cmd.CanUndo = false;
                    await cmd.Run();
                }
            }
                
            Validator?.Revalidate();
        });
    }

    public string IsComponentValid(string componentValue)
    {
        // Returns null when no ValidCheck is set.
        return ValidCheck?.Invoke(componentValue);
    }
}
