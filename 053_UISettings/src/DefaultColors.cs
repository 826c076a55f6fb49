/*
 * Stores default display colours for each ColorTheme, keyed by the type they apply to, and serves
 * the active theme's colours through typed properties. _allSettings holds one dictionary per
 * theme, and _settings points at the one the properties read and write. SetDefaults, Serialize and
 * the reading constructor repoint _settings at each theme in turn while they fill it, then
 * SetCurrentTheme points it back at the active theme. Colour lookups by type walk the base-type
 * chain, so a subclass inherits its ancestor's colour. Stored data depends on the schema: older
 * layouts hold fewer themes or colours, and some old default colours are migrated when read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UI.Localization;using UI.Settings.Base;using GARSALIA.Core;using GARSALIA.Data.Metrology;using GARSALIA.Data.Metrology.Physical_Toys;using GARSALIA.GDT;
using UI.Interfaces.Managers;using UI.Injection;

// ReSharper disable once CheckNamespace
namespace UI.Settings
{
	[SettingAttribute( SettingType.Application )]
	[Blur("DefaultColors", 5)]
	public class DefaultColors : SettingsViewModelBase, IBlurSerializable
	{
		/// <summary>
		/// Property getters and setters act on whichever dictionary this points to. Each dictionary
		/// is also its own lock object.
		/// </summary>
		Dictionary<Type, Color> _settings;
		/// <summary>
		/// Holds one entry per ColorTheme after SetDefaults, but RestoreSettings can replace the
		/// whole map.
		/// </summary>
		Dictionary<ColorTheme, Dictionary<Type, Color>> _allSettings;

		public DefaultColors()
		{
			SetDefaults();
		}

        /// <summary>
        /// Falls back to the Dark theme when the container is missing or resolving the theme
        /// manager throws, so this is usable during startup.
        /// </summary>
        public void SetCurrentTheme()
        {
            var theme = ColorTheme.Dark;
            if (IoC.IsInitialized && IoC.Current?.Container is not null)
            {
                try
                {
                    var themeManager = IoC.Current.Container.GetInstance<IColorThemeManager>();
                    if (themeManager is not null)
                    {
                        theme = themeManager.Current;
                    }
                }
                catch
                {
                }
            }

            // The theme must be a key of _allSettings, or KeyNotFoundException is thrown.
            _settings = _allSettings[theme];
        }

        public void SetCurrentTheme(ColorTheme theme)
		{
			_settings = _allSettings[theme];
		}

		#region IBlurSerialize

		public void Serialize(BlurSerializer s)
		{
            // The stream holds the theme count, then for each theme its key and 22 colours in this
            // fixed order. ReadSettings must read them in exactly the same order.
            s.Write(_allSettings.Count);
            foreach (var setting in _allSettings)
            {
                s.Write(setting.Key);
                // Points _settings at this theme so the getters below read its colours. The lock
                // is the same object that SetFromType locks.
                _settings = setting.Value;
                lock (_settings)
                {
                    s.Write(CadBackFaceColor);
                    s.Write(AngularDimensionColor);
                    s.Write(CadToyColor);
                    s.Write(CadFeatureToyColor);
                    s.Write(CircleToyColor);
                    s.Write(CloudColor);
                    s.Write(ConeToyColor);
                    s.Write(CylinderToyColor);
                    s.Write(EllipseToyColor);
                    s.Write(FrameToyColor);
                    s.Write(LinearDimensionColor);
                    s.Write(LineToyColor);
                    s.Write(MeshToyColor);
                    s.Write(ParaboloidToyColor);
                    s.Write(PerimeterToyColor);
                    s.Write(PlaneToyColor);
                    s.Write(PointToyColor);
                    s.Write(PointGroupToyColor);
                    s.Write(SlotToyColor);
                    s.Write(SphereToyColor);
                    s.Write(TorusToyColor);
                    s.Write(CadCurveColor);
                }
            }

            // The loop left _settings on the last theme written, so it is pointed back at the
            // active theme.
            SetCurrentTheme();
        }

		protected DefaultColors(BlurSerializer s)
		{
			// Every theme is filled with defaults first, so themes missing from the stream and
			// colours an older schema lacks keep their defaults.
			SetDefaults();

			var currentThemes = Enum.GetValues(typeof(ColorTheme)).Cast<ColorTheme>().ToList();

            var schema = s.GetSavedSchema(typeof(DefaultColors));

			// Schema below 3 stored only the Dark theme; schema 3 stored themes by index; later
			// schemas store each theme key.
			if(schema < 3)
			{
				// white theme only
				ReadTheme(ColorTheme.Dark);
			}
			else if (schema == 3)
			{
				var numThemes = s.ReadInt();
				for (var i = 0; i < numThemes; i++)
				{
					// Schema 3 stored no keys, so the position in the stream is taken as the enum
					// value; for example, the second block read becomes ColorTheme value 1.
					var theme = (ColorTheme) i;
					ReadTheme(theme);
				}
			}
			else
			{
				var numThemes = s.ReadInt();
				for (var i = 0; i < numThemes; i++)
				{
					var theme = s.Read<ColorTheme>();
					ReadTheme(theme);
				}
			}

            SetCurrentTheme();

			void ReadTheme(ColorTheme theme)
			{
				// The colours of a theme no longer in the enum must still be read so the stream
				// stays aligned for the next theme.
				_settings = currentThemes.Contains(theme)
	                ? _allSettings[theme]
	                : new Dictionary<Type, Color>(); // if theme is invalid, read in but ignore colors

				ReadSettings(s, schema);
			}
		}
		#endregion 

		public Dictionary<ColorTheme, Dictionary<Type, Color>> GetInitialSettings()
		{
			// Each dictionary is copied under its own lock, so later SetFromType calls do not
			// change the snapshot. Color is a struct, so the values are copied too.
			var clonedSettings = new Dictionary<ColorTheme, Dictionary<Type, Color>>();
			foreach (var setting in _allSettings)
			{
				var theme = setting.Key;
				var settings = setting.Value;
				Dictionary<Type, Color> copy;
				lock (settings)
				{
					copy = new Dictionary<Type, Color>(settings);
				}
				clonedSettings.Add(theme, copy);
			}

			return clonedSettings;
		}

		public void RestoreSettings(Dictionary<ColorTheme, Dictionary<Type, Color>> toRestore)
		{
			// Keeps the map passed in without copying it, so the caller's later changes to it show
			// up here. Every theme used must be present.
			_allSettings = toRestore;
			SetCurrentTheme();
		}

		void ReadSettings(BlurSerializer s, int schema)
		{
			CadBackFaceColor = s.ReadColor();
			AngularDimensionColor = s.ReadColor();
			CadToyColor = s.ReadColor();
			CadFeatureToyColor = s.ReadColor();
			CircleToyColor = s.ReadColor();
			CloudColor = s.ReadColor();
			ConeToyColor = s.ReadColor();
			CylinderToyColor = s.ReadColor();
			EllipseToyColor = s.ReadColor();
			FrameToyColor = s.ReadColor();
			LinearDimensionColor = s.ReadColor();
			LineToyColor = s.ReadColor();
			MeshToyColor = s.ReadColor();
			// For schema 1 and earlier, a mesh colour matching Coral's RGB or a CAD colour
			// matching LightBlue's RGB is replaced with the current default. The stored alpha is
			// kept.
			if(schema < 2)
			{
				if(Color.Coral.B == MeshToyColor.B &&
				   Color.Coral.G == MeshToyColor.G &&
				   Color.Coral.R == MeshToyColor.R)
				{
					// update to new default
					MeshToyColor = Color.FromArgb(MeshToyColor.A, 0, 151, 186);
				}

                if (Color.LightBlue.B == CadToyColor.B &&
				   Color.LightBlue.G == CadToyColor.G &&
				   Color.LightBlue.R == CadToyColor.R)
                {
                    // update to new default
                    CadToyColor = Color.FromArgb(CadToyColor.A, 165, 216, 103);
                }
            }


			ParaboloidToyColor = s.ReadColor();
			PerimeterToyColor = s.ReadColor();
			PlaneToyColor = s.ReadColor();
			PointToyColor = s.ReadColor();
			PointGroupToyColor = s.ReadColor();
			SlotToyColor = s.ReadColor();
			SphereToyColor = s.ReadColor();
			TorusToyColor = s.ReadColor();
			// Below schema 5 the stream has no curve colour, so the default filled in earlier
			// remains.
			if (schema < 5) return;
			CadCurveColor = s.ReadColor();
		}

		/// <summary>
		/// Empty type used only as a dictionary key for the back-face colour.
		/// </summary>
		public class CadBackfaceColorProxy
		{
		}

		public Color CadBackFaceColor
		{
			get { return _settings[typeof(CadBackfaceColorProxy)]; }
			set { SetFromType( value, typeof( CadBackfaceColorProxy ) ); }
		}
		/// <summary>
		/// Key types for the pick label colours of measurement constructs (background and text);
		/// these are defaults only and are not saved.
		/// </summary>
		public class MeasurementConstructColorProxy
		{
		}

		public class MeasurementConstructAdditionalInformationColorProxy
		{
		}

		public Color MeasurementConstructDefaultColor
		{
			get { return _settings[typeof(MeasurementConstructColorProxy)]; }
			set { SetFromType( value, typeof( MeasurementConstructColorProxy ) ); }
		}
		public Color MeasurementConstructAdditionalInformationDefaultColor
		{
			get { return _settings[typeof(MeasurementConstructAdditionalInformationColorProxy)]; }
			set { SetFromType( value, typeof( MeasurementConstructAdditionalInformationColorProxy ) ); }
		}
		public Color AngularDimensionColor
		{
			get { return _settings[typeof(AngularDimensionToy)]; }
			set { SetFromType( value, typeof( AngularDimensionToy ) ); }
		}
		public Color CadCurveColor
		{
			get { return _settings[typeof(CADCurveToy)]; }
			set { SetFromType( value, typeof( CADCurveToy ) ); }
		}

		public Color CadToyColor
		{
			get { return _settings[typeof(CADToy)]; }
			set { SetFromType( value, typeof( CADToy ) ); }
		}

		public Color CadFeatureToyColor
		{
			get { return _settings[typeof(CADFeatureToy)]; }
			set { SetFromType( value, typeof( CADFeatureToy ) ); }
		}

		public Color CircleToyColor
		{
			get { return _settings[typeof(CircleToy)]; }
			set { SetFromType( value, typeof( CircleToy ) ); }
		}

		public Color CloudColor
		{
			get { return _settings[typeof(Cloud)]; }
			set { SetFromType( value, typeof( Cloud ) ); }
		}

		public Color ConeToyColor
		{
			get { return _settings[typeof(ConeToy)]; }
			set { SetFromType( value, typeof( ConeToy ) ); }
		}
		public Color CylinderToyColor
		{
			get { return _settings[typeof(CylinderToy)]; }
			set { SetFromType( value, typeof( CylinderToy ) ); }
		}
		public Color EllipseToyColor
		{
			get { return _settings[typeof(EllipseToy)]; }
			set { SetFromType( value, typeof( EllipseToy ) ); }
		}

		public Color FrameToyColor
		{
			get { return _settings[typeof(FrameToy)]; }
			set { SetFromType( value, typeof( FrameToy ) ); }
		}
		
		public Color LinearDimensionColor
		{
			get { return _settings[typeof(LinearDimensionToy)]; }
			set { SetFromType( value, typeof( LinearDimensionToy ) ); }
		}

		public Color LineToyColor
		{
			get { return _settings[typeof(LineToy)]; }
			set { SetFromType( value, typeof( LineToy ) ); }
		}

		public Color MeshToyColor
		{
			get { return _settings[typeof(MeshToy)]; }
			set { SetFromType( value, typeof( MeshToy ) ); }
		}

		public Color ParaboloidToyColor
		{
			get { return _settings[typeof( ParaboloidToy)]; }
			set { SetFromType( value, typeof ( ParaboloidToy ) ); }
		}

		public Color PerimeterToyColor
		{
			get { return _settings[typeof(PerimeterToy)]; }
			set { SetFromType( value, typeof( PerimeterToy ) ); }
		}

		public Color PlaneToyColor
		{
			get { return _settings[typeof(PlaneToy)]; }
			set { SetFromType( value, typeof( PlaneToy ) ); }
		}

		public Color PointToyColor
		{
			// Keyed by the base point type, so any derived point toy finds this colour through the
			// base-type walk.
			get { return _settings[typeof(PointToyBase)]; }
			set { SetFromType( value, typeof( PointToyBase ) ); }
		}

		public Color PointGroupToyColor
		{
			get { return _settings[typeof( PointGroupToy)]; }
			set { SetFromType( value, typeof( PointGroupToy ) ); }
		}

		public Color SlotToyColor
		{
			get { return _settings[typeof(SlotToy)]; }
			set { SetFromType( value, typeof( SlotToy ) ); }
		}
		public Color SphereToyColor
		{
			get { return _settings[typeof(SphereToy)]; }
			set { SetFromType( value, typeof( SphereToy ) ); }
		}
		public Color TorusToyColor
		{
			get { return _settings[typeof(TorusToy)]; }
			set { SetFromType( value, typeof( TorusToy ) ); }
		}

		/// <summary>
		/// Writes into the dictionary _settings points to right now, so callers must aim it at the
		/// right theme first. An equal value skips the write.
		/// </summary>
		void SetFromType( Color value, Type type )
		{
			lock (_settings)
			{
				if (_settings.TryGetValue( type, out var current ))
				{
					if (value == current) return;
				}

				_settings[type] = value;
			}
		}
		public void SetDefaults()
		{
			// Replaces the whole map, so any loaded or restored colours are discarded.
			_allSettings = new Dictionary<ColorTheme, Dictionary<Type, Color>>();
            foreach( var c in Enum.GetValues( typeof( ColorTheme ) ).Cast<ColorTheme>().ToList() )
            {
				var currentSettings = new Dictionary<Type, Color>();
				_allSettings.Add( c, currentSettings );
				// Points _settings at this theme so the setters below write into its dictionary.
				_settings = currentSettings;

				// settings shared by all themes
				CadBackFaceColor = Color.FromArgb( 255, 255, 0, 255 );
				CadToyColor = Color.FromArgb( 255, 165, 216, 103 );
				CadFeatureToyColor = Color.FromArgb( 255, 0, 139, 139 );
				CircleToyColor = Color.FromArgb( 255, 102, 205, 170 );
				CloudColor = Color.FromArgb( 255, 133, 205, 219 );
				ConeToyColor = Color.FromArgb( 255, 165, 216, 103 );
				CylinderToyColor = Color.FromArgb( 255, 80, 158, 47 );
				EllipseToyColor = Color.FromArgb( 255, 255, 105, 180 );
				MeshToyColor = Color.FromArgb( 255, 0, 151, 186 );
				ParaboloidToyColor = Color.FromArgb( 255, 221, 160, 221 );
				PerimeterToyColor = Color.FromArgb( 255, 0, 0, 255 );
				PlaneToyColor = Color.FromArgb( 255, 0, 255, 255 );
				SlotToyColor = Color.FromArgb( 255, 128, 0, 255 );
                SphereToyColor = Color.FromArgb(255, 165, 42, 42);
                TorusToyColor = Color.FromArgb( 255, 210, 105, 30 );


				// The loop covers every enum value, so a theme added to ColorTheme reaches the
				// default case and throws until it gets its own colours here.
				switch (c)
				{
					case ColorTheme.Dark:
						{
							AngularDimensionColor = Color.FromArgb( 255, 237, 139, 0 );
							LinearDimensionColor = Color.FromArgb( 255, 237, 139, 0 );
							PointToyColor = Color.FromArgb( 255, 0, 255, 0 );
							PointGroupToyColor = Color.FromArgb( 255, 100, 149, 237 );
							LineToyColor = Color.FromArgb( 255, 255, 255, 0 );
							FrameToyColor = Color.FromArgb( 255, 255, 127, 0 );
							CadCurveColor = Color.FromArgb(255, 255, 255, 0);
							MeasurementConstructDefaultColor = Color.FromArgb( 255, 237, 139, 0 );
							MeasurementConstructAdditionalInformationDefaultColor = Color.FromArgb( 255, 0, 0, 0 );
                            break;
						}
					// Light and NineteenNinety share the same theme-specific colours.
					case ColorTheme.Light:
                    case ColorTheme.NineteenNinety:
						{
							AngularDimensionColor = Color.FromArgb( 255, 0, 0, 0 );
							LinearDimensionColor = Color.FromArgb( 255, 0, 0, 0 );
							PointToyColor = Color.FromArgb( 255, 0, 0, 255 );
							PointGroupToyColor = Color.FromArgb( 255, 76, 114, 181 );
							LineToyColor = Color.FromArgb( 255, 0, 170, 180 );
							FrameToyColor = Color.FromArgb( 255, 121, 0, 115 );
                            CadCurveColor = Color.FromArgb( 255, 0, 170, 180 );
							MeasurementConstructDefaultColor = Color.FromArgb( 255, 0, 0, 0 );
							MeasurementConstructAdditionalInformationDefaultColor = Color.FromArgb( 255, 255, 255, 255 );
                            break;
						}
					default:
						throw new ArgumentException( "A new ColorTheme was encountered that wasn't handled in DefaultColors!" );
				}
            }

            // Returns _settings to the active theme instead of the last theme filled.
            SetCurrentTheme();
		}

		/// <summary>
		/// Drawings always use the Light theme colours, whatever the current theme.
		/// </summary>
		public Color GetDefaultColorForToyType(Type toyType, bool inDrawing )
		{
			// Outside drawings, the active theme's dictionary is used.
			return GetDefaultColorFromSettings( inDrawing ? _allSettings[ColorTheme.Light] : _settings, toyType );
		}

		static Color GetDefaultColorFromSettings( Dictionary<Type, Color> settings, Type toyType )
		{
			if( toyType == typeof( UnknownToy ) || toyType == typeof( ArcToy ) )
				return Color.Transparent;
			// Example: a type derived from PointToyBase has no entry of its own, so the loop moves
			// up to PointToyBase and returns the point colour.
			var t = toyType;
			lock( settings )
			{
				// Basically iterating through all the base classes until we find a color
				// in the settings dictionary.
				do
				{
					if( settings.TryGetValue( t, out var d ) )
						return d;
					t = t.BaseType;
				} while( t != typeof( object ) );

				// Reached when neither the type nor any base class below object has a colour.
				return Color.Snow;
			}
		}
	}
}
