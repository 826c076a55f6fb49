/*
 * Builds the property-panel grouping tree. Each ContainerDisplay wraps one property of a selected
 * item whose value is read as a ContainerDetail. When several items are selected, matching
 * containers from the other items are attached as synced containers, and their details are read
 * together through Values. Properties are merged by type and name, children are linked with
 * AddChild, and Cleanup then removes any property or child not present for every selected item.
 * ContainerDisplayFactory picks the subclass, and the button and checkbox subclasses send clicks
 * and checks to every synced detail through an IMultiWrapper.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using Prism;
using Prism.Events;
using Prism.Ioc;
using UI.Localization;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection;
using Prism.Commands;

#nullable enable
namespace UI.BusinessLogic.Mapping
{
	[DebuggerDisplay("Self: {Definition.Self}; Parent: {Definition.Parent}; SyncedCount: {SyncedContainers.Count}")]
	public class ContainerDisplay : GarsaliaLightVmBase
	{
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ContainerDisplay");
		/// <summary>
		/// The selected object; its value for _propertyInfo is read as this container's
		/// ContainerDetail in Values.
		/// </summary>
		private readonly object _item;

		private readonly PropertyInfo _propertyInfo;

		private readonly List<ContainerDisplay> _children = new List<ContainerDisplay>();

		/// <summary>
		/// Holds this container first, then the matching containers of other selected items.
		/// SyncedContainers wraps this same list, so later additions show through it.
		/// </summary>
		private readonly List<ContainerDisplay> _syncedContainers = new List<ContainerDisplay>();

		protected readonly List<PropertyDisplay> _properties = new List<PropertyDisplay>();

		/// <summary>
		/// Rebuilt and sorted by Definition.Order on every read, so callers get a snapshot rather
		/// than a live view.
		/// </summary>
		public ReadOnlyCollection<ContainerDisplay> Children => new ReadOnlyCollection<ContainerDisplay>(
			(from p in _children
			 orderby p.Definition.Order
			 select p).ToList());

		public ContainerDisplay? Parent { get; set; }
		public ReadOnlyCollection<ContainerDisplay> SyncedContainers { get; }

		/// <summary>
		/// Recursive: true when there are no properties and every child, if any, is itself empty.
		/// For example, no properties and two children that each have no properties and no children
		/// gives true.
		/// </summary>
		public bool NoData => !this.Properties.Any()
							  && (!this.Children.Any() || this.Children.All(c => c.NoData));

		/// <summary>
		/// Requires at least one detail, because All is true on an empty sequence;
		/// ShowBasedOnIsVisible below does the same.
		/// </summary>
		public bool AlwaysShow => this.Values.Any() && this.Values.All(v => v.AlwaysShow) && !this.NoData;

		public bool ShowBasedOnIsVisible => this.Values.Any() && this.Values.All(v => v.ShowBasedOnIsVisible);

		/// <summary>
		/// AlwaysShow already requires !NoData, so this is true exactly when NoData is false.
		/// </summary>
		public bool ShouldRender => this.AlwaysShow || !this.NoData;
		public ContainerAttribute Definition { get; }

		public bool ClipContent
		{
			// A null detail counts as not clipped. With no details at all this returns true,
			// because All on an empty sequence is true.
			get => Values?.All(s => s?.ClipContent ?? false) ?? false;

			set
			{
				// Writes through to every synced detail, so all selected items share the setting.
				foreach (var val in Values)
				{
					val.ClipContent = value;
				}

				RaisePropertyChanged(nameof(ClipContent));
			}
		}

		public bool IsExpanded
		{
			get => Values.All(s => s.IsExpanded);

			set
			{
				foreach (var val in Values)
				{
					val.IsExpanded = value;
				}

				RaisePropertyChanged(nameof(IsExpanded));
			}
		}

		/// <summary>
		/// Locked if any detail's lock delegate returns true; a missing delegate counts as
		/// unlocked.
		/// </summary>
		public bool IsContentLocked => Values.Any(v => v.IsContentLocked?.Invoke() ?? false);

		public string PreferedStyle => new List<string?>(from v in Values select v?.PreferedStyle).Define(s => s);

		/// <summary>
		/// Header delegates of the synced details are combined through Define. If that yields null,
		/// the translated localization key of Definition.Self is used instead.
		/// </summary>
		public string HeaderString =>
			new List<string?>(from v in this.Values
							  select v?.HeaderString?.Invoke()).Define(s => s) ?? this.Definition.Self.GetLocalizationKey().Translate();


		public bool IsVisible
		{
			get
			{
				// The order matters: detail-driven visibility wins, then AlwaysShow, then the
				// content check below.
				if (this.ShowBasedOnIsVisible)
				{
					// A detail without an IsVisible delegate counts as hidden here.
					return this.Values.All(v => v.IsVisible?.Invoke() ?? false);
				}
				else if (this.AlwaysShow)
				{
					return true;
				}
				// A null result counts as true, so visibility then depends on whether any property
				// or child is visible.
				if (this.Values.Select(v => v.IsVisible?.Invoke()).Define(s => s, true) ?? true)
				{
					return this.Properties.Any(p => p.IsVisible) || this.Children.Any(c => c.IsVisible);
				}
				return false;
			}
		}

		/// <summary>
		/// Reads the property afresh from each synced item on every enumeration and drops results
		/// that are null or not a ContainerDetail.
		/// </summary>
		public IEnumerable<ContainerDetail?> Values => from s in this.SyncedContainers
													   select s._propertyInfo.GetValue(s._item) as ContainerDetail into s
													   where s != null
													   select s;

		public ReadOnlyCollection<PropertyDisplay> Properties => new ReadOnlyCollection<PropertyDisplay>(
			(from p in this._properties
			 orderby p.Attribute.Order
			 select p).ToList());


		public ContainerDisplay(object item, PropertyInfo info, ContainerAttribute definition)
		{
			this._propertyInfo = info;
			this._item = item;
			// Added before wrapping, so SyncedContainers is never empty and starts with this
			// container.
			this._syncedContainers.Add(this);
			this.SyncedContainers = new ReadOnlyCollection<ContainerDisplay>(this._syncedContainers);
			this.Definition = definition;
		}

		public virtual void InsertProperty(PropertyDisplay prop)
		{
			// Properties match on both type and name. A match is attached to the existing entry
			// rather than listed twice, and only the first entry is subscribed for data-context
			// changes.
			var existingProp = this._properties.FirstOrDefault(p =>
				p.Property.PropertyType == prop.Property.PropertyType && p.Property.Name == prop.Property.Name);
			if (existingProp != null)
			{
				existingProp.AddSyncedProperty(prop);
			}
			else
			{
				prop.DataContextChangedEvent += OnPropertyDataContextChanged;
				this._properties.Add(prop);
			}
		}

		protected virtual void OnPropertyDataContextChanged(object? sender, EventArgs e)
		{
			RaisePropertyChanged(nameof(HeaderString));
			RaisePropertyChanged(nameof(IsVisible));
			RaisePropertyChanged(nameof(IsContentLocked));
		}

		/// <summary>
		/// requiredSyncedProperties is compared against merged counts. For example, with 3, a
		/// property with SyncedProperties.Count 2 is removed, as is a child with fewer than 3
		/// synced containers.
		/// </summary>
		public void Cleanup(int requiredSyncedProperties)
		{
			//We must have all of the properties and all of the containers to wotk on the synced items
			if (requiredSyncedProperties == 1)
			{
				return; //Short circuit out if we have 1 selected item
			}

			// Iterates a copy so that entries can be removed from _properties inside the loop;
			// removed entries are also unsubscribed.
			foreach (var prop in this._properties.ToList())
			{
				// A count above the required one also fails the check below, so such a property is
				// both warned about and removed.
				if (prop.SyncedProperties.Count > requiredSyncedProperties)
				{
					logger.Warn(
						$"There are more properties synced of type '{prop.Property.PropertyType.Name}' and name '{prop.Property.Name}' under {this.Definition.Self} with parent {this.Definition.Parent} than there are items selected.  Perhaps you put the wrong Group on this property?? It will not show up in the properties panel as is...");
				}

				if (prop.SyncedProperties.Count != requiredSyncedProperties)
				{
					logger.Debug(
						$"Removed prop {prop.Property.Name} or type {prop.Property.PropertyType.Name} from group {this.Definition.Self} b/c it does not exist in all selected objects.");
					prop.DataContextChangedEvent -= OnPropertyDataContextChanged;
					this._properties.Remove(prop);
				}
			}

			foreach (var child in this._children.ToList())
			{
				// Children are cleaned first, recursively, and then dropped if they were not
				// matched for every item.
				child.Cleanup(requiredSyncedProperties);
				if (child.SyncedContainers.Count < requiredSyncedProperties)
				{
					this._children.Remove(child);
				}
			}
		}

		public void AddSyncedContainer(ContainerDisplay container)
		{
			if (!this._syncedContainers.Contains(container))
			{
				this._syncedContainers.Add(container);
			}
		}

		/// <summary>
		/// Parent is set only when the child is newly added; a repeated call changes nothing.
		/// </summary>
		public void AddChild(ContainerDisplay container)
		{
			if (!this._children.Contains(container))
			{
				this._children.Add(container);
				container.Parent = this;
			}
		}

		public virtual void UpdatePropertyValues()
		{
			foreach (var prop in this.Properties)
			{
				prop.ValueMayHaveChanged();
			}

			RaisePropertyChanged(nameof(IsVisible));
			RaisePropertyChanged(nameof(IsContentLocked));
		}

		/// <summary>
		/// shallow skips the child and property counts. Parents match if they are the same object,
		/// which includes both being null, or if they have equal definitions.
		/// </summary>
		public bool SimilarTo(ContainerDisplay? second, bool shallow = false)
		{
			if (second == null) return false;
			return ClipContent == second.ClipContent
				   && HeaderString == second.HeaderString
				   && this.Definition.Equals(second.Definition)
				   && (this.Parent == second.Parent || Parent?.Definition.Equals(second.Parent?.Definition) == true)
				   && (shallow || Children.Count == second.Children.Count)
				   && (shallow || this._properties.Count == second._properties.Count)
				   && SyncedContainers.Count == second.SyncedContainers.Count
				   && this.PreferedStyle == second.PreferedStyle;
		}
	}
}

namespace UI.BusinessLogic.Mapping
{
	public static class ContainerDisplayFactory
	{
		/// <summary>
		/// The Nominal and Actual groups get a button display whatever the value is. Otherwise the
		/// value's runtime type is tested in order, the first match picks the subclass, and the
		/// plain ContainerDisplay is the fallback.
		/// </summary>
		public static ContainerDisplay Factory(object item, PropertyInfo prop, ContainerAttribute attribute)
		{
			var group = attribute.Self;
			return (group == Group.Nominal) || (group == Group.Actual)
				? new ContainerDisplayWithButton(item, prop, attribute)
				: (prop.GetValue(item) is ContainerDetailWithCheckBox)
				? new ContainerDisplayWithCheckBox(item, prop, attribute)
				: ((prop.GetValue(item) is ContainerDetailWithButton
					? new ContainerDisplayWithButton(item, prop, attribute)
					: prop.GetValue(item) is SettingsProfileContainerDetailWithCheckBox
					? new SettingsProfileContainerDisplayWithCheckBox(item, prop, attribute)
					: prop.GetValue(item) is SettingsProfileContainerDetail
					? new SettingsProfileContainerDisplay(item, prop, attribute)
					: new ContainerDisplay(item, prop, attribute)));
		}
	}

	public class ContainerDisplayWithButton : ContainerDisplay
	{
		public ContainerDisplayWithButton(object item, PropertyInfo info, ContainerAttribute definition)
			: base(item, info, definition)
		{
		}

		/// <summary>
		/// Keeps a Name property of type ITextValue out of this container's property list.
		/// </summary>
		public override void InsertProperty(PropertyDisplay prop)
		{
			if (prop.Property.Name == "Name" &&
				prop.Property.PropertyType == typeof(ITextValue))
			{
				return;
			}

			base.InsertProperty(prop);
		}

		protected override void OnPropertyDataContextChanged(object? sender, EventArgs e)
		{
			base.OnPropertyDataContextChanged(sender, e);
            // _onClicked stays null until OnClicked is first read.
            _onClicked?.RaiseCanExecuteChangedOnUi();
			RaisePropertyChanged(nameof(this.ButtonDescription));
		}

		private IEnumerable<ContainerDetailWithButton?> RealValues => this.Values.OfType<ContainerDetailWithButton>();

		private DelegateCommand? _onClicked;


		public DelegateCommand OnClicked
		{
			get
			{
				if (_onClicked == null)
				{
					// Created once. Executing it wraps the Button property of every button detail
					// in one ButtonValue and runs it, so a click acts on all selected items.
					// CanExecute combines each detail's button CanExecute through Define.
					_onClicked = new DelegateCommand(() =>
					{
						var multiWrapper = IoC.Current.Container.GetInstance<IMultiWrapper>();
						if (this.RealValues.FirstOrDefault() != null)
						{
							var button = multiWrapper.Factory(null, typeof(ContainerDetailWithButton).GetProperty(nameof(ContainerDetailWithButton.Button)), new GarsaliaThreadSafeList<object>(this.RealValues), () => Injector.GetInstance<IFacade>()?.PropertyPanelViewModel) as ButtonValue;
							button!.ExecuteCommand.Execute(null);
						}
					}, () => RealValues.Define(v => v!.Button.ExecuteCommand.CanExecute(null)));
				}

				return _onClicked;
			}
		}

		public string? ButtonDescription
		{
			get => this.RealValues.Define(v => v!.ButtonDescription);
			set { }//needed for object setter
		}

		public string? ButtonTemplate
		{
			get => this.RealValues.Define(v => v!.ButtonTemplate);
			set { }
		}

		public override void UpdatePropertyValues()
		{
			base.UpdatePropertyValues();
			// Reading OnClicked creates the command if it does not exist yet.
			OnClicked.RaiseCanExecuteChangedOnUi();
		}
	}

	public class ContainerDisplayWithCheckBox : ContainerDisplay
	{
		private bool _isEnabled = true;

		public ContainerDisplayWithCheckBox(object item, PropertyInfo info, ContainerAttribute definition)
			: base(item, info, definition)
		{
		}

		private IEnumerable<ContainerDetailWithCheckBox?> RealValues => this.Values.OfType<ContainerDetailWithCheckBox>();

		public string? OnCheckedDescription
		{
			get => this.RealValues.Define(v => v!.OnCheckedDescription);
			set { }//needed for object setter
		}

		public bool IsCheckedEnabled => this.RealValues.Define(v => v!.IsChecked.IsEnabled);

		public bool? IsChecked
		{
			get => this.RealValues.Define(v => v!.IsChecked.DisplayValue);

			set
			{
				// Builds a BoolValue over the IsChecked of every checkbox detail and gets its
				// command for the new value, with null treated as false. The command runs on a
				// background task, and IsEnabled stays false until the run completes.
				var multiWrapper = IoC.Current.Container.GetInstance<IMultiWrapper>();
				if (this.RealValues.FirstOrDefault() != null)
				{
					var isChecked = multiWrapper.Factory(null, typeof(ContainerDetailWithCheckBox).GetProperty(nameof(ContainerDetailWithCheckBox.IsChecked)), new GarsaliaThreadSafeList<object>(this.RealValues), () => Injector.GetInstance<IFacade>().PropertyPanelViewModel) as BoolValue;
					var cmd = isChecked!.CommandWhenChanged(value ?? false);
					cmd.Facade = Injector.GetInstance<IFacade>();
					IsEnabled = false;
					Task.Run(async () =>
					{
						await cmd.Run();
						IsEnabled = true;
					});
				}

				// Raised right after the task starts, whether or not any details existed.
				RaisePropertyChanged(nameof(IsChecked));
			}
		}

		public bool IsEnabled
		{
			get => this._isEnabled;
			set
			{
				// PropertyChanged is raised only on an actual change.
				if (this._isEnabled == value)
				{
					return;
				}
				this._isEnabled = value;
				RaisePropertyChanged(nameof(IsEnabled));
			}
		}

		/// <summary>
		/// Also refreshes the checkbox state, which is read from the details on each access.
		/// </summary>
		public override void UpdatePropertyValues()
		{
			base.UpdatePropertyValues();
			RaisePropertyChanged(nameof(IsChecked));
			RaisePropertyChanged(nameof(IsCheckedEnabled));
		}
	}
}
