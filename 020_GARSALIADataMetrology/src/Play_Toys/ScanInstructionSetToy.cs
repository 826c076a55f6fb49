/*
 * Holds two lists of scan action parameters, one named for ATS600 and one for ATS800, and picks
 * between them by the instrument stored in a child InputBucket. ScanInstructionToy entries live in
 * a second child bucket and are gathered through any containers. Both buckets come from
 * MakePrescribedChild on first request. The two lists are fixed at construction and saved after
 * the base state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("ScanInstructionSetToy", 1)]
	public class ScanInstructionSetToy : MetrologyBuildingToy, IUpdateWhenWalked
	{
		public ScanInstructionSetToy(List<IActionParameter> ats600Params, List<IActionParameter> ats800Params)
		{
			ScanParametersATS600 = ats600Params;
			ScanParametersATS800 = ats800Params;
		}

		/// <summary>
		/// Setting works only while no instrument is stored; see SetInstrument.
		/// </summary>
		public Instrument Instrument
		{
			get => GetInstrument();
			set => SetInstrument(value);
		}

		public List<IActionParameter> ScanParametersATS600 { get; }
		public List<IActionParameter> ScanParametersATS800 { get; }

		[CanBeNull]
		public List<IActionParameter> ScanParameters
		{
			get
			{
				// No instrument gives null rather than either list.
				if (Instrument == null)
					return null;

				// This is a case-sensitive substring test: an InstId such as "ATS800-1" selects
				// the ATS800 list, while "ats800" or any other id selects the ATS600 list.
				if (!Instrument.InstId.Contains("ATS800"))
					return ScanParametersATS600;

				return ScanParametersATS800;
			}
		}


		public Instrument GetInstrument()
		{
			// Reads the first child of the instrument bucket; an empty bucket gives null, and a
			// first child that is not an Instrument makes the cast throw.
			return (Instrument)GetInstrumentBucket().Children.FirstOrDefault()?.GetToy();
		}

		public InputBucket GetInstrumentBucket()
		{
			return (InputBucket)(GetPrescribedChildOrAdd(PrescribedChild.InputBucket_Instrument)).Data;
		}

		private void SetInstrument(Instrument newInstrument)
		{
			// Only one instrument may be set; a second set throws instead of replacing the first.
			if (GetInstrument() != null) throw new InvalidOperationException();

			var oldInstBucket = GetInstrumentBucket();

			var newCubby = new Cubby(newInstrument, PrescribedChild.Default);
			oldInstBucket.AddChild(newCubby);
		}

		public InputBucket GetScanInstructionsBucket()
		{
			return (InputBucket)GetPrescribedChildOrAdd(PrescribedChild.InputBucket_ScanInstructions).Data;
		}

		public IEnumerable<ScanInstructionToy> GetScanInstructions()
		{
			// Also drills into container children, so instructions grouped inside containers are
			// included.
			return GetScanInstructionsBucket().GetChildToysOfTypeAndDrillContainers<ScanInstructionToy>();
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.InputBucket_Instrument || pc == PrescribedChild.InputBucket_ScanInstructions)
			{
				return AddPrescribedChild(new InputBucket(), pc);
			}
			return base.MakePrescribedChild(pc);
		}

		protected ScanInstructionSetToy(BlurSerializer s) : base(s)
		{
			// The read order must match Serialize: base state, then the ATS600 list, then the
			// ATS800 list only for schema 1 or later.
			var savedSchema = s.GetSavedSchema(this);
			ScanParametersATS600 = s.ReadObjectList<IActionParameter>();

			// Data saved at schema 0 has no ATS800 list, so the list starts empty rather than
			// null.
			if (savedSchema >= 1)
			{
				ScanParametersATS800 = s.ReadObjectList<IActionParameter>();
			}
			else
				ScanParametersATS800 = [];
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			// Both lists are always written, so saved data takes the schema 1 layout.
			s.WriteObjects(ScanParametersATS600);
			s.WriteObjects(ScanParametersATS800);
		}
	}
}
