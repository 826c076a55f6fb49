using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    /// <summary>
    /// Chains the parts of an <see cref="InstrumentModel"/>: each link's pose is the previous
    /// link's pose times its initial transform, and each part's geometry sits at its link pose
    /// times its shift.
    /// </summary>
    public class InstrumentBaseModelTransforms
    {
        private readonly InstrumentModel _model;
        private readonly List<NTransform> _linkTransforms = new List<NTransform>();
        private readonly List<NTransform> _cadToBaseTransforms = new List<NTransform>();

        public InstrumentBaseModelTransforms(InstrumentModel model)
        {
            _model = model;
        }

        public void UpdateModelTransforms()
        {
            _linkTransforms.Clear();
            _cadToBaseTransforms.Clear();
            var link = new NTransform();
            foreach (var part in _model?.Models ?? new List<InstrumentModelData>())
            {
                link = link * part.InitialTransform;
                _linkTransforms.Add(link);
                _cadToBaseTransforms.Add(link * part.ShiftTransform);
            }
        }

        public IList<NTransform> GetLinkTransforms() => _linkTransforms.ToList();

        public IList<NTransform> GetCADToBaseTransforms() => _cadToBaseTransforms.ToList();
    }
}
