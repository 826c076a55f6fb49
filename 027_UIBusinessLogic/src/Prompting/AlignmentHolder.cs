/*
 * Shared state passed between alignment prompt steps. It carries the instrument holder and the
 * alignment, which AddAlignmentStep sets. The behavior is read through a function on every access
 * rather than stored.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class AlignmentHolder
    {
        private readonly Func<AlignmentBehavior> _behavior;

        public ToyHolder<Instrument> InstrumentForAlignment { get; }

        public AlignmentHolder(Func<AlignmentBehavior> behavior, ToyHolder<Instrument> instrumentForAlignment)
        {
            InstrumentForAlignment = instrumentForAlignment;
            _behavior = behavior;
        }

        public Alignment Alignment { get; set; }

        public AlignmentBehavior Behavior
        {
            get
            {
                // Invoked on each access, so callers see whatever behavior the function gives at
                // that moment.
                return _behavior();
            }
        }
    }
}
