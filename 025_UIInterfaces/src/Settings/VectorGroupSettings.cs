/*
 * Display settings for a vector group, with change notification and versioned binary storage.
 * Every property setter except the two offsets returns early when the value is unchanged, so
 * PropertyChanged fires only on real changes. For doubles, "unchanged" means equal within
 * tolerance. New instances copy a static default set. Reading from a serializer fills fields added
 * in later schema versions with fixed values. Serialize always writes every field in the newest
 * layout, in the same order the reading constructor consumes them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.Core;

namespace UI.Interfaces.Settings
{
	/// <summary>
	/// Version 3 here matches the highest schema branch checked by the reading constructor.
	/// </summary>
	[Blur("VectorGroupSettings", 3)]
	public class VectorGroupSettings : IBlurSerializable, INotifyPropertyChanged
	{
		private double _magnification;
		private double _labelDensity;
		private int _lineThickness;
		private VectorGraphicType _graphicType;
		private double _spikeRadius;
		private bool _showLabels;
		private bool _showBackground;
		private double _labelMagnification;
		private double _lengthOffset;
		private double _positionOffset;
		private int _negativeVectorTransparency;
		private bool _negativeVectorsAlwaysOnTop;

		/// <summary>
		/// Template for the parameterless constructor; the last two positional values are the
		/// negative-vector transparency (128) and always-on-top flag (true).
		/// </summary>
		private static readonly VectorGroupSettings Default = new VectorGroupSettings(
			magnification: 100,
			lineThickness: 2,
			graphicType: VectorGraphicType.Spike,
			spikeRadius: 0.0625,
			showLabels: false,
			showBackground: false,
			labelMag: 1,
			lengthOffset: 0,
			positionOffset: 0,
			labelDensity: 1,
			128,
			true);

		private VectorGroupSettings(
			double magnification,
			int lineThickness,
			VectorGraphicType graphicType,
			double spikeRadius,
			bool showLabels,
			bool showBackground,
			double labelMag,
			double lengthOffset,
			double positionOffset,
			double labelDensity,
			int negativeVectorTransparency,
			bool negativeVectorsAlwaysOnTop)
		{
			Magnification = magnification;
			LineThickness = lineThickness;
			GraphicType = graphicType;
			SpikeRadius = spikeRadius;
			ShowLabels = showLabels;
			ShowBackground = showBackground;
			LabelMagnification = labelMag;
			LengthOffset = lengthOffset;
			PositionOffset = positionOffset;
			// Label density is written to the field rather than through its setter, so the
			// tolerance check is skipped for this one value.
			_labelDensity = labelDensity;
			NegativeVectorTransparency = negativeVectorTransparency;
			NegativeVectorsAlwaysOnTop = negativeVectorsAlwaysOnTop;
		}

		/// <summary>
		/// Copies Default, so each new instance starts from those values but owns its own copy.
		/// </summary>
		public VectorGroupSettings() : this(Default) { }

		public VectorGroupSettings(VectorGroupSettings v) : this(
			v.Magnification, v.LineThickness, v.GraphicType, v.SpikeRadius, v.ShowLabels, v.ShowBackground, v.LabelMagnification, v.LengthOffset, v.PositionOffset, v._labelDensity, v.NegativeVectorTransparency, v.NegativeVectorsAlwaysOnTop)
		{ }

		protected VectorGroupSettings(BlurSerializer s)
		{
			// The saved schema number decides which later fields exist in the stream; a version-0
			// stream holds only the first five values.
			var schema = s.GetSavedSchema(typeof(VectorGroupSettings));
			Magnification = s.ReadDouble();
			LineThickness = s.ReadInt();
			GraphicType = s.Read<VectorGraphicType>();
			SpikeRadius = s.ReadDouble();
			ShowLabels = s.ReadBool();

			// Schema 0 data has no background, label magnification or offsets, so fixed values are
			// used and nothing more is read.
			if (schema < 1)
			{
				ShowBackground = false;
				LabelMagnification = 1;
				LengthOffset = 0;
				PositionOffset = 0;
			}
			else
			{
				ShowBackground = s.ReadBool();
				LabelMagnification = s.ReadDouble();
				LengthOffset = s.ReadDouble();
				PositionOffset = s.ReadDouble();
			}

			if (schema < 2)
			{
				LabelDensity = 1;
			}
			else
			{
				LabelDensity = s.ReadDouble();
			}

			// Data older than schema 3 gets transparency 255 and not-on-top, which differ from
			// Default's 128 and true.
			if (schema < 3)
			{
				NegativeVectorTransparency = 255;
				NegativeVectorsAlwaysOnTop = false;
			}
			else
			{
				NegativeVectorTransparency = s.ReadInt();
				NegativeVectorsAlwaysOnTop = s.ReadBool();
			}
		}

		/// <summary>
		/// The write order must match the reading constructor field for field, or every value after
		/// a mismatch is read into the wrong property.
		/// </summary>
		public void Serialize(BlurSerializer s)
		{
			s.Write(_magnification);
			s.Write(_lineThickness);
			s.Write(_graphicType);
			s.Write(_spikeRadius);
			s.Write(_showLabels);
			s.Write(_showBackground);
			s.Write(_labelMagnification);
			s.Write(_lengthOffset);
			s.Write(_positionOffset);
			s.Write(_labelDensity);
			s.Write(_negativeVectorTransparency);
			s.Write(_negativeVectorsAlwaysOnTop);
		}

		/// <summary>
		/// A null argument is ignored. Values go through the setters, so only properties that
		/// actually differ raise PropertyChanged.
		/// </summary>
		public void Set(VectorGroupSettings s)
		{
			if (s == null) return;

			// Use the properties to prevent copy over of equal values
			Magnification = s.Magnification;
			LineThickness = s.LineThickness;
			GraphicType = s.GraphicType;
			SpikeRadius = s.SpikeRadius;
			ShowLabels = s.ShowLabels;
			ShowBackground = s.ShowBackground;
			LabelMagnification = s.LabelMagnification;
			LengthOffset = s.LengthOffset;
			PositionOffset = s.PositionOffset;
			LabelDensity = s.LabelDensity;
			NegativeVectorTransparency = s.NegativeVectorTransparency;
			NegativeVectorsAlwaysOnTop = s.NegativeVectorsAlwaysOnTop;
		}

		public bool ShowBackground
		{
			get { return _showBackground; }
			set
			{
				if (value == _showBackground)
				{
					return;
				}
				_showBackground = value;
				OnPropertyChanged();
			}
		}

		public double LabelMagnification
		{
			get { return _labelMagnification; }
			set
			{
				// Tolerance comparison means a change smaller than the tolerance is dropped, and
				// the old value is kept.
				if (value.IsEqualWithinTolerance(_labelMagnification))
				{
					return;
				}
				_labelMagnification = value;
				OnPropertyChanged();
			}
		}

		public double LabelDensity
		{
			get { return _labelDensity; }
			set
			{
				if (value.IsEqualWithinTolerance(_labelDensity))
				{
					return;
				}
				_labelDensity = value;
				OnPropertyChanged();
			}
		}

		public double Magnification
		{
			get { return _magnification; }
			set
			{
				if (value.IsEqualWithinTolerance(_magnification)) return;
				_magnification = value;
				OnPropertyChanged();
			}
		}

		public int LineThickness
		{
			get { return _lineThickness; }
			set
			{
				if (value == _lineThickness) return;
				_lineThickness = value;
				OnPropertyChanged();
			}
		}

		public VectorGraphicType GraphicType
		{
			get { return _graphicType; }
			set
			{
				if (value == _graphicType) return;
				_graphicType = value;
				OnPropertyChanged();
			}
		}

		public double SpikeRadius
		{
			get { return _spikeRadius; }
			set
			{
				if (value.IsEqualWithinTolerance(_spikeRadius)) return;
				_spikeRadius = value;
				OnPropertyChanged();
			}
		}

		public bool ShowLabels
		{
			get { return _showLabels; }
			set
			{
				if (value == _showLabels) return;
				_showLabels = value;
				OnPropertyChanged();
			}
		}

		public double LengthOffset
		{
			get { return _lengthOffset; }
			set
			{
				// With no equality check, every assignment raises PropertyChanged, even with the
				// same value, including calls from Set.
				_lengthOffset = value;
				OnPropertyChanged();
			}
		}

		public double PositionOffset
		{
			get { return _positionOffset; }
			set
			{
				// Like LengthOffset, this setter always raises PropertyChanged.
				_positionOffset = value;
				OnPropertyChanged();
			}
		}

		public int NegativeVectorTransparency
		{
			get => _negativeVectorTransparency;
			set
			{
				if (value == _negativeVectorTransparency) return;
				_negativeVectorTransparency = value;
				OnPropertyChanged();
			}
		}

		public bool NegativeVectorsAlwaysOnTop
		{
			get => _negativeVectorsAlwaysOnTop;
			set
			{
				if (value == _negativeVectorsAlwaysOnTop) return;
				_negativeVectorsAlwaysOnTop = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Compares the ten display values, integers and flags exactly and doubles within
		/// tolerance; the two negative-vector properties take no part.
		/// </summary>
		protected bool Equals(VectorGroupSettings other)
		{
			return _lineThickness == other._lineThickness && _graphicType == other._graphicType && _showLabels == other._showLabels && _showBackground == other._showBackground && _magnification.IsEqualWithinTolerance(other._magnification) && _spikeRadius.IsEqualWithinTolerance(other._spikeRadius) && _labelMagnification.IsEqualWithinTolerance(other._labelMagnification) && _lengthOffset.IsEqualWithinTolerance(other._lengthOffset) && _positionOffset.IsEqualWithinTolerance(other._positionOffset) && _labelDensity.IsEqualWithinTolerance(other._labelDensity);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is VectorGroupSettings && Equals((VectorGroupSettings)obj);
		}

		public override int GetHashCode()
		{
			// Multiplies one XOR term per field into a constant; it covers the same ten fields as
			// Equals.
			return 1430287 * (7302013 ^ _magnification.GetHashCode()) * (7302013 ^ _spikeRadius.GetHashCode()) * (7302013 ^ _labelMagnification.GetHashCode()) * (7302013 ^ _lengthOffset.GetHashCode()) * (7302013 ^ _positionOffset.GetHashCode()) * (7302013 ^ _lineThickness.GetHashCode()) * (7302013 ^ _graphicType.GetHashCode()) * (7302013 ^ _showLabels.GetHashCode()) * (7302013 ^ _showBackground.GetHashCode()) * (7302013 ^ _labelDensity.GetHashCode());
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
