/*
 * An abstract base for vectors shown in three text fields. It adds second and third bindable texts
 * to the single one from DoubleBasedValue. On a culture change it raises all three texts so bound
 * fields reformat numbers in the new culture.
 */
using System;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;


namespace UI.BusinessLogic.DisplayProperties
{
    public abstract class VectorValue<TBldg, TDisplay> : DoubleBasedValue<TBldg, TBldg, TDisplay>
    {
        protected string _bindableText2;
        protected string _bindableText3;

        protected VectorValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly) : base(facade, label, tooltip, readOnly)
        {
        }

        /// <summary>
        /// Subclasses implement the parsing and formatting; this base only raises notifications for
        /// these texts.
        /// </summary>
        public abstract string BindableText2
        {
            get;
            set;
        }

        public abstract string BindableText3
        {
            get;
            set;
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(BindableText));
            RaisePropertyChanged(nameof(BindableText2));
            RaisePropertyChanged(nameof(BindableText3));
        }
    }
}
