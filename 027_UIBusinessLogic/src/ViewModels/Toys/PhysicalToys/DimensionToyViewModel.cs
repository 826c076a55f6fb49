/*
 * Wraps a dimension toy for the UI, keeping label visibility, label position, label-size override,
 * label size and the color flag, and saving them through a schema-versioned serializer. Its
 * bindable display properties change values by issuing SetViewModelPropertyCommand instances and
 * disable themselves while the toy is locked. CommonInit runs from the constructor that takes a
 * facade and again from OnFacadeAssigned. It finds the nearest toy that overrides criteria
 * nominals and, once that toy is wrapped, watches its criteria provider so any property change
 * redraws this dimension. OnDispose releases that subscription, and Serialize must write fields in
 * exactly the order the deserializing constructor reads them.
 */
using GARSALIA.Core;

using GARSALIA.Data.Framework;

using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Dimensions;

using GARSALIA.GraphicsPanes;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Linq;

using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Data;

using UI.Localization;

using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

/// <summary>
/// This is the base class for dimension toy view model implementations.
/// </summary>
/// <typeparam name="T">
/// The actual dimension toy type that this class wraps.</typeparam>
[Blur("DimensionToyViewModel", 2)]
public abstract class DimensionToyViewModel<T> : ToyViewModel<T>, ICalloutProvider, IDimensionableToyViewModel, IColorableToyViewModel
   where T : DimensionToy
{
   public bool ShowLabel { get; set; } = true;

   /// <summary>
   /// Written and read back by serialization; readonly still permits the assignment in the
   /// deserializing constructor.
   /// </summary>
   private readonly double _labelPosition = 0.5; // used in the renderer to put the dimension label text in the graphics

   private BoolValue _showLabelValue;

   private LabelValue _dimensionSizeControlText;

   /// <summary>
   /// Used in databinding to change the dimension label size with bindable controls.
   /// </summary>
   private LengthIterator _dimensionLabelSizeValue;

   private BoolValue _overrideLabelUseDefaultValue;

   /// <summary>
   /// Used only while OverrideDefaultLabelSize is true; otherwise the application setting supplies
   /// the size.
   /// </summary>
   private double _dimensionLabelSize = 0.15;

   protected ICalloutInformation _calloutInfo;

   private ColorBindable _colorBindable;

   [Container(Group.Nominal, Group.None, 1000, Order = 60)]
   public ContainerDetail NominalGroup { get; } = new() { IsExpanded = true };

   [Container(Group.Actual, Group.None, 1000, Order = 65)]
   public ContainerDetail ActualGroup { get; } = new() { IsExpanded = true };

   protected DimensionToyViewModel(T toy, IFacade facade, VisibilityState desiredVisibility) :
      base(toy, facade, desiredVisibility)
   {
      CommonInit();
   }

   protected DimensionToyViewModel(BlurSerializer s) : base(s)
   {
      // Later reads depend on the saved schema, so older streams can still be loaded.
      int schema = s.GetSavedSchema(this);
      ShowLabel = s.ReadBool();
      _labelPosition = s.ReadDouble();
      OverrideDefaultLabelSize = s.ReadBool();
      // Streams saved before schema 1 kept the opposite meaning of this flag, so it is inverted,
      // e.g. a saved true becomes false.
      if (schema < 1)
      {
         OverrideDefaultLabelSize = !OverrideDefaultLabelSize;
      }

      _dimensionLabelSize = s.ReadDouble();

      UsingSpecialColor = s.ReadBool();

      // Only schema 2 and later contain a label manager; for older streams the field stays null
      // and the LabelManager property creates one on first use.
      if (schema >= 2)
      {
         _labelManager = (LabelManager)s.ReadObject();
      }
   }

   /// <summary>
   /// The order of writes must match the reads in the deserializing constructor.
   /// </summary>
   public override void Serialize(BlurSerializer s)
   {
      base.Serialize(s);
      s.Write(ShowLabel);
      s.Write(_labelPosition);
      s.Write(OverrideDefaultLabelSize);
      s.Write(_dimensionLabelSize);
      s.Write(UsingSpecialColor);
      s.Write(_labelManager);
   }

   public override void OnFacadeAssigned()
   {
      base.OnFacadeAssigned();
      // Going through the LabelManager property ensures a manager exists even when an older stream
      // held none.
      LabelManager.OnFacadeAssigned(Facade,Toy);
      CommonInit();

   }

   private void CommonInit()
   {
      // Walks up from this toy to the nearest toy that overrides criteria nominals.
      IOverrideCriteriaNominals criteria = GetCriteriaProvider(Toy);
      // The callback receives the view model of that toy once it is wrapped; anything other than
      // ICriteria throws.
      Facade.ViewModelManager.OnToyWrapped((Toy)criteria, dimensionFeatureToyVm =>
      {
         switch (dimensionFeatureToyVm)
         {
            case ICriteria csp:
               // Any property change on the criteria provider may alter nominals, so only this
               // view model is redrawn; the subscription is kept so OnDispose can release it.
               _nominalOverridePotentiallyUpdated = csp.CriteriaSetProvider.ObservePropertyChanged().Subscribe(_ =>
               {
                  Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(this.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
               });
               break;
            default:
               throw new InvalidOperationException("Expecting that parentToyVm is of type ICriteria.");
         }
      });
   }

   /// <summary>
   /// Returns the toy itself if it implements the interface, otherwise recurses to its parent,
   /// stopping with null at a missing parent or at a RootToy. Example: a dimension under such a
   /// feature returns that feature.
   /// </summary>
   private static IOverrideCriteriaNominals? GetCriteriaProvider(Toy toy)
   {
      switch(toy)
      {
         case IOverrideCriteriaNominals x:
            return x;
         default:
            Toy? parent = toy.GetParent()?.GetToy();
            if (parent == null)
            {
               return null;
            }

            switch (parent)
            {
               case RootToy:
                  return null;
               default:
                  return GetCriteriaProvider(parent);
            }
      }
   }

   public override bool IsValid => Toy.Valid;

   public override void ProcessorRefresh()
   {
      base.ProcessorRefresh();
      // IsValid reads Toy.Valid directly, so raising the change after a refresh makes bindings
      // read the new state.
      RaisePropertyChanged(nameof(IsValid));
   }

   public override AdornmentIcon AdornmentIcon
   {
      get
      {
         // A non-None icon from the base class takes priority; the validity warning, and its
         // tooltip, apply only when the base reports nothing.
         AdornmentIcon prev = base.AdornmentIcon;
         if (prev != AdornmentIcon.None)
         {
            return prev;
         }

         if (!Toy.Valid)
         {
            AdornmentToolTip = PropertyStrings.Entity_is_not_currently_valid_;
            return AdornmentIcon.Warning;
         }

         return prev;
      }
   }

   public bool OverrideDefaultLabelSize { get; set; }

   /// <summary>
   /// The setter always stores the value, so a custom size survives while the override is off and
   /// returns when it is switched back on.
   /// </summary>
   public double DimensionLabelSize
   {
      get
      {
         if (OverrideDefaultLabelSize)
         {
            return _dimensionLabelSize;
         }

         return OverwriteSettingsProfile<ApplicationSettings>.Instance.DimensionLabelTextSize;
      }
      set => _dimensionLabelSize = value;
   }

   /// <summary>
   /// Created lazily; toggling issues a command that sets ShowLabel, and the control is disabled
   /// while the toy is locked.
   /// </summary>
   [Property(Group.None, true, 16, nameof(PropertyStrings.BoolEntryLabelLeft), CompositeGroup.None, false, false)]
   public BoolValue ShowLabelValue => _showLabelValue ??= new BoolValue(() => PropertyStrings.Show_Label)
   {
      DataSource = () => ShowLabel,
      CommandWhenChanged = value
         => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(ShowLabel)), Toy, toyVm => toyVm, value),
      EnabledCheck = () => !Toy.Locked
   };

   /// <summary>
   /// This caption's enabled state depends on LockedByUser, not on Toy.Locked.
   /// </summary>
   [Property(Group.None, true, 50, compositeGroup: CompositeGroup.DimensionLabelSize)]
   public LabelValue DimensionSizeControlText => _dimensionSizeControlText ??= new LabelValue(() => PropertyStrings.Dimension_Label_Size) { EnabledCheck = () => !LockedByUser };

   [Property(Group.None, true, 50, compositeGroup: CompositeGroup.DimensionLabelSize)]
   public LengthIterator DimensionLabelSizeValue
   {
      get
      {
         if (_dimensionLabelSizeValue == null)
         {
            // Accepts 0.001 to 100, is editable only when the override is on and the toy is
            // unlocked, and commits by setting the private field by name.
            var labelSizeValue = new LengthValue(() => Facade, () => PropertyStrings.Dimension_Label_Size,
               DisplayPropertyTooltip.None)
            {
               DataSource = () => DimensionLabelSize,
               EnabledCheck = () => OverrideDefaultLabelSize && !Toy.Locked,
               MinValue = 0.001,
               MaxValue = 100,
               CommandWhenChanged = (double val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_dimensionLabelSize)), new List<Toy>() { Toy },
                                    toyVm => toyVm, val, () => PropertyStrings.SetDimensionLabelSize)
            };

            // The step callback runs its command at once, whereas the edit box returns a command
            // for the caller to run.
            _dimensionLabelSizeValue = new LengthIterator(() => Facade, labelSizeValue, (double value) =>
            {
               // this destination gets called when the user flicks up.  We need to code a set command here:
               var command = new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_dimensionLabelSize)),
                  new List<Toy> { Toy }, toyVm => toyVm, value, () => PropertyStrings.SetDimensionLabelSize);
               command.Do();
            })
            {
               // Each step is 20% of the current value: from 0.15 a step of 0.03 gives 0.18.
               StepSizeFunction = x => x * 0.20
            };
         }
         return _dimensionLabelSizeValue;
      }
   }

   [Property(Group.None, true, 50, compositeGroup: CompositeGroup.DimensionLabelSize)]
   public BoolValue OverrideLabelSizeDefaultValue
   {
      get
      {
         if (_overrideLabelUseDefaultValue == null)
         {
            // Turning this on makes DimensionLabelSize return the stored size instead of the
            // application default.
            _overrideLabelUseDefaultValue = new BoolValue(() => Strings.Override, DisplayPropertyTooltip.None)
            {
               DataSource = () => OverrideDefaultLabelSize,
               EnabledCheck = () => !Toy.Locked,
               CommandWhenChanged = (bool value) => new SetViewModelPropertyCommand(Facade,
                        this.GetPropOrField(nameof(OverrideDefaultLabelSize)), new List<Toy> { Toy },
                        toyVm => toyVm, value, () => PropertyStrings.ToggleDefaultDimensionLabelSize),
            };
         }
         return _overrideLabelUseDefaultValue;
      }
   }

   public string ReportingFrame { get; }

   private LabelManager _labelManager;

   /// <summary>
   /// Starts as true; deserialization replaces it with the saved value.
   /// </summary>
   private bool _usingSpecialColor = true;

   [Property(Group.None, true, 1000, Order = 10, Intersectable = true, PreferedTemplate = "ToyColorTemplate")]
   public ColorBindable ColorBindable
   {
      get
      {
         if (_colorBindable == null)
         {
            // The default-color check is bound to UsingSpecialColor.
            _colorBindable = GetColorDisplayProperty(true, () => true, () => PropertyStrings.Use_Default,
                                                            () => UsingSpecialColor,
                                                            DisplayPropertyTooltip.UseDefaultColorTooltip);
         }

         return _colorBindable;
      }
   }

   public bool UsingSpecialColor { get => _usingSpecialColor; set => _usingSpecialColor = value; }

   public LabelManager LabelManager => _labelManager ??= new LabelManager(Facade, Toy);

   public double? GetCriteriaNominal()
   {
      // Finds the first criteriable ancestor view model and asks its toleranced criteria set for
      // the criteria representing this toy; a missing owner or criteria yields null.
      ICriteria? owner = this.GetFirstCriteriableToyVmAncestor(Facade);
      ICriteriaDouble? criteria = owner?.CriteriaSetProvider.TolerancedCriteriaSet.GetCriteriaThatRepresentsToy(Toy);
      return criteria?.Nominal;
   }

   protected ITolerancedCriteriaDouble? GetTolerancedCriteria()
   {
      ICriteria? owner = this.GetFirstCriteriableToyVmAncestor(Facade);
      return owner?.CriteriaSetProvider.TolerancedCriteriaSet.GetTolerancedCriteriaThatRepresentsToy(Toy);
   }

   public abstract List<DimensionableCharacteristic> GetDimensions();

   public abstract ICalloutInformation CalloutInfo { get; }

   protected override void OnDispose()
   {
      // Released before base disposal so a later criteria change no longer triggers a redraw of
      // this view model.
      _nominalOverridePotentiallyUpdated?.Dispose();
      base.OnDispose();
   }

   private IDisposable? _nominalOverridePotentiallyUpdated;
}
