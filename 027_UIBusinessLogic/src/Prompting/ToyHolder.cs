/*
 * A mutable box that lets prompt steps share one toy by reference.
 */
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Prompting;

public class ToyHolder<TType> where TType : Toy
{
	public TType Toy { get; set; }
}
