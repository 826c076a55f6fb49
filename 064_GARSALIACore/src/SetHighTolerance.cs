/*
 * Holds one upper limit that can be edited, raises PropertyChanged when it changes, and
 * round-trips through BlurSerializer as a single double.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GARSALIA.Core
{
    /// <summary>
    /// An editable upper-limit tolerance, e.g. the form and position default.
    /// </summary>
    [Blur("SetHighTolerance")]
    public class SetHighTolerance : ISetHighTolerance
    {
        private double _upper;

        public SetHighTolerance(double upper)
        {
            _upper = upper;
        }

        protected SetHighTolerance(BlurSerializer s)
        {
            _upper = s.ReadDouble();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(_upper);
        }

        public double Upper
        {
            get => _upper;
            set
            {
                // double.Equals treats NaN as equal to NaN, so setting NaN twice raises only one
                // event.
                if (value.Equals(_upper))
                    return;
                _upper = value;
                // CallerMemberName fills in "Upper" as the property name.
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Compares values, but hashes by reference because the value can change.
        /// </summary>
        public override bool Equals(object obj) => obj is SetHighTolerance h && h.GetType() == GetType() && h.Upper.Equals(Upper);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Uses the invariant culture, so 0.5 gives "0.5" on every locale.
        /// </summary>
        public override string ToString() => Upper.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
