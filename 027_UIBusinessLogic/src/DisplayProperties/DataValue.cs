using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A display property that reads its value from a data source and can stand for several
    /// differing values.
    /// </summary>
    public class DataValue<T> : DisplayProperty, IHaveDataSource<T>
    {
        /// <summary>
        /// Shown while a field with differing values has focus.
        /// </summary>
        public const string MultipleValuesText = "*";

        private bool _representsDifferentValues;

        public DataValue(Func<string> label, DisplayPropertyTooltip tooltip) : base(label, tooltip)
        { }

        public Func<T> DataSource { get; set; }

        public virtual bool RepresentsDifferentValues
        {
            get => _representsDifferentValues;
            set
            {
                _representsDifferentValues = value;
                RaisePropertyChanged(nameof(RepresentsDifferentValues));
                RaisePropertyChanged(nameof(WatermarkText));
            }
        }

        public virtual string WatermarkText => RepresentsDifferentValues ? MultipleWatermark : DisplayTypeBase.NullText;
    }
}
