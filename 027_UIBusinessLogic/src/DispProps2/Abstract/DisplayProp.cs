/*
 * Base for bindable UI properties whose label, tooltip, visibility and enablement come from
 * delegates evaluated on each read. The view therefore sees new values only after PropertyChanged
 * is raised for them, which ProcessorRefresh and OnCultureChanged do. SetUpDisplayPropForMulti
 * wires a prop to stand for several source props at once.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DispProps2.Abstract
{
    /// <summary>
    /// Base class is not sealed so that a DisplayProp can really be more like a view model.
    /// </summary>
    public abstract class DisplayProp : INotifyPropertyChanged, IRefreshable, ICultureChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Label => LabelFunc?.Invoke();
        public string Tooltip => TooltipFunc?.Invoke();
        /// <summary>
        /// With no delegate set, a prop is visible and enabled, while Label and Tooltip are null.
        /// </summary>
        public bool IsVisible => Visibility?.Invoke() ?? true;
        public bool IsEnabled => Enabled?.Invoke() ?? true;

        public Func<string> LabelFunc { get; set; }
        public Func<string> TooltipFunc { get; set; }
        public Func<bool> Visibility { get; set; }
        public Func<bool> Enabled { get; set; }
        public IValidator Validator { get; set; } /* Null when no predefined validation is required  */
        public Func<object> Target { get; protected set; }

        protected const string MultipleValuesText = "*";

        protected DisplayProp(Func<object> target)
        {
            Target = target;
        }

        public virtual void ProcessorRefresh()
        {
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(IsEnabled));
        }

        public virtual void OnCultureChanged()
        {
            RaisePropertyChanged(nameof(Label));
            RaisePropertyChanged(nameof(Tooltip));
        }

        /// <summary>
        /// Label, tooltip and validator are taken from the first source, and an empty list throws
        /// from First.
        /// </summary>
        protected static void SetUpDisplayPropForMulti(IReadOnlyList<DisplayProp> sourceProps, DisplayProp targetMultiProp)
        {
            var firstProp = sourceProps.First();
            targetMultiProp.LabelFunc = firstProp.LabelFunc;
            targetMultiProp.TooltipFunc = firstProp.TooltipFunc;

            // Visible or enabled only when every source is: sources showing true and false hide
            // the multi prop, and null entries count as true.
            targetMultiProp.Visibility = () => sourceProps.Select(v => v?.IsVisible ?? true).All(state => state);
            targetMultiProp.Enabled = () => sourceProps.Select(v => v?.IsEnabled ?? true).All(state => state);

            targetMultiProp.Validator = firstProp.Validator;
            // Builds a new List<object> of all source targets on each call, and multi subclasses
            // cast Target() to that list.
            targetMultiProp.Target = () => sourceProps.Select(sourceProp => sourceProp.Target()).ToList();
        }
    }
}
