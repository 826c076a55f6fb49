/*
 * Edits a nullable date and time. Every assignment notifies the UI, and outside a refresh it runs
 * the command returned by OnUserChanged. BuildingValue falls back to the current local time while
 * nothing is set. Refresh reloads the value from the data source and re-raises CurrentTime.
 */
using System;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.BusinessLogic.DisplayProperties
{
    public class DateTimeValue : EditableDataValue<DateTime, DateTime?>
    {
        private DateTime? _displayValue;

        public DateTimeValue(Func<string> label, DisplayPropertyTooltip tooltip) : base(label, tooltip)
        {
        }

        public DateTime? DisplayValue
        {
            get => _displayValue;
            set
            {
                // There is no equality guard, so outside a refresh even re-assigning the same
                // value runs the command again.
                _displayValue = value;
                RaisePropertyChanged(nameof(DisplayValue));

                if (!InRefresh)
                {
                    var cmd = OnUserChanged?.Invoke();
                    if (cmd != null)
                    {
                        UpdateCommandDescriptionIfNeeded(cmd);
                        cmd.Run();
                    }
                }
            }
        }
        
        /// <summary>
        /// Evaluated on each read; OnRefresh raises its change so bindings pick up a new time.
        /// </summary>
        public DateTime CurrentTime => DateTime.Now;

        public override DateTime BuildingValue => DisplayValue??DateTime.Now;
        
        protected override void OnRefresh()
        {
            base.OnRefresh();
            DisplayValue = DataSource.Invoke();
            RaisePropertyChanged(nameof(CurrentTime));
        }
    }
}
