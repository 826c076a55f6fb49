/*
 * Holds state shared between the datum-alignment steps: the chosen feature, and a delegate that
 * yields the alignment being edited.
 */
using System;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting.DatumAlignment;

public class WorkflowInformation
{
	public IGDTBucket FeatureWithChecks { get; set; }

	/// <summary>
	/// The delegate is run on every read; the alignment itself is not stored.
	/// </summary>
	public Alignment DatumAlignment => _getDatumAlignment();

	private readonly Func<Alignment> _getDatumAlignment;
	public WorkflowInformation(Func<Alignment> getDatumAlignment)
	{
		_getDatumAlignment = getDatumAlignment;
	}
}
