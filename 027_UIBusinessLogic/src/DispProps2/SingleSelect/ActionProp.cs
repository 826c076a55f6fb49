/*
 * Exposes a button-like prop whose activation builds a command from OnUserActivated for the
 * target, runs it on the thread pool and then revalidates.
 */
using System.Threading.Tasks;
using Prism.Commands;
using GARSALIA.Core;
using UI.BusinessLogic.DispProps2.Abstract;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DispProps2.SingleSelect;

public class ActionProp : DisplayProp
{
    public ActionProp(Func<object> target) : base(target)
    {
    }

    public Func<IEnumerable<object>, ICommandBase> OnUserActivated { get; set; }
    public Func<string> Content { get; set; }

    public string ContentAsString => Content?.Invoke();
    /// <summary>
    /// A new DelegateCommand is built on each read, and its can-execute check follows IsEnabled.
    /// The Task.Run is not awaited, so execution returns before the command finishes.
    /// </summary>
    public DelegateCommand CommandWhenActivated => new DelegateCommand(() =>
    {
        Task.Run(async () =>
        {
            var command = GetCommand();
            if (command != null)
                await command.Run();

            // Revalidation runs even when no command was produced.
            Validator?.Revalidate();
        });
    }, () => IsEnabled);

    protected virtual ICommandBase GetCommand()
    {
        return OnUserActivated(Target().Yield());
    }

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(ContentAsString));
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        RaisePropertyChanged(nameof(ContentAsString));
    }
}
