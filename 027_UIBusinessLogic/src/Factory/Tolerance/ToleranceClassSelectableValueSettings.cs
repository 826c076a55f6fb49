/*
 * Supplies the tolerance-class selector with its options, current value, enabled state and
 * localized keys. It forwards option and key lookups to the provider matched to the settings'
 * tolerance table.
 */
using GARSALIA.Core.Tolerance;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class ToleranceClassSelectableValueSettings : ISelectableValueSettings<string>
    {
        private readonly IProvideLocalizedKey _localizedKeyProvider;
        private readonly IGeneralToleranceSettings _generalToleranceSettings;
        private readonly Func<bool> _toleranceIsDefinedByNominal;

        public ToleranceClassSelectableValueSettings(IGeneralToleranceSettings generalToleranceSettings, Func<bool> toleranceIsDefinedByNominal)
        {
            // The provider is picked once from the table present at construction. A null settings
            // object throws here, and an unsupported table type throws NotImplementedException.
            _localizedKeyProvider = LocalizedKeyProviderBuilder.Create(generalToleranceSettings.ToleranceTable);
            _generalToleranceSettings = generalToleranceSettings;
            _toleranceIsDefinedByNominal = toleranceIsDefinedByNominal;
        }

        public bool AvailableOptionsChange => false;

        public string DisplayPropertyLabel => Strings.Tolerance_Class;

        public IEqualityComparer<string> EqualityComparer { get; } = EqualityComparer<string>.Default;

        public IEnumerable<string> GetAvailableOptions() => _localizedKeyProvider.GetAvailableOptions();

        public string GetCurrentSelected() => _generalToleranceSettings.ToleranceClass;

        /// <summary>
        /// The delegate is evaluated on each call, so the enabled state follows whatever it reads
        /// at that moment.
        /// </summary>
        public bool GetIsEnabled() => _toleranceIsDefinedByNominal();

        public string GetLocalizedKey(string selectableValueItem) => _localizedKeyProvider.GetLocalizedValue(selectableValueItem);
    }
}
