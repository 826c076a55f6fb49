/*
 * Translates between a GDT datum-assignment command and the scriptable properties FeatureName,
 * CheckType, DatumLabel and DatumType. OnSetThisFromCommand reads a recorded AddGDTDatumCommand
 * into those properties. OnGetCommandFromThis goes the other way: it gathers the feature's checks
 * of the named type, can narrow them by tolerance, looks up the labelled datum, and builds the
 * command for the chosen order. HarvestResults then marks the feature's holder dirty and requests
 * a sweep. Both directions pair PrescribedChild 22, 23 and 24 with Primary, Secondary and
 * Tertiary.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using System.ComponentModel;
using System.Linq.Expressions;
using UI.Interfaces.Data;
namespace BrasaVel.Actions.GDT
{
	/// <summary>
	///     Set Datum Label
	/// </summary>
	[Category("GDT")]
	[ExposeToScripting(Description = "Set Datum Label.  Primary, Secondary and Tertiary must be set separately.")]
	public class IN_AddDatumToCheck : ScriptingCommandWithFacade<AddGDTDatumCommand>	//see AddGDTDatumCommand
	{
		/// <summary>
		///     Default Ctor
		/// </summary>
		public IN_AddDatumToCheck()
		{
		}

		/// <summary>
		///     Ctor with args so that property editor works
		/// </summary>
		/// <param name="featureName"></param>
		/// <param name="checkType"></param>
		/// <param name="datumLabel"></param>
		/// <param name="datumType"></param>
		/// <param name="applyToAll"></param>
		/// <param name="tolToMatch"></param>
		public IN_AddDatumToCheck(string featureName, string checkType, string datumLabel, string datumType, bool applyToAll = true, double tolToMatch = 0)
		{
			FeatureName = featureName;
			CheckType = checkType;
			DatumLabel = datumLabel;
			DatumType = datumType;
			ApplyToAll = applyToAll;
			ToleranceToMatch = tolToMatch;
		}

		/// <summary>
		/// Feature that owns the check
		/// </summary>
		[ToyInput("Feature parent for check(s)", typeof(IGDTBucket), ExcludeFromValidation = true)]
		public string FeatureName { get; set; }

		/// <summary>
		///		GDT Check type
		/// </summary>
		[Input("Datum Check type", 1, ExcludeFromValidation = true)]
		public string CheckType { get; set; }

		/// <summary>
		///		Datum Label
		/// </summary>
		[Input("Datum label.  If 'None', will remove datum if already set.", 2, true, "None", ExcludeFromValidation = true)]
		public string DatumLabel { get; set; }

		/// <summary>
		///		Primary, Secondary or Tertiary datum
		/// </summary>
		[EnumInput("Primary, Secondary or Tertiary datum", typeof(GDTDatumOrder), 3, ExcludeFromValidation = true)]
		public string DatumType { get; set; }

		/// <summary>
		///		Apply to all checks of matching type on this feature?
		/// </summary>
		[Input("Apply Datum Label to all checks of matching type.", 4, false, "True", ExcludeFromValidation = true)]
		public bool ApplyToAll { get; set; } = true;

		/// <summary>
		///		Number to match tolerance if match all is false
		/// </summary>
		[Input("Check Tolerances to Match if multiples found and ApplyToAll is False.", 5, false, "0.0", ExcludeFromValidation = true)]
		public double ToleranceToMatch { get; set; }

		protected override void OnSetThisFromCommand(AddGDTDatumCommand cmd)
		{
			// FeatureName is the path of the first check's bucket holder. The null-conditional
			// chain leaves it null when there is no first check or no holder.
			var chk = cmd.CheckToys.FirstOrDefault();
			FeatureName = ((MetrologyBuildingToy?)chk?.GetFirstGDTBucketHolder())?.GetPath();
			CheckType = cmd.CheckToys.First().DescriptiveName;

			ICanBeDatum? outPrimaryDatum = null;
			// All three branches read cmd.PrimaryReferenceDatum. DatumBucket only decides which
			// order of existing datums the value is compared against and which DatumType name is
			// recorded.
			if (cmd.DatumBucket == (PrescribedChild)22)
			{
				outPrimaryDatum = cmd.PrimaryReferenceDatum;

				if (outPrimaryDatum != null)
				{
					// If any check already holds this same datum at this order, IgnoreCommand is
					// set and the method returns before the base call, leaving DatumLabel and
					// DatumType unchanged.
					var lfPrimchecks = cmd.CheckToys.Where(c => c.HasPrimaryDatums).ToList();
					foreach (var ch in lfPrimchecks)
					{
						var (dat, _) = ch.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Primary);
						if (outPrimaryDatum == dat)
						{
							this.IgnoreCommand = true;
							return;
						}
					}
					DatumLabel = outPrimaryDatum.DatumLabel;
				}
				else
				{
					// A null label round-trips as no datum: OnGetCommandFromThis then builds the
					// command with a null datum, which removes the label as the DatumLabel input
					// describes.
					DatumLabel = null;
				}

				DatumType = nameof(GDTDatumOrder.Primary);
			}
			if (cmd.DatumBucket == (PrescribedChild)23)
			{
				var sd = cmd.PrimaryReferenceDatum;
				if (sd != null)
				{
					var lfSecChecks = cmd.CheckToys.Where(c => c.HasSecondaryDatums).ToList();
					foreach (var ch in lfSecChecks)
					{
						var (dat, _) = ch.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Secondary);
						if (sd == dat)
						{
							this.IgnoreCommand = true;
							return;
						}
					}
					DatumLabel = sd.DatumLabel;
				}
				else
				{
					DatumLabel = null;
				}

				DatumType = nameof(GDTDatumOrder.Secondary);
			}
			if (cmd.DatumBucket == (PrescribedChild)24)
			{
				var td = cmd.PrimaryReferenceDatum;
				if (td != null)
				{
					var lfSecChecks = cmd.CheckToys.Where(c => c.HasTertiaryDatums).ToList();
					foreach (var ch in lfSecChecks)
					{
						var (dat, _) = ch.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Tertiary);
						if (td == dat)
						{
							this.IgnoreCommand = true;
							return;
						}
					}
					DatumLabel = td.DatumLabel;
				}
				else
				{
					DatumLabel = null;
				}

				DatumType = nameof(GDTDatumOrder.Tertiary);
			}

			base.OnSetThisFromCommand(cmd);
		}

		protected override AddGDTDatumCommand OnGetCommandFromThis()
		{
			// Parse resolves FeatureName to the feature's bucket. The check type is then matched
			// by exact, case-sensitive comparison of CheckType with each check's DescriptiveName.
			InputValidator.Parse<IGDTBucket>(() => FeatureName, out var featBucket);

			var checksOfMatchingType = new List<GDTCheckToy>(featBucket.GetGDTBucket().Children.OfType<Cubby>()
				.Where(c => c.GetToy() is GDTCheckToy && CheckType == ((GDTCheckToy)c.GetToy()).DescriptiveName)
				.Select(cub => (GDTCheckToy)cub.GetToy()));

			if (!ApplyToAll)
			{
				// With ApplyToAll false, only checks whose tolerance matches ToleranceToMatch in
				// the current length and angle units are kept. For example, three checks of the
				// type with two matching gives a warning and two kept checks, while zero matching
				// throws.
				var ix = ScriptableObject.MatchCheckToTolerance(CurrentFacade, checksOfMatchingType, ToleranceToMatch, this.LengthUnit, this.AngleUnit);

				if (!ix.Any())
				{
					throw new ScriptCommandException($"No GDT checks matching {CheckType} type found matching Tolerance {ToleranceToMatch} for feature {FeatureName}", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
				if (ix.Count != checksOfMatchingType.Count)
				{
					AddWarning($"Some GDT checks were not modified because their tolerances did not match Tolerance {ToleranceToMatch}");
				}

				// The list is refilled in place, so later code uses the narrowed set without
				// tracking a second variable.
				checksOfMatchingType.Clear();
				checksOfMatchingType.AddRange(ix);
			}

			GeometryConstruction? datum = null;
			// A blank or whitespace label skips the lookup and passes a null datum. Otherwise the
			// first GeometryConstruction anywhere in the building whose DatumLabel equals the
			// given text exactly is used, and a failed lookup is a script failure.
			if (!string.IsNullOrWhiteSpace(DatumLabel))
			{
				datum = this.CurrentBuilding.DataNode.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>()
					.FirstOrDefault(gc => gc.DatumLabel != null && gc.DatumLabel.Equals(this.DatumLabel));
				if (datum == null)
				{
					throw new ScriptCommandException("Datum '" + DatumLabel + "' was not found on a feature.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
			}

			// DatumType must parse as a GDTDatumOrder name, which is the form OnSetThisFromCommand
			// writes with nameof.
			InputValidator.Parse<GDTDatumOrder>(() => DatumType, out Enum e);
			var myType = (GDTDatumOrder)e;



			// Each case uses the same order-to-PrescribedChild pairing read back in
			// OnSetThisFromCommand. If the parsed value is none of the three, cmd stays null.
			AddGDTDatumCommand cmd = null;
			switch (myType)
			{
				case GDTDatumOrder.Primary:
					cmd = new AddGDTDatumCommand(this.CurrentFacade, datum, null, (PrescribedChild)22, checksOfMatchingType);
					break;
				case GDTDatumOrder.Secondary:
					cmd = new AddGDTDatumCommand(this.CurrentFacade, datum, null, (PrescribedChild)23, checksOfMatchingType);
					break;
				case GDTDatumOrder.Tertiary:
					cmd = new AddGDTDatumCommand(this.CurrentFacade, datum, null, (PrescribedChild)24, checksOfMatchingType);
					break;
			}

			return cmd;
		}

		protected override void HarvestResults()
		{
			if (_command == null)
			{
				return;
			}
			InputValidator.Parse<IGDTBucket>(() => FeatureName, out var featBucket);
			// The feature's first holder is marked dirty and a sweep is demanded so that results
			// depending on the changed datums are recomputed. Nothing is done when no command was
			// produced.
			CurrentFacade.Building.ComputeEngine.MarkDirty(((Toy)featBucket).GetFirstHolderOfMe(), false);
			CurrentFacade.DemandSweep();
		}

		[AutoComplete]
		public static AutoCompleteItems? AutoCompleteSource(IFacade facade, string propertyName)
		{
			// The offered names match the GDTDatumOrder members that OnGetCommandFromThis parses.
			// Every other property gets no suggestions.
			if (propertyName == "DatumType")
			{
				var bitems = new AutoCompleteItem(typeof(string));
				bitems.Add(new ValueDetail() { Value = "Primary", Description = "Primary" });
				bitems.Add(new ValueDetail() { Value = "Secondary", Description = "Secondary" });
				bitems.Add(new ValueDetail() { Value = "Tertiary", Description = "Tertiary" });
				return new AutoCompleteItems { bitems };
			}

			return null;
		}
	}
}
