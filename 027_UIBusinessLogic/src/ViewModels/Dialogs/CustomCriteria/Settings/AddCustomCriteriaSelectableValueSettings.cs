/*
 * Drives a selection control for choosing which kind of custom criterion to add, length or angle,
 * and then creates it. The options are two fixed CustomCriteriaSelection instances built once in a
 * static constructor. The settings object starts on the first option, length, and stores whatever
 * the control reports through OnSelectionChanged. CreateNewCriteria then hands NewName to the
 * selected option, which calls the matching CreateCustom factory.
 */
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomCriteria.Settings
{
    public class AddCustomCriteriaSelectableValueSettings : ISelectableValueSettings<CustomCriteriaSelection>
    {
        /// <summary>
        /// Only records the choice and supplies no command to run.
        /// </summary>
        public ICommandBase OnSelectionChanged(CustomCriteriaSelection newSelection)
        {
            CurrentSelection = newSelection;
            return null;
        }

        public ICriteriaDouble CreateNewCriteria()
        {
            return CurrentSelection.CreateNewCriteria(NewName); 
        }

        public bool AvailableOptionsChange => false;

        public string DisplayPropertyLabel => Strings.Criteria_Type;

        public IEnumerable<CustomCriteriaSelection> GetAvailableOptions()
        {
            return _availableOptions;
        }

        public CustomCriteriaSelection GetCurrentSelected()
        {
            return CurrentSelection;
        }

        public bool GetIsEnabled()
        {
            return true;
        }

        public string GetLocalizedKey(CustomCriteriaSelection selectableValueItem)
        {
            return selectableValueItem.ResxKey.Translate();
        }

        public string NewName { get; set; } = Strings.New_Criteria;

        /// <summary>
        /// This instance initializer sees the static field below already set, since static fields
        /// are initialized before any instance exists; it defaults to the length option.
        /// </summary>
        public CustomCriteriaSelection CurrentSelection { get; set; } = _availableOptions[0];
        

        /// <summary>
        /// The default comparer falls back to reference equality, because CustomCriteriaSelection
        /// overrides no Equals. That is enough here: its constructor is private and the static
        /// constructor creates exactly two instances.
        /// </summary>
        public IEqualityComparer<CustomCriteriaSelection> EqualityComparer { get; } = EqualityComparer<CustomCriteriaSelection>.Default;

        private static readonly List<CustomCriteriaSelection> _availableOptions = CustomCriteriaSelection.AvailableOptions;
    }

    public class CustomCriteriaSelection
    {
        public static readonly CustomCriteriaSelection LengthCriteria;
        public static readonly CustomCriteriaSelection AngleCriteria;
        public static readonly List<CustomCriteriaSelection> AvailableOptions;

        static CustomCriteriaSelection()
        {
            LengthCriteria = new CustomCriteriaSelection(Strings.Length, createsLength: true);
            AngleCriteria = new CustomCriteriaSelection(PropertyStrings.Angle, createsLength: false);
            AvailableOptions = new List<CustomCriteriaSelection>()
            {
                LengthCriteria, AngleCriteria
            };
        }

        private CustomCriteriaSelection(string resxKey, bool createsLength)
        {
            ResxKey = resxKey;
            CreatesLength = createsLength;
        }
        public string ResxKey { get; }
        public bool CreatesLength { get; }
        public ICriteriaDouble CreateNewCriteria(string name)
        {
            return CreatesLength 
                ? CriteriaLength.CreateCustom(name)
                : CriteriaAngle.CreateCustom(name);
        }
    }
}
