using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// The edge of the toy tree: sits between a parent thing and the toy it holds, and carries the
    /// prescribed role (<see cref="ChildTag"/>) the toy has for that parent.
    /// </summary>
    [Blur("Cubby", 0)]
    public class Cubby : Thing
    {
        public Cubby(PrescribedChild pc = PrescribedChild.Unprescribed)
        {
            ChildTag = pc;
        }

        public Cubby(Toy toy, PrescribedChild pc = PrescribedChild.Unprescribed) : this(pc)
        {
            AttachToy(toy, false, false);
        }

        protected Cubby(BlurSerializer s) : base(s)
        {
            Parent = (Thing)s.ReadObject();
            ChildTag = s.Read<PrescribedChild>();
            Data = (Toy)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Parent);
            s.Write(ChildTag);
            s.Write(Data);
        }

        /// <summary>The toy held; set directly only by code that also fixes the toy's holder list.</summary>
        public Toy Data { get; set; }

        public Thing Parent { get; set; }

        public PrescribedChild ChildTag { get; set; }

        /// <summary>Cubbies in which one toy may sit at several places of one path.</summary>
        public virtual bool DoesCubbyAllowSelfNesting => false;

        public override Toy GetToy() => Data;

        public override Thing GetParent() => Parent;

        public override IList<Thing> GetWhoHoldsMe() => Parent == null ? new List<Thing>() : new List<Thing> { Parent };

        public override Thing GetNextThingUpTree() => Parent;

        /// <summary>The cubby's own children followed by the children of its toy.</summary>
        public override IList<Cubby> GetChildren()
        {
            if (Data == null) return Children;
            if (Children.Count == 0) return Data.GetChildren();
            return Children.Concat(Data.GetChildren()).ToList();
        }

        public override Cubby FindChild(string name, int index = 0)
        {
            var matches = GetChildren().Where(cub => string.Compare(cub.GetToy()?.Name, name, StringComparison.OrdinalIgnoreCase) == 0).ToList();
            return index < matches.Count ? matches[index] : null;
        }

        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false)
        {
            return Data?.CanBeDeleted(isParentDeletePending) ?? DeleteQueryResultType.Allowed;
        }

        public bool AmIFirstHolderOfToy() => Data != null && Data.GetFirstHolderOfMe() == this;

        public bool AmIOnlyHolderOfToy() => Data != null && Data.WhoHoldsMe.Count == 1 && Data.WhoHoldsMe.Contains(this);

        /// <summary>True when the toy is a result of a computable rather than an independent toy.</summary>
        public bool IsOutputFromIComputable()
        {
            if (Data is ICanBeComputableOutput { MyComputable: not null } output && output.MyComputable != Data) return true;
            var holder = Data?.GetFirstHolderOfMe() ?? this;
            return holder.Parent?.GetToy() is IComputable comp && holder.ChildTag != PrescribedChild.Unprescribed
                && (comp.GetPrescribedOutputs()?.Contains(holder.ChildTag) ?? false);
        }

        /// <summary>
        /// Puts the toy in this cubby (releasing any toy held before). When the cubby is in a building,
        /// a first holder attaches the toy and its subtree, listeners are told and the change is computed.
        /// </summary>
        public void AttachToy(Toy toy, bool notify = true, bool markDirty = true)
        {
            if (toy == Data) return;
            var bld = GetBuilding();
            if (Data != null) DetachToy(notify, bld);
            if (toy == null) return;

            Data = toy;
            toy.whoHoldsMe.Add(this);
            if (bld == null) return;

            bool first = AmIFirstHolderOfToy();
            if (first)
            {
                toy.OnToyAttachedToBuilding(bld);
                for (int i = 0; i < toy.Children.Count; i++) toy.OnCubbyInserted(bld, toy.Children[i], i);
            }
            if (notify) bld.AddNotificationToQueue(new ToyAttachedToCubby(this, toy, Parent?.Children.IndexOf(this) ?? -1, first));
            if (markDirty) bld.ComputeEngine.MarkDirty(this);
        }

        /// <summary>Lets go of the toy; the cubby stays where it is, empty. A last holder also detaches the toy's subtree unless told not to.</summary>
        public void DetachToy(bool notify = true, Building bld = null, bool detachDescendents = true)
        {
            var toy = Data;
            if (toy == null) return;
            toy.DisconnectFromCubby(this, Parent, bld ?? GetBuilding(), notify, detachDescendents);
            Data = null;
        }

        /// <summary>
        /// Swaps the held toy for another. The action says what happens to the old toy's children:
        /// moved to the new toy, or left with the old one.
        /// </summary>
        public void ReplaceToy(Toy newToy, bool notify = true, ToySwapChildrenAction toySwapChildrenAction = ToySwapChildrenAction.DoNothing)
        {
            var oldToy = Data;
            if (oldToy == newToy) return;
            var bld = GetBuilding();
            if (oldToy != null)
            {
                if (newToy != null && toySwapChildrenAction is ToySwapChildrenAction.ReplaceNewWithOld or ToySwapChildrenAction.TransferThemToNew
                        or ToySwapChildrenAction.MoveChildren or ToySwapChildrenAction.Move or ToySwapChildrenAction.AddChildrenToNewToy
                        or ToySwapChildrenAction.SetReplacementChildrenToMatchOriginal or ToySwapChildrenAction.ReplaceChildrenInAllHolders)
                {
                    foreach (var child in oldToy.Children.ToList())
                    {
                        oldToy.RemoveChild(child, notify);
                        newToy.AddChild(child, false, false);
                    }
                }
                oldToy.DisconnectFromCubby(this, Parent, bld, notify, toySwapChildrenAction is ToySwapChildrenAction.DetachFromOld
                    or ToySwapChildrenAction.DropChildren or ToySwapChildrenAction.DestroyChildren or ToySwapChildrenAction.JustDeleteTheChildren);
                Data = null;
            }
            AttachToy(newToy, notify);
        }

        /// <summary>Puts the new toy in every cubby that holds this cubby's toy.</summary>
        public void ReplaceToyKeepingExistingHolders(Toy newToy, ToySwapChildrenAction action = ToySwapChildrenAction.DetachFromOld)
        {
            var bld = GetBuilding();
            if (Data == null) AttachToy(newToy);
            else if (bld != null) bld.ReplaceToyKeepingExistingHolders(Data, newToy, action);
            else foreach (var holder in Data.WhoHoldsMe.GetCopy()) holder.ReplaceToy(newToy, false, action);
        }

        /// <summary>Takes the cubby out of its parent's child list and forgets the parent.</summary>
        public bool RemoveFromParent(bool notify = true)
        {
            var removed = Parent?.RemoveChild(this, notify) ?? false;
            Parent = null;
            return removed;
        }

        public DeletedCubbyInfo GetDeletionInfo() => new DeletedCubbyInfo(this);

        protected override bool AddDescription(Stack<string> descr)
        {
            descr.Push(Data == null ? $"[{ChildTag}] (empty)" : Data.Name);
            descr.Push("/");
            return true;
        }

        internal override IComputable GetFirstComputableForWhichIAmAnInputInternal(RecursionSafetyFast rs, Thing previousThing)
        {
            if (Parent == null || rs.HaveBeenHereBefore(this)) return null;
            var comp = Parent.GetFirstComputableForWhichIAmAnInputInternal(rs, this);
            rs.Pop(this);
            return comp;
        }

        internal override void GetPathsToRootInternal(List<List<Cubby>> accumulatedPaths, List<Cubby> currentPath)
        {
            if (currentPath.Contains(this)) return;
            currentPath.Add(this);
            if (Parent is RootToy || Parent is RootCubby) accumulatedPaths.Add(currentPath);
            else Parent?.GetPathsToRootInternal(accumulatedPaths, currentPath);
        }

        internal override bool IsToyInPathsToRootInternal(Toy toy, RecursionSafetyFast rs)
        {
            if (Parent == null || rs.HaveBeenHereBefore(this)) return false;
            var found = Parent.IsToyInPathsToRootInternal(toy, rs);
            rs.Pop(this);
            return found;
        }
    }
}
