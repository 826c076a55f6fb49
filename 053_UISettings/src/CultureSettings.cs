/*
 * Keeps a culture name and overrides for date format and for decimal, list and digit-grouping
 * separators, and applies them across the process. Each setter that changes a value rebuilds a
 * CultureInfo from the stored name in UpdateThreadCultures. That method patches the copy, exposes
 * it as Current, pushes it to the resource classes and thread cultures, and fires the
 * culture-changed event. In unit tests all of this is skipped, and the public constructor leaves
 * every field unset.
 */
using System;using UI.Localization;using UI.Settings.Base;using GARSALIA.Core;
using System.Globalization;

// ReSharper disable once CheckNamespace
namespace UI.Settings
{
	[SettingAttribute( SettingType.Application )]
	[Blur("CultureSettings", 0)]
	public class CultureSettings : OverwriteSettingsProfile<CultureSettings>, IBlurSerializable
	{
		string _currentCultureName;
		string _currentCulture;
		DateFormat _defaultDateFormat;
		DecimalSeparators _decimalSeparator;
		ListSeparators _listSeparator;
		DigitGroupingSeparators _digitGroupingSeparator;
		
		public CultureSettings()
		{
			// skip in unit tests
            if (Globals.InUnitTest) return;
			_currentCultureName = CultureInfo.CurrentCulture.Name;
			// The setter rebuilds the culture at once; LoadDefaults then re-applies it only for
			// overrides that differ from their current values.
			CurrentCulture = _currentCultureName;
			LoadDefaults();
		}
 		
		#region IBlurSerialize

		public void Serialize(BlurSerializer s)
		{
			s.Write( _currentCultureName);
			s.Write( _currentCulture );
			s.Write( _defaultDateFormat );
			s.Write( _decimalSeparator );
			s.Write( _listSeparator );
			s.Write( _digitGroupingSeparator );
		}

		protected CultureSettings(BlurSerializer s)
		{
			_currentCultureName = s.ReadString();
			// The reading constructor assigns through the setters, so each differing value
			// rebuilds the culture and the last rebuild reflects every override read so far; the
			// read order must match Serialize.
			CurrentCulture = s.ReadString();
			DefaultDateFormat = s.Read<DateFormat>();
			DecimalSeparator = s.Read<DecimalSeparators>();
			ListSeparator = s.Read<ListSeparators>();
			DigitGroupingSeparator = s.Read<DigitGroupingSeparators>();
		}
		#endregion
		
		public string CurrentCulture
		{
		    get => _currentCulture;
		    set
			{
				if( value == _currentCulture )
					return;
				_currentCulture = value;
				UpdateThreadCultures( value );
				RaisePropertyChanged();
			}
		}

		public CultureInfo Current { get; private set; }

		public DateFormat DefaultDateFormat
		{
		    get => _defaultDateFormat;
		    set
			{
				if( value == _defaultDateFormat )
					return;
				_defaultDateFormat = value;
				UpdateThreadCultures( CurrentCulture );
				RaisePropertyChanged();
			}
		}

		public DecimalSeparators DecimalSeparator
		{
		    get => _decimalSeparator;
		    set
			{
				if( value == _decimalSeparator )
					return;
				_decimalSeparator = value;
				UpdateThreadCultures( CurrentCulture );
				RaisePropertyChanged();
			}
		}

		public ListSeparators ListSeparator
		{
		    get => _listSeparator;
		    set
			{
				if( value == _listSeparator )
					return;
				_listSeparator = value;
				UpdateThreadCultures( CurrentCulture );
				RaisePropertyChanged();
			}
		}

		public DigitGroupingSeparators DigitGroupingSeparator
		{
		    get => _digitGroupingSeparator;
		    set
			{
				if( value == _digitGroupingSeparator )
					return;
				_digitGroupingSeparator = value;
				UpdateThreadCultures( CurrentCulture );
				RaisePropertyChanged();
			}
		}

