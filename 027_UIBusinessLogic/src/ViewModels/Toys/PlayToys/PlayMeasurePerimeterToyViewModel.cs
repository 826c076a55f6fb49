/*
 * View model for a perimeter-measure play toy that uses a single instrument. It holds a ScanType
 * choice, which the serializer writes after the base state and reads back in the same order. It
 * also collects the PerimeterToy descendants of the toy's perimeter bucket.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayMeasurePerimeterToyViewModel", BlurVersion.Initial)]
    public class PlayMeasurePerimeterToyViewModel : PlayToyWithSingleInstrumentViewModelBase<PlayMeasurePerimeterToy>
    {
        private ScanType _scanType;

        public PlayMeasurePerimeterToyViewModel(PlayMeasurePerimeterToy toy, IFacade facade) : base(toy, facade)
        {
        }

        protected PlayMeasurePerimeterToyViewModel(BlurSerializer s) : base(s)
        {
            // base(s) reads the base state first, and _scanType comes next. This must match the
            // order in Serialize, or the stream would be read wrongly.
            _scanType = s.Read<ScanType>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_scanType);
        }

        protected override ICommandBase GetPlay()
        {
            return null;
        }

        public HashSet<PerimeterToy> GetPerimeterToys()
        {
            // The result is a HashSet, so each perimeter toy appears at most once.
            return Toy.GetPerimeterBucket().GetDescendentToysOfType<PerimeterToy>();
        }

        public ScanType ScanType
        {
            get => _scanType;
            set => _scanType = value;
        }

        protected override string PickInstrumentStepLabel => "not used..";
    }
}
