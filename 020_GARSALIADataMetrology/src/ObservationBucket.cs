using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	/// <summary>
	/// This class supports observation history, e.g. all the different averaged observations at this position and their history as we work on an alignment.
	/// But, it does not hold past average calculations, just the measurement and its history.
	/// </summary>
	[Blur( "ObservationBucket", 0 )]
    [Obsolete]
    public class ObservationBucket : MetrologyBuildingToy
    {
        public ObservationBucket() : base()
        {
        }

        protected ObservationBucket( BlurSerializer s ) : base( s )
        {
        }

        /// <summary>
        /// Observations are also found inside nested containers, not only among direct children.
        /// </summary>
        public HashSet<Observation> GetObservations()
        {
            return GetChildToysOfTypeAndDrillContainers<Observation>();
        }
        
        public TargetToy? GetTarget()
        {
            return GetParent() as TargetToy;
        }
    }
}
