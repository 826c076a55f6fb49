/*
 * Wraps one selectable axis choice for binding in a view: a label, a vector component and a
 * reversed flag. Each instance asks a supplied callback for the axis currently chosen on the
 * opposing side, and it reports itself disabled when that axis uses the same component. A
 * processor refresh re-raises the enabled notification so that the view re-reads it. Equality and
 * hashing are by value over all three fields, so two separately built wrappers with the same
 * fields compare equal.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Bindables.Components
{
    public class AxisComponentAndDirectionWrapper : RefreshableVmBase
    {
        private readonly Func<AxisComponentAndDirectionWrapper> _opposingSelectedAxis;

        public string Label { get; }

        public NVector3.Component Component { get; }

        public bool Reversed { get; }

        public AxisComponentAndDirectionWrapper(string label, NVector3.Component component, bool reversed, Func<AxisComponentAndDirectionWrapper> opposingSelectedAxis) : base()
        {
            _opposingSelectedAxis = opposingSelectedAxis;

            Label      = label;
            Component  = component;
            Reversed   = reversed;
        }

        /// <summary>
        /// A null result from the callback compares unequal to any component, so the wrapper stays
        /// enabled when nothing is chosen opposite. Reversal is ignored here: X reversed is still
        /// disabled when X is chosen on the other side.
        /// </summary>
        public bool IsEnabled => _opposingSelectedAxis()?.Component != Component;

        public override string ToString()
        {
            return Label;
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // IsEnabled is computed and nothing else signals its change, so raising it here is
            // what makes bindings re-query the opposing selection.
            RaisePropertyChanged("IsEnabled");
        }

        #region Equality

        public override bool Equals(object obj)
        {
            return Equals(obj as AxisComponentAndDirectionWrapper);
        }

        protected bool Equals(AxisComponentAndDirectionWrapper other)
        {
            if (other == null)
            { return false; }

            // The static string.Equals compares ordinally and treats two null labels as equal.
            return string.Equals(Label, other.Label) && Component == other.Component && Reversed == other.Reversed;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Label != null ? Label.GetHashCode() : 0);
                // Multiplying by 397 and XOR-ing mixes the fields, and unchecked lets the
                // multiplication wrap on overflow instead of throwing.
                hashCode = (hashCode * 397) ^ (int)Component;
                hashCode = (hashCode * 397) ^ Reversed.GetHashCode();
                return hashCode;
            }
        }

        #endregion
    }
}
