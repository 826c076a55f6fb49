/*
 * Gives an alignment the two tolerance editors of its relationship tolerance group, one for
 * distance and one for angle, each created on first read and then reused. The angular editor works
 * through an adapter that pairs the alignment with a getter for the angular tolerance stored in
 * its relationship settings.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public class RelationshipAlignmentSettingsBindable : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly Alignment _toy;
        private ToyWithAngularTolerance<Alignment> _toyWithAngularTolerance;
        private EditLinearToleranceButtonViewModel _editDistanceTolerance;
        private EditAngularToleranceButtonViewModel _editAngleTolerance;

        /// <summary>
        /// True while the alignment reports no reason for a failed computation.
        /// </summary>
        public bool IsValid => _toy.InvalidComputationReason == null;

        public RelationshipAlignmentSettingsBindable(IFacade facade, Alignment toy)
        {
            _facade = facade;
            _toy = toy;
        }

        [Property(UI.BusinessLogic.Mapping.Group.Tolerances, false, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.RelationshipTolerance)]
        public EditLinearToleranceButtonViewModel EditDistanceTolerance =>
            _editDistanceTolerance ??= new(_facade, _toy);

        [Property(UI.BusinessLogic.Mapping.Group.Tolerances, false, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.RelationshipTolerance)]
        public EditAngularToleranceButtonViewModel EditAngleTolerance =>
            _editAngleTolerance ??= new(_facade, ToyWithAngularTolerance);

        /// <summary>
        /// The getter casts Behavior each time it is called, so it always reads the alignment's
        /// current behavior and throws if that behavior is not an AlignmentRelationship.
        /// </summary>
        public ToyWithAngularTolerance<Alignment> ToyWithAngularTolerance =>
            _toyWithAngularTolerance ??= new(_toy, () => ((AlignmentRelationship)_toy.Behavior).TypedSettings.AngularTolerance);

        public AlignmentRelationship Behavior => (AlignmentRelationship)_toy.Behavior;
    }
}
