using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.WpfCore.Localization.Engine;
using UI.WpfCore.Localization.TypeConverters;
using UI.WpfCore.Localization.Providers;
using XAMLMarkupExtensions.Base;

namespace UI.WpfCore.Localization.Extensions
{
	/// <summary>
	/// Lower-cases the localized text with the current specific culture; a null text becomes an
	/// empty string.
	/// </summary>
	[MarkupExtensionReturnType(typeof(string))]
	public class LocTextLowerExtension : LocTextExtension
	{
		public LocTextLowerExtension()
		{
		}

		public LocTextLowerExtension(string key) : base(key)
		{
		}

		protected override string FormatText(string target)
		{
			if (target == null) return string.Empty;
			return target.ToLower(ResxLocalizationProvider.LocalizeDictionary.SpecificCulture);
		}
	}

	/// <summary>
	/// Upper-cases the localized text with the current specific culture; a null text becomes an
	/// empty string.
	/// </summary>
	[MarkupExtensionReturnType(typeof(string))]
	public class LocTextUpperExtension : LocTextExtension
	{
		public LocTextUpperExtension()
		{
		}

		public LocTextUpperExtension(string key) : base(key)
		{
		}

		protected override string FormatText(string target)
		{
			if (target == null) return string.Empty;
			return target.ToUpper(ResxLocalizationProvider.LocalizeDictionary.SpecificCulture);
		}
	}

	/// <summary>
	/// Adds no logic of its own. The Thickness target property type drives the conversion and the
	/// cache key.
	/// </summary>
	[MarkupExtensionReturnType(typeof(Thickness))]
	public class LocThicknessExtension : LocalizerExtension
	{
		public LocThicknessExtension()
		{
		}

		public LocThicknessExtension(string key) : base(key)
		{
		}
	}


	/// <summary>
	/// Resolves a resx key for the current culture and converts it to the target property type. One
	/// instance may serve several targets.
	/// </summary>
	[ContentProperty(@"ResourceIdentifierKey")]
	public class LocalizerExtension : NestedMarkupExtension, INotifyPropertyChanged, IDictionaryEventListener, IDisposable
	{
		public event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// Notifies the UI of property changes.
		/// </summary>
		/// <param name="property">The property which changes.</param>
		internal void OnNotifyPropertyChanged(string property)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}

		/// <summary>
		/// Shared by all instances. Keys have the form "culture:TargetType:key", e.g.
		/// "de-DE:String:Save".
		/// </summary>
		private static GarsaliaThreadSafeDictionary<string, object> ResourceBuffer = new GarsaliaThreadSafeDictionary<string, object>();

		/// <summary>
		/// Clears the resource buffer containing the localized resources.
		/// </summary>
		public static void ClearResourceBuffer()
		{
			// Called from LocalizeDictionary's finalizer and leaves the buffer null.
			ResourceBuffer?.Clear();
			ResourceBuffer = null;
		}

		/// <summary>
		/// Adds a resource to the internal resource buffer. No duplicates are allowed,
		/// since this would throw an exception. In this case we do nothing.
		/// </summary>
		/// <param name="key">The resource key.</param>
		/// <param name="item">The resource.</param>
		internal static void SafeAddItemToResourceBuffer(string key, object item)
		{
			// Nothing is cached while DisableCache is set. An existing entry is never replaced, so
			// the first value stored for a key stays.
			if (!ResxLocalizationProvider.LocalizeDictionary.DisableCache)
				if (!ResourceBuffer.ContainsKey(key))
					ResourceBuffer.Add(key, item);
		}

		private string key;
		private IValueConverter converter;

