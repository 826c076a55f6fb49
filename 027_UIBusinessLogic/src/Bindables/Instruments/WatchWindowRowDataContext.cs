/*
 * Data context for one watch window row: a label, position text, a pair of high/low limit values
 * given as either lengths or angles, flags, a tolerance pack and a tooltip. The properties are
 * plain auto-properties that raise no change notification themselves, so callers must raise it
 * through RaisePropertyChanged.
 */
using System;
using System.ComponentModel;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class WatchWindowRowDataContext : INotifyPropertyChanged
    {
        public string Label { get; set; }

        public string Pos { get; set; }

        /// <summary>
        /// A row counts as a length tolerance only when LowLength is set, so rows with angle limits
        /// leave the length pair null.
        /// </summary>
        public bool IsLengthTolerance => LowLength != null;

        public DisplayProperties.LengthValue HighLength { get; set; }

        public DisplayProperties.LengthValue LowLength { get; set; }

        public DisplayProperties.AngleValue HighAngle { get; set; }

        public DisplayProperties.AngleValue LowAngle { get; set; }

        public DisplayProperties.BoolValue ZeroValue { get; set; }

        public DisplayProperties.BoolValue ShowRow { get; set; }
        
        public WWTolerancePack Tolerance { get; set; }

        public string RowTooltip { get; set; }

        public Func<bool> IsEnabledFunc { get; set; }

        /// <summary>
        /// IsEnabled is true when no function is supplied, and it is recomputed on each read, so
        /// bindings only update after RaisePropertyChanged(nameof(IsEnabled)).
        /// </summary>
        public bool IsEnabled => IsEnabledFunc?.Invoke() ?? true;

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
