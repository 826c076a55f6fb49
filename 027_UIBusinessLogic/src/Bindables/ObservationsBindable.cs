/*
 * Shows when the observations below a toy were first and last taken, and tells the UI to reread
 * both times on each refresh.
 */
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public class ObservationsBindable : RefreshableVmBase
    {
        public MetrologyBuildingToy Toy { get; }

        public ObservationsBindable(MetrologyBuildingToy toy) => Toy = toy;

        /// <summary>
        /// Each getter runs the earliest/latest search again, and yields null when no observation
        /// is found at that end.
        /// </summary>
        public DateTime? FirstMeasurementTime => Toy.GetEarliestAndLatestDescendentObservation().Item1?.TimeStamp;
        public DateTime? LastMeasuredTime => Toy.GetEarliestAndLatestDescendentObservation().Item2?.TimeStamp;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(LastMeasuredTime));
            RaisePropertyChanged(nameof(FirstMeasurementTime));
        }
    }
}
