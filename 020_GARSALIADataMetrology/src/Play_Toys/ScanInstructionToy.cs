/*
 * Pairs an area scan setting with a line scan setting and records which kind is active, raising
 * PropertyChanged whenever that choice is set. ScanSettings exposes both settings as one cached
 * list, and GetActiveScanSettings searches it by scan type. Perimeter toys sit in a child
 * InputBucket that is created on first request. Both settings and the active type are saved after
 * the base state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	/// <summary>
	/// Contains an area and line scan and which is in use.
	/// </summary>
	[Blur("ScanInstructionToy")]
	public class ScanInstructionToy :
		MetrologyBuildingToy, INotifyPropertyChanged
	{
		public ScanInstructionToy(IScanAreaParameter areaScanSettings, IScanLinesParameter lineScanSettings)
		{
			AreaScanSettings = areaScanSettings;
			LineScanSettings = lineScanSettings;
		}

		public IScanAreaParameter AreaScanSettings { get; }

		public IScanLinesParameter LineScanSettings { get; }

		private List<IScanInstruction> _instrumentActions;
		/// <summary>
		/// Built once, with the area setting first and the line setting second; both settings are
		/// get-only, so the cached list stays in step with them.
		/// </summary>
		public List<IScanInstruction> ScanSettings =>
			_instrumentActions ??= [AreaScanSettings, LineScanSettings];


		private ScanType _activeScanType;

		public ScanType ActiveScanType
		{
			get => _activeScanType;
			set
			{
				// The event is raised on every set, even when the value is unchanged.
				_activeScanType = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the active scan settings (area or line) based on the current scan type.
		/// </summary>
		public IScanInstruction GetActiveScanSettings()
		{
			// Returns null when neither setting's scanType matches; if both match, the area
			// setting wins because it comes first.
			return ScanSettings.FirstOrDefault(action => action.scanType == ActiveScanType);
		}

		public InputBucket GetPerimeterBucket()
		{
			var badCubby = GetPrescribedChildOrAdd(PrescribedChild.InputBucket_InclusionPoints);

			return (InputBucket)badCubby.Data;
		}

		public IEnumerable<PerimeterToy> GetPerimeterToys()
		{
			// Drills into containers, so perimeters grouped inside them are returned too.
			return GetPerimeterBucket().GetChildToysOfTypeAndDrillContainers<PerimeterToy>();
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.InputBucket_InclusionPoints)
				return AddPrescribedChild(new InputBucket(), pc);

			return base.MakePrescribedChild(pc);
		}

		protected ScanInstructionToy(BlurSerializer s) : base(s)
		{
			// Reads in the same order Serialize writes; each object must cast to its interface, or
			// loading throws.
			AreaScanSettings = (IScanAreaParameter)s.ReadObject();
			LineScanSettings = (IScanLinesParameter)s.ReadObject();
			// Setting through the property raises PropertyChanged, but no handler can be attached
			// yet, so nothing is notified.
			ActiveScanType = s.Read<ScanType>();
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(AreaScanSettings);
			s.Write(LineScanSettings);
			s.Write(ActiveScanType);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the property that has changed.</param>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
