/*
 * Wraps the building's GD&T evaluation method setting; reads and writes go straight to the
 * facade's settings bucket, and no value is held here.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.GDT;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    public class GDTProfile : IGDTProfile
    {
        private readonly IFacade _facade;

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public GDTProfile(IFacade facade)
        {
            _facade = facade;

        }

        public GDTEvaluationMethods GDTEvaluationMethod
        {
            get
            {
                return _facade.Building.SettingsBucket.GDTEvaluationMethod;
            }
            set
            {
                // Writing the current value does nothing. Only a real change made through this
                // setter raises PropertyChanged; changes made directly on the bucket raise nothing
                // here.
                if (value == _facade.Building.SettingsBucket.GDTEvaluationMethod)
                    return;
                _facade.Building.SettingsBucket.GDTEvaluationMethod = value;
                RaisePropertyChanged();
            }
        }


        public void RestoreDefaults()
        {
            // Goes through the setter, so it only notifies if the method wasn't already ASME2018.
            GDTEvaluationMethod = GDTEvaluationMethods.ASME2018;
        }
    }
}
