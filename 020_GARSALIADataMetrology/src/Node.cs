/*
 * Models a node that can be the output of a computable (MyComputable) and a drillable container,
 * saving that link plus whether it holds its inputs or outputs. Users can duplicate it only while
 * no computable owns it.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
namespace GARSALIA.Data.Metrology
{

[Blur("Node", 1)]
public class Node : MetrologyBuildingToy, IDrillableContainer, ICanBeComputableOutput
{
	public IComputable MyComputable { get; set; }

	/// <summary>
	/// if holdsInputsOrOutputs is false,
	/// then this node does not hold its inputs and outputs.
	/// </summary>
	public Node(bool holdsInputsOrOutputs = true)
	{
		HoldsInputsOrOutputs = holdsInputsOrOutputs;
	}

	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(MyComputable);
		s.Write(HoldsInputsOrOutputs);
	}

	protected Node(BlurSerializer s) : base(s)
	{
		var schema = s.GetSavedSchema(typeof(Node));
		MyComputable = (IComputable)s.ReadObject();
		// Reads must follow the Serialize order: computable first, then the flag. Schema 0 data
		// has no flag, so ReadBool is skipped and the value defaults to true.
		HoldsInputsOrOutputs = schema <= 0 || s.ReadBool();
	}

	/// <inheritdoc cref="MetrologyBuildingToy.CanBeDuplicatedByUser"/>
	public override bool CanBeDuplicatedByUser=> MyComputable == null;

	/// <inheritdoc cref="MetrologyBuildingToy.CanBeDuplicatedAsChild"/>
	public override bool CanBeDuplicatedAsChild => true;

	/// <summary>
	/// Only excluded when its first holder is tagged GDTChecks and its parent is a ContextNode.
	/// </summary>
	protected override bool CanBeExcludedFromPath => GetFirstHolderOfMe()?.ChildTag == PrescribedChild.GDTChecks && GetParent() is ContextNode;
	
	public bool HoldsInputsOrOutputs { get; set; }

}
}
