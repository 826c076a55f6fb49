/*
 * Adds an alignment for a set of instruments from scripting, then sets that alignment active or
 * inactive according to the caller's flag. Do runs in a fixed order. It refuses locked
 * instruments, then gives up quietly on missing input. Next it saves a copy of each instrument's
 * transform and builds the alignment through AddNewAlignment. Undo puts back the saved transforms,
 * but only when none of the instruments has any alignment left after the base undo has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Instruments;

public class AddAlignmentCommandForScripting : CommandWithToyResult<Alignment>, ICreateFeatureThatMightNeedToBeGrouped
{
	/// <summary>
	/// One logger shared by every instance; Undo uses it to record when it restores transforms.
	/// </summary>
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AddAlignmentCommandForScripting");

	/// <summary>
	/// Filled by Do with a copy of each instrument's transform, taken before the alignment changes
	/// it. Undo reads it to put those transforms back.
	/// </summary>
	private readonly Dictionary<Instrument, NScalingTransform> _instrumentTransformsBeforeAlignmentAdded = new Dictionary<Instrument, NScalingTransform>();

	public override Exception CanExecuteException
	{
		// Returns a failure as soon as any instrument in AlignInstruments is locked. Do throws
		// this before it changes anything.
		get
		{
			if (!AlignInstruments.Any((Instrument t) => t.Locked))
			{
				return null;
			}
			return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
		}
	}

	public AddAlignmentCommandForScripting(IFacade facade, List<Instrument> instruments, AlignmentBehavior alignBehavior, bool setAsActive)
		: base(facade)
	{
		AlignInstruments = instruments;
		AlignmentBehavior = alignBehavior;
		SetActive = setAsActive;
	}

	public List<Instrument> AlignInstruments { get; }

	public Alignment AlignmentToy { get; private set; }

	public AlignmentBehavior AlignmentBehavior { get; }

	public bool SetActive { get; }

	public override string Description
	{
		get
		{
			return string.Format(Strings.Add__0_, AlignmentBehavior.DescriptiveName);
		}
		set
		{
		}
	}

	public override void Do(CancellationToken cancelToken = default(CancellationToken))
	{
		// The lock check comes first, so a locked instrument throws instead of only setting
		// LastResult to false.
		if (CanExecuteException != null)
		{
			throw CanExecuteException;
		}
		if (AlignmentBehavior == null)
		{
			LastResult = false;
			return;
		}
		if (AlignInstruments == null)
		{
			LastResult = false;
			return;
		}
		if (!AlignInstruments.Any())
		{
			LastResult = false;
			return;
		}
		// Dictionary.Add throws on a duplicate key, so each instrument must appear only once in
		// the list. A transform that is null is stored as null.
		foreach (Instrument alignInstrument in AlignInstruments)
		{
			_instrumentTransformsBeforeAlignmentAdded.Add(alignInstrument, alignInstrument?.InstTrans?.MakeCopy());
		}
		// The returned cubby holds the new alignment; it is cast to Alignment so it can be handed
		// to the nested set-active command.
		Toy scriptingAlignment = AddNewAlignment(cancelToken).GetToy();
		AlignmentToy = scriptingAlignment as Alignment;
		// SetActive decides whether the nested command makes the new alignment active or inactive.
		SetAlignmentActiveCommand setActiveCmd = new SetAlignmentActiveCommand(base.Facade, AlignmentToy, SetActive);
		DoNestedCommand(setActiveCmd, cancelToken);
		RequestDirtSweep();
	}

	public override void Undo()
	{
		// The base undo runs first, so the alignment is already gone when the remaining alignments
		// are counted.
		base.Undo();
		// The transforms are restored only when no instrument still has any alignment, since
		// another alignment may still be acting on that instrument.
		if (_instrumentTransformsBeforeAlignmentAdded.Any() && !AreAnyAlignmentsActiveForInstrument())
		{
			logger.Debug("Restoring instrument transform to transform before alignment was added.");
			// A Dictionary enumerates Keys and Values in the same order, so instruments[n] lines
			// up with transforms[n].
			List<Instrument> instruments = _instrumentTransformsBeforeAlignmentAdded.Keys.ToList();
			List<NScalingTransform> transforms = _instrumentTransformsBeforeAlignmentAdded.Values.ToList();
			base.Building.SetInstrumentTransforms(instruments, transforms);
		}
		RequestDirtSweep();
	}

	private Cubby AddNewAlignment(CancellationToken cancelToken)
	{
		// The analytics key is looked up from the behaviour's runtime type name. Analytics may be
		// null, and then a null key is signalled.
		string alignmentBehavior = AlignmentBehavior.GetType().Name;
		string analyticsKey = Analytics?.GetAlignmentAnalyticsKey(alignmentBehavior);
		SignalAnalytics(analyticsKey);
		// The name is the descriptive name with the digit 1 appended, so "Name" becomes "Name1".
		Cubby alignmentContainer = Building.AddAlignment(AlignmentBehavior.DescriptiveName + 1, null, AlignmentBehavior);
		AddToUndo(alignmentContainer, cancelToken);
		Alignment alignment = (Alignment)alignmentContainer.GetToy();
		// Frame-to-frame alignments also get a frame construction in the alignment's input bucket.
		// It is registered for undo just like the alignment.
		if (AlignmentBehavior is AlignmentFrameToFrame)
		{
			Cubby frameContainer = Building.AddConstruction(alignment.GetActualInputBucket(), Strings.Frame, new FrameWizardBehavior(), -1);
			AddToUndo(frameContainer, cancelToken);
		}
		// This check always passes when reached from Do, because Do has already returned on an
		// empty list.
		if (AlignInstruments.Any())
		{
			SetInstrumentForAlignmentCommand cmd = new SetInstrumentForAlignmentCommand(base.Facade, alignment, AlignInstruments);
			DoNestedCommand(cmd, cancelToken);
		}
		return alignmentContainer;
	}

	/// <summary>
	/// Returns true when at least one of AlignInstruments still has an alignment in the building.
	/// It does not check whether that alignment is active. A null or empty list gives false.
	/// </summary>
	private bool AreAnyAlignmentsActiveForInstrument()
	{
		HashSet<Instrument> distinctAlignments = new HashSet<Instrument>();
		if (AlignInstruments != null && AlignInstruments.Any())
		{
			List<Instrument> instrumentsWithAlignments = AlignInstruments.Where((Instrument i) => base.Facade.Building.GetAlignmentsForInstrument(i).Any()).ToList();
			if (instrumentsWithAlignments.Any())
			{
				instrumentsWithAlignments.ForEach(delegate(Instrument i)
				{
					distinctAlignments.Add(i);
				});
			}
		}
		return distinctAlignments.Any();
	}

	/// <summary>
	/// Files the created alignment under the Alignments group node.
	/// </summary>
	public GroupNodeName GroupType => GroupNodeName.Alignments;
}