		void UpdateThreadCultures( string name )
		{
			// skip in unit tests
            if (Globals.InUnitTest) return;

			if (string.IsNullOrWhiteSpace(name)) return;

			// Passing true keeps the user's own customizations of this culture as the starting
			// point. A name .NET does not recognize throws CultureNotFoundException here.
			var cultureToUpdate = new CultureInfo(name,true);
			var numberFormat = cultureToUpdate.NumberFormat;
			
			// Enum values without a case, such as Default, leave the culture's own separator
			// unchanged; the same holds for the two switches below.
			switch( DigitGroupingSeparator )
			{
				case DigitGroupingSeparators.Space:
					numberFormat.NumberGroupSeparator = " ";
					break;
				case DigitGroupingSeparators.Comma:
					numberFormat.NumberGroupSeparator = ",";
					break;
				case DigitGroupingSeparators.Period:
					numberFormat.NumberGroupSeparator = ".";
					break;
				case DigitGroupingSeparators.Apostrophe:
					numberFormat.NumberGroupSeparator = "'";
					break;
			}
			switch( ListSeparator )
			{
				case ListSeparators.SemiColon:
					cultureToUpdate.TextInfo.ListSeparator = ";";
					break;
				case ListSeparators.Comma:
					cultureToUpdate.TextInfo.ListSeparator = ",";
					break;
			}
			switch( DecimalSeparator )
			{
				case DecimalSeparators.Period:
					numberFormat.NumberDecimalSeparator = ".";
					break;
				case DecimalSeparators.Comma:
					numberFormat.NumberDecimalSeparator = ",";
					break;
				case DecimalSeparators.Apostrophe:
					numberFormat.NumberDecimalSeparator = "'";
					break;
			}

            // Only the long, short and full patterns are borrowed, so for example American uses
            // the en-US patterns while month and day names stay those of the chosen culture. The
            // date separator is then forced to "/".
            CultureInfo dateFormatCulture = null;
            switch( DefaultDateFormat )
			{
				case DateFormat.American:
					dateFormatCulture = new CultureInfo( "en-US" );
					break;
				case DateFormat.International:
					dateFormatCulture = new CultureInfo( "fr-FR" );
					break;
				case DateFormat.Japanese:
					dateFormatCulture = new CultureInfo( "ja" );
					break;
			}
			if( dateFormatCulture != null )
			{
				cultureToUpdate.DateTimeFormat.LongDatePattern = dateFormatCulture.DateTimeFormat.LongDatePattern;
				cultureToUpdate.DateTimeFormat.ShortDatePattern = dateFormatCulture.DateTimeFormat.ShortDatePattern;
				cultureToUpdate.DateTimeFormat.FullDateTimePattern = dateFormatCulture.DateTimeFormat.FullDateTimePattern;
				cultureToUpdate.DateTimeFormat.DateSeparator = "/";
			}

			// Stays null until a rebuild first runs outside unit tests with a non-blank name.
			Current = cultureToUpdate;

			Strings.Culture = cultureToUpdate;
			BuildingStrings.Culture = cultureToUpdate;
			StringsExtensions.UpdateResourceKeysForCulture(cultureToUpdate);
			StringsExtensions.UpdateReverseLookup(cultureToUpdate);

			// The defaults cover threads that have not set their own culture; the next two
			// assignments change the calling thread.
			CultureInfo.DefaultThreadCurrentCulture = cultureToUpdate;
			CultureInfo.DefaultThreadCurrentUICulture = cultureToUpdate;

			CultureInfo.CurrentCulture = cultureToUpdate;
			CultureInfo.CurrentUICulture = cultureToUpdate;
			
			// Fired last, when the resources and thread cultures already hold the new culture.
			Globals.CultureChangedEvent.Fire(CultureEvents.Changed, cultureToUpdate);
		}
		
		public void LoadDefaults()
		{
			// skip in unit tests
            if (Globals.InUnitTest) return;

			// Each differing value triggers a full rebuild, so this can rebuild the culture up to
			// four times.
			DecimalSeparator = DecimalSeparators.Default;
			DigitGroupingSeparator = DigitGroupingSeparators.Default;
			ListSeparator = ListSeparators.Default;
			DefaultDateFormat = DateFormat.Default;
		}
	}
}
