/*
 * Defines the root of a building's tree: a cubby and toy that can never be deleted, add nothing to
 * descriptions, and whose toy keeps a reference to its building. Both types are registered for
 * Blur serialization. The toy writes the building after its base data and reads it back in the
 * same order. The root toy also manages prescribed branches: before a tag is given to a holder,
 * whatever child GetPrescribedChild returns for that tag is reset to unprescribed.
 */
using GARSALIA.Core;
using System.Collections.Generic;

namespace GARSALIA.Data.Framework {
    [Blur("RootCubby", 0)]
    public class RootCubby : Cubby {
        /// <summary>
        /// Deserialization constructor; the attached toy is restored by the base class from the
        /// stream.
        /// </summary>
        protected RootCubby(BlurSerializer s) : base(s) { }

        /// <summary>
        /// The root cubby is itself unprescribed and creates its own root toy for the building.
        /// </summary>
        public RootCubby(Building bld) : base(PrescribedChild.Unprescribed) {
            AttachToy(new RootToy(bld));
        }

        /// <summary>
        /// Deletion is refused regardless of whether a parent deletion is pending.
        /// </summary>
        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false) {
            return DeleteQueryResultType.BlockedNonDeletable;
        }

        protected override bool AddDescription(Stack<string> strings) {
            return false;
        }
    }

    [Blur("RootToy", 0)]
    public class RootToy : Toy, IDrillableContainer {
        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false) {
            return DeleteQueryResultType.BlockedNonDeletable;
        }

        /// <summary>
        /// The building must be written after the base data, matching the read order in the
        /// protected constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            base.Serialize(s);
            s.Write(ParentBuilding);
        }

        protected RootToy(BlurSerializer s)
            : base(s) {
            ParentBuilding = (Building)s.ReadObject();
        }

        public RootToy(Building bld) {
            ParentBuilding = bld;
            // Every root toy starts with this fixed name.
            Name = "ROOT";
        }

        public Building ParentBuilding { get; }

        protected override bool AddDescription(Stack<string> strings) {
            return false;
        }
        
        /// <summary>
        /// Adds a new child cubby tagged with pc that holds the toy; the toy's name may be changed
        /// to avoid a sibling clash.
        /// </summary>
        public void MakePrescribedBranch(PrescribedChild pc, Toy toPrescribe) {
            ClearPrescribedBranch(pc);
            var newCubby = new Cubby(toPrescribe, pc);
            AddChildAugmentToyNameIfNeeded(newCubby);
        }

        /// <summary>
        /// Retags the toy's first holder in place instead of adding a cubby, so the toy is not
        /// moved.
        /// </summary>
        public void ChangePrescribedBranch(PrescribedChild pc, Toy toPrescribe) {
            ClearPrescribedBranch(pc);
            toPrescribe.GetFirstHolderOfMe().ChildTag = pc;
        }
        
        /// <summary>
        /// If no child currently carries the tag, nothing changes.
        /// </summary>
        private void ClearPrescribedBranch(PrescribedChild pc) {
            var prescribedChild = GetPrescribedChild(pc);
            if (prescribedChild != null) {
                prescribedChild.ChildTag = PrescribedChild.Unprescribed;
            }
        }

        /// <summary>
        /// The root toy reports that it holds no inputs or outputs.
        /// </summary>
        public bool HoldsInputsOrOutputs => false;
    }
}
