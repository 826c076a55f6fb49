/*
 * Lets prompt steps share a construction without keeping it alive. Toy returns null before any
 * SetToy call or once the weakly held construction is collected, and Behavior calls its delegate
 * on every read.
 */
using System;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting;

public class ConstructionHolder
{
	private readonly Func<ConstructionBehavior> _behavior;
	private WeakReference<Construction> _toy;

	public ConstructionHolder(Func<ConstructionBehavior> behavior)
	{
		_behavior = behavior;
	}

	public void SetToy(Construction toy)
	{
		_toy = new WeakReference<Construction>(toy);
	}

	public Construction Toy
	{
		get
		{
			if (_toy != null)
			{
				_toy.TryGetTarget(out Construction toy);
				return toy;
			}
			return null;
		}
	}

	public ConstructionBehavior Behavior => _behavior();
}