		/// <summary>
		/// Gets and sets  the Key property. This property holds the key to the string element in the
		/// resx file.
		/// </summary>
		public string Key
		{
			get => key;
			set
			{
				if (key != value)
				{
					key = value;

					// All targets are re-evaluated before PropertyChanged is raised.
					UpdateNewValue();

					OnNotifyPropertyChanged(@"Key");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value converter which converts the localized string to the target format(object).
		/// </summary>
		/// <value>The converter.</value>
		public IValueConverter Converter
		{
			// Created lazily. FormatOutput treats a DefaultConverter as the signal that caching is
			// allowed.
			get { return converter ?? (converter = new DefaultConverter()); }
			set { converter = value; }
		}

		/// <summary>
		/// Gets or sets user defined parameter for converter. This parameter will be passed when converter is invoked.
		/// </summary>
		/// <value>Converter parameter.</value>
		public object ConverterParameter { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
		public string ResourceIdentifierKey { get { return key ?? @"(null)"; } set { key = value; } }

		protected LocalizerExtension()
		{
		}

		protected override void OnFirstTargetAdded()
		{
			base.OnFirstTargetAdded();
			// Registration waits for the first target, so an extension never attached to a target
			// receives no dictionary events.
			LocalizeDictionary.DictionaryEvent.AddListener(this);
		}

		public LocalizerExtension(string key) : this()
		{
			this.Key = key;
		}

		public void Dispose()
		{
			base.Dispose();
			LocalizeDictionary.DictionaryEvent.RemoveListener(this);
		}

		~LocalizerExtension()
		{
			Dispose();
		}

		public void ResourceChanged(DependencyObject sender, DictionaryEventArgs e)
		{
			// Every dictionary event, whatever its type, re-evaluates all targets.
			base.UpdateNewValue();
		}


		public override object FormatOutput(TargetInfo endPoint, TargetInfo info)
		{
			object result = null;
			if (endPoint == null) return result;

			Type targetType = info.TargetPropertyType;
			// ImageSource is abstract, so the concrete BitmapSource is requested from the
			// converter and used in the cache key.
			if (targetType == typeof(System.Windows.Media.ImageSource))
				targetType = typeof(System.Windows.Media.Imaging.BitmapSource);
			// For an element of a list property the first generic argument is used, e.g.
			// List<string> gives String.
			if (info.TargetPropertyIndex != -1 && typeof(System.Collections.IList).IsAssignableFrom(info.TargetPropertyType))
				targetType = info.TargetPropertyType.IsArray ? info.TargetPropertyType.GetElementType()
					: info.TargetPropertyType.GetGenericArguments().Length > 0 ? info.TargetPropertyType.GetGenericArguments()[0] : typeof(object);

			string locKey = Key;

			var culture = ResxLocalizationProvider.LocalizeDictionary.SpecificCulture;
			// The key itself is appended only when a lookup happens; a cache hit reuses the
			// concatenation in place.
			string cacheKey = culture.Name + @":" + targetType.Name + @":";

			object baseValue = null;

			// Don't use converter result caching with custom converters
			bool isDefaultConverter = Converter is DefaultConverter;

			if (!String.IsNullOrEmpty(locKey))
			{
				// try to get from Buffer
				if (isDefaultConverter && ResourceBuffer.ContainsKey(cacheKey + locKey))
				{
					result = ResourceBuffer[cacheKey + locKey];
				}
				else
				{
					baseValue = ResxLocalizationProvider.LocalizeDictionary.GetLocalizedObject(locKey, culture);
					cacheKey += locKey;
				}
			}

			if (result == null)
			{
				// whenever something goes wrong we dont stop the show, 
				// because in this case it can be possible, that only the 
				// resource design behaviour is wrong, but the program was working yet
				if (baseValue != null)
				{
					result = Converter.Convert(baseValue, targetType, ConverterParameter, culture);
					if (isDefaultConverter)
						SafeAddItemToResourceBuffer(cacheKey, result);
				}
				else
				{
					// A missing key lets MissingKeyEvent handlers request a reload. String and
					// object targets then get a default text and an error log entry; other target
					// types get null.
					if (ResxLocalizationProvider.LocalizeDictionary.OnNewMissingKeyEvent(this, key))
						base.UpdateNewValue();

					if (!string.IsNullOrEmpty(key))
					{
						if ((targetType == typeof(string) || targetType == typeof(object)))
						{
							result = TranslateTestDouble.GetDefaultString(key);
							LogItFactory.Instance?.GetLogger(nameof(LocalizerExtension))?.Error(@"No localized value for " + key + @" in Strings.resx");
						}
					}
				}
			}

			return result;
		}

		protected override bool UpdateOnEndpoint(TargetInfo endpoint)
		{
			// Every endpoint takes part in updates.
			return true;
		}

		public override string ToString()
		{
			return @"Localized:" + key;
		}
	}
}
