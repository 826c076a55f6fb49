/*
 * Init-only bag of play options. Values are fixed once the object initializer completes, and
 * TimeoutDuration is not checked against Timeout.
 */
namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class PlayToyViewModelSettings
    {
        public bool Skip { get; init; }

        public bool AutomaticallyAdvance { get; init; }

        public string? InstructionText { get; init; }

        public bool Timeout { get; init; }

        public double TimeoutDuration { get; init; }

        public bool ShowMessage { get; init; }
    }
}
