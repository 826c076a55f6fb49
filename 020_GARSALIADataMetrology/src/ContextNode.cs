/*
 * Abstract node that, once its required children are made, carries two prescribed cubbies: a
 * "Metrology Data" node under MetrologyDataWrapper and a "Measurement Order" play list under
 * PlayList. DataNode and PlayList look these up by tag, so they depend on MakeRequiredChildren
 * having run first.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;



namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Provides a toy that hosts a metrology data node and a measurement order.
    /// </summary>
    [GARSALIA.Core.Blur("ContextNode", 0)]
    public abstract class ContextNode : Node
    {
        #region Constructor

        protected ContextNode() : base(true)
        {
        }

        #endregion Constructor

        #region Blur Serialization

        protected ContextNode(BlurSerializer s) : base(s) { }

        #endregion Blur Serialization

        protected override bool CanBeExcludedFromPath => true;

        public override void MakeRequiredChildren()
        {
            base.MakeRequiredChildren();
            AddChild(new Cubby(new Node(false) { Name = "Metrology Data" }, PrescribedChild.MetrologyDataWrapper), true, true);
            AddChild(new Cubby(new PlayList() { Name = "Measurement Order" }, PrescribedChild.PlayList), true, true);
        }

        /// <summary>
        /// The direct cast throws if the cubby holds a toy of another type, while a null toy gives
        /// null.
        /// </summary>
        public Node DataNode { get => (Node)GetPrescribedChildsToy(PrescribedChild.MetrologyDataWrapper); }

        public PlayList PlayList { get => (PlayList)GetPrescribedChildsToy(PrescribedChild.PlayList); }
    }
}
