using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace UI.BusinessLogic.Bindables.Components
{
	/// <summary>
	/// This class serves as an abstract bindable version of the GDT's DatumBucket that exists purely in the view, but act like a DatumBucket for the purpose of bindings.
	/// </summary>
	public class DatumAndMaterialModifierGDTWrapper : NonDimensionRefreshableGDTBase
	{
		/// <summary> All of the material modifiers as a list of the wrapper objects. </summary>
		private readonly List<MaterialModifierWrapperObject> _wrappedMatMods;
		/// <summary>
		/// All of the data the drop-down will need to encompass and show all the material modifiers.
		/// </summary>
		private ComboBoxSource<MaterialModifierWrapperObject> _gdtMatModOptions;

		/// <summary>
		/// All of the data a drop-down for primary datums will need to encompass.
		/// </summary>
		private ComboBoxSource<IDatumWrapperObject> _primarySelection;

		/// <summary>All of the primary datums in the building, converted to a list of datum toys, including a placeholder NONE item. </summary>
		private List<IDatumWrapperObject> _primaryWrappedDatums;

		/// <summary>
		/// All of the data a drop-down for secondary datums will need to encompass.
		/// </summary>
		private ComboBoxSource<IDatumWrapperObject> _secondarySelection;

		/// <summary>All of the secondary/tertiary datums in the building, converted to a list of datum toys, including a placeholder NONE item. </summary>
		private List<IDatumWrapperObject> _secondaryWrappedDatums;

		/// <summary>
		/// Initializes a new instance of the <see cref="DatumAndMaterialModifierGDTWrapper"/> class.
		/// </summary>
		/// <param name="facade"> Gives access to a variety of data services. </param>
		/// <param name="checkToys"> The GDT to create the wrapper around. </param>
		/// <param name="datumOrder">Asserts whether or not this datumwrapper is intended to be a primary or secondary / tertiary datum wrapper.</param>
		public DatumAndMaterialModifierGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> checkToys, GDTDatumOrder datumOrder)
			: base(facade, checkToys)
		{
			// Fills both datum lists before any selection property can run, because every getter
			// below searches them and expects the None entry to be present.
			SetupDatumWrappers();

			_wrappedMatMods = GetMatModifiers();

			// DatumOrder is set after the lists are built; nothing called during setup reads it,
			// but anything added to SetupDatumWrappers that needs it must follow this line.
			DatumOrder = datumOrder;
		}

		/// <summary> Gets the GDT datum order. </summary>
		public GDTDatumOrder DatumOrder { get; }

		/// <summary> Gets the prescribed child. (primary datum bucket or secondary datum bucket) </summary>
		private PrescribedChild GetPrescribedChild
		{
			get
			{
				if (DatumOrder == GDTDatumOrder.PrimaryDatum)
				{
					return PrescribedChild.GDTDatumBucketPrimary;
				}

				if (DatumOrder == GDTDatumOrder.SecondaryDatum)
				{
					return PrescribedChild.GDTDatumBucketSecondary;
				}

				if (DatumOrder == GDTDatumOrder.TertiaryDatum)
				{
					return PrescribedChild.GDTDatumBucketTertiary;
				}

				// Reached for Invalid or any other value, so commands built with it fail for a
				// wrapper made with Invalid.
				throw new IndexOutOfRangeException("Should be either primary, secondary, or tertiary..");
			}
		}

		#region Primary Datum Selection

		/// <summary>
		/// Gets the datum that is chosen as the primary datum.
		/// </summary>
		public IDatumWrapperObject SelectedPrimaryDatum
		{
			get
			{
				// Define yields null when the checks disagree, and the None wrapper when a check
				// has no datums; a datum outside the available list also comes back null and is
				// shown as Multiple.
				var primaryDatum =
					CheckToys
						.Define(checkToy => checkToy is null
							? null
							: checkToy.GetPrimaryAndSecondaryDatums(DatumOrder) switch
						{
							{ HasDatums: true } datumsRecord => _primaryWrappedDatums.FirstOrDefault(
								wrappedDatum => wrappedDatum.DatumToy == datumsRecord.PrimaryDatum),
							_ => _primaryWrappedDatums.First(wrappedDatum => wrappedDatum.DatumToy == null)
						});
				var multi = _primaryWrappedDatums.FirstOrDefault(w => w is MultiDatumWrapperObject);

				// Null means no single answer, so the Multiple placeholder is added on demand and
				// removed again once one value is shared; the list therefore changes as a side
				// effect of reading this getter.
				if (primaryDatum == null)
				{
					primaryDatum = multi;

					if (primaryDatum == null)
					{
						var toy = MultiDatumWrapperObject.Instance;
						// Multiple is a single shared instance, so adding it here is the same
						// object in every wrapper and list.
						_primaryWrappedDatums.Add(toy);
						primaryDatum = toy;
					}
				}
				else if (multi != null)
				{
					_primaryWrappedDatums.Remove(multi);
				}

				return primaryDatum;
			}
		}

		/// <summary>
		/// Gets the primary datum selection choices.
		/// </summary>
		[Refreshable]
		public ComboBoxSource<IDatumWrapperObject> PrimaryDatumSelection
		{
			get
			{
				// Built once and cached; the lambdas read the lists on each call, so rebuilding
				// the lists in SetupDatumWrappers is seen without recreating the source.
				return _primarySelection ??=
					new ComboBoxSource<IDatumWrapperObject>(
						Facade, () => _primaryWrappedDatums,
						() => SelectedPrimaryDatum,
						o => new AddGDTDatumCommand(Facade, o.DatumToy, SelectedSecondaryDatum.DatumToy, GetPrescribedChild, CheckToys)
					)
					{
						EnabledCheck = () => DatumsEnabled(CheckToys, DatumOrder)
					};
			}
		}

		/// <summary>
		/// Returns a boolean value depending on if the datums are enabled or not based on the CheckToys assigned, and the intended datum order (primary or secondary).
		/// </summary>
		/// <param name="checkToys">The GDT Check Toys provided..</param>
		/// <param name="order">The intended datum order.</param>
		/// <returns>Whether or not these datums are enabled or not.</returns>
		private static bool DatumsEnabled(IEnumerable<GDTCheckToy> checkToys, GDTDatumOrder order)
		{
			// Secondary needs every check to have a primary datum and tertiary needs every check
			// to have a secondary one, so an empty check list enables both, as All is true on
			// empty input.
			bool enabled;
			switch (order)
			{
				case GDTDatumOrder.PrimaryDatum:
					enabled = true;
					break;
				case GDTDatumOrder.SecondaryDatum:
					enabled = checkToys.All(checkToy => checkToy.HasPrimaryDatums);
					break;
				case GDTDatumOrder.TertiaryDatum:
					enabled = checkToys.All(checkToy => checkToy.HasSecondaryDatums);
					break;
				case GDTDatumOrder.Invalid:
					throw new InvalidOperationException("Should not be asking this method with Invalid as the GDTDatumOrder type.");
				default:
					throw new ArgumentOutOfRangeException(nameof(order));
			}
			return enabled;
		}

		#endregion

		#region Secondary Datum Selection

		/// <summary>
		/// Gets the datum that is chosen as the secondary datum.
		/// </summary>
		public IDatumWrapperObject SelectedSecondaryDatum
		{
			get
			{
				// Same rules as the primary getter, but it matches the second datum of the record,
				// and only when both are present.
				var secondaryDatum =
					CheckToys
						.Define(checkToy => checkToy is null
							? null
							: checkToy.GetPrimaryAndSecondaryDatums(DatumOrder) switch
						{
							{ HasPrimaryAndSecondaryDatums: true } d =>
								_secondaryWrappedDatums.FirstOrDefault(wrappedDatum => wrappedDatum.DatumToy == d.SecondaryDatum),
							_ => _secondaryWrappedDatums.First(wrappedDatum => wrappedDatum.DatumToy == null)
						});
				var multi = _secondaryWrappedDatums.FirstOrDefault(w => w is MultiDatumWrapperObject);

				if (secondaryDatum == null)
				{
					secondaryDatum = multi;

					if (secondaryDatum == null)
					{
						var toy = MultiDatumWrapperObject.Instance;
						_secondaryWrappedDatums.Add(toy);
						secondaryDatum = toy;
					}
				}
				else if (multi != null)
				{
					_secondaryWrappedDatums.Remove(multi);
				}

				return secondaryDatum;
			}
		}

		/// <summary>
		/// Gets the secondary datum selection choices.
		/// </summary>
		[Refreshable]
		public ComboBoxSource<IDatumWrapperObject> SecondaryDatumSelection
		{
			get
			{
				return _secondarySelection ??=
					new ComboBoxSource<IDatumWrapperObject>(
						Facade, () => _secondaryWrappedDatums,
						() => SelectedSecondaryDatum,
						o => new AddGDTDatumCommand(
							Facade, SelectedPrimaryDatum.DatumToy, o.DatumToy, GetPrescribedChild, CheckToys)
					)
					{
						EnabledCheck = () => SelectedPrimaryDatum?.DatumToy != null
					};
			}
		}

		#endregion

		#region Material Modification

		/// <summary>
		/// Always returns a list entry so the combo box can match it by reference; RFS stands in
		/// when a bucket has no modifier.
		/// </summary>
		private MaterialModifierWrapperObject MatModToy
		{
			get
			{
				var matModToy = CheckToys.Define(checkToy =>
				{
					var materialModifiers = new List<GDTMatModToy>();

					if (DatumOrder == GDTDatumOrder.PrimaryDatum)
					{
						// A check that is not a GeometryConstructionGDTCheck makes this cast
						// throw; a null check gives a null bucket instead.
						materialModifiers = RemoveMaterialModifiersFromDatumBucketCommand.GetMaterialModifiersFromThing(((GeometryConstructionGDTCheck)checkToy)?.GetDatumBucketPrimary());
					}

					if (DatumOrder == GDTDatumOrder.SecondaryDatum)
					{
						materialModifiers = RemoveMaterialModifiersFromDatumBucketCommand.GetMaterialModifiersFromThing(((GeometryConstructionGDTCheck)checkToy)?.GetDatumBucketSecondary());
					}

					if (DatumOrder == GDTDatumOrder.TertiaryDatum)
					{
						materialModifiers = RemoveMaterialModifiersFromDatumBucketCommand.GetMaterialModifiersFromThing(((GeometryConstructionGDTCheck)checkToy)?.GetDatumBucketTertiary());
					}

					var modifierSelected = materialModifiers?.FirstOrDefault()?.Mod ?? GDTMatMod.RFS;
					return _wrappedMatMods.FirstOrDefault(wrappedMatMod => wrappedMatMod.MatMod == modifierSelected);
				});

				// The blank entry, with no MatMod, is only kept while the checks disagree; it is
				// added and removed the same way as the Multiple datum.
				var defaultValue = _wrappedMatMods.FirstOrDefault(w => !w.MatMod.HasValue);

				if (matModToy == null)
				{
					if (defaultValue == null)
					{
						defaultValue = new MaterialModifierWrapperObject(null);
						_wrappedMatMods.Add(defaultValue);
					}

					return defaultValue;
				}

				if (defaultValue != null)
				{
					_wrappedMatMods.Remove(defaultValue);
				}

				return matModToy;
			}
		}

		/// <summary>
		/// Picking the blank entry gives no command, as it has no modifier to set.
		/// </summary>
		[Refreshable]
		public ComboBoxSource<MaterialModifierWrapperObject> GDTMatModOptions
		{
			get
			{
				return _gdtMatModOptions ??=
					new ComboBoxSource<MaterialModifierWrapperObject>(
						Facade, () => _wrappedMatMods,
						() => MatModToy,
						mod => mod.MatMod.HasValue ? new SetDatumsMaterialModifierCommand(Facade, mod.MatMod.Value, GetPrescribedChild, CheckToys) : null
					)
					{
						EnabledCheck = () => SelectedPrimaryDatum?.DatumToy != null || SelectedSecondaryDatum?.DatumToy != null
					};
			}
		}

		#endregion

		/// <summary> Gets a value indicating whether the check can check use the datum. </summary>
		public bool CanCheckUseDatum => CheckToys.Any() && CheckToys.All(GDTViewModel.GetCanCheckUseDatum);

		/// <summary>
		/// Gets the localized label for the datum order.
		/// </summary>
		public string DatumLabel => DatumOrder switch
		{
			GDTDatumOrder.Invalid => null,
			GDTDatumOrder.PrimaryDatum => Strings.Primary_Datum_s_,
			GDTDatumOrder.SecondaryDatum => Strings.Secondary_Datum_s_,
			GDTDatumOrder.TertiaryDatum => Strings.Tertiary_Datum_s_,
			_ => throw new ArgumentOutOfRangeException()
		};

		/// <summary>
		/// Manually refreshes this instance.
		/// </summary>
		public override void ProcessorRefresh()
		{
			// The lists are rebuilt before the base refresh so the refreshed combo sources read
			// the new datums.
			SetupDatumWrappers();
			base.ProcessorRefresh();

			RaisePropertyChanged(nameof(CanCheckUseDatum));
			RaisePropertyChanged(nameof(DatumLabel));
		}

		/// <summary>
		/// Setups the datum wrappers.
		/// </summary>
		private void SetupDatumWrappers()
		{
			// Datums that already hold a check are left out, so a check can never reference its
			// own owner as a datum.
			var currentHolders = CheckToys
				.Select(c=>c.GetFirstInstanceOfTypeInPathsToRoot<ICanBeDatum>())
				.ToList();

			// Only the first check's context is used; datums are filtered as if every check shared
			// it.
			var checkToyContext = CheckToys.FirstOrDefault()?.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();

			var datumWrapperObjects = Facade.WrappedDatumsMediator.AvailableDatumsForGDT
				.Where(datumWrapper =>
					!currentHolders.Contains(datumWrapper.DatumToy) &&
					Facade.Building.ThingIsInContext((Toy)datumWrapper.DatumToy, checkToyContext))
				.ToList();

			// None is added after filtering, so it is always offered even when no datum is
			// available.
			datumWrapperObjects.Add(NoneDatumWrapperObject.Instance);

			// The two lists are separate so that Multiple can be added to or removed from one
			// without touching the other.
			_primaryWrappedDatums = datumWrapperObjects.ToList().MakeCopy();
			_secondaryWrappedDatums = datumWrapperObjects.ToList().MakeCopy();
		}

		/// <summary>Gets all the material modifiers from the enum.</summary>
		/// <returns>A list of all the material modifiers as <see cref="MaterialModifierWrapperObject"/>s.</returns>
		public static List<MaterialModifierWrapperObject> GetMatModifiers()
		{
			// this is the list of all the GDTMatmods and their wrapper objects
			var ignoredMods = new[] { GDTMatMod.Invalid, GDTMatMod.AboutSpecifiedDatumElement };

			// For example, an enum of Invalid, MMC, LMC and RFS gives three wrappers; Invalid is
			// never offered, nor AboutSpecifiedDatumElement, which no wrapper names and nothing
			// makes.
			var allMatModValues = Enum
				.GetValues(typeof(GDTMatMod))
				.Cast<GDTMatMod>()
				.Where(m => !ignoredMods.Contains(m))
				.ToList();

			var matMods = allMatModValues
				.Select(matMod => new MaterialModifierWrapperObject(matMod))
				.ToList();
			return matMods;
		}
	}
}
