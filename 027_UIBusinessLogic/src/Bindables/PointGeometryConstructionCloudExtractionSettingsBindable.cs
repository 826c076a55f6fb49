/*
 * Presents a point construction's cloud-extraction zone as a set of advanced editable values: a
 * label, two mode flags, a radius and a length. Each getter creates its value on first access and
 * caches it in a field. The value's delegates read the current PointCloudExtractionSettings and
 * issue a command against this construction when the user edits. They also disable editing while
 * the construction is locked. Both mode flags are derived from the single ExtractionMode setting,
 * so at most one of them shows true.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Bindables;

public class PointGeometryConstructionCloudExtractionSettingsBindable(IFacade facade, GeometryConstruction construction)
   : GeometryConstructionCloudExtractionSettingsBindable(facade, construction)
{
   private LabelValue _extractionZoneLabel;
   private LengthValue _extractionRadius;
   private LengthValue _extractionLength;
   private BoolValue _sphericalMode;
   private BoolValue _cylindricalMode;

   protected override IManageSettingsProfilesViewModel CreateManageCloudExtractionSettingsVm()
      => new ManagePointCloudExtractionSettingsViewModel(_facade, Settings, _facade.ViewModelManager.ViewModelForToy(Construction));

   protected override bool HasAdvancedSettings => true;

   private PointCloudExtractionSettings _settings => Settings as PointCloudExtractionSettings;

   /// <summary>
   /// This is false when the settings are missing or are not point settings, because the
   /// null-conditional comparison then yields false.
   /// </summary>
   private bool UsingCylindricalExtraction => _settings?.ExtractionMode == PointCloudExtractionSettings.ExtractionMethods.Cylindrical;

   /// <summary>
   /// This is a heading only. It has no data source or change command, just the same lock-based
   /// enable rule.
   /// </summary>
   [Property(Group.Inputs_CloudExtraction_Advanced, true, 1000, Composite = CompositeGroup.PointCloudExtractionSettings)]
   public LabelValue ExtractionZoneLabel => _extractionZoneLabel ??= new LabelValue(() => Strings.Extraction_Zone)
   {
      EnabledCheck = () => !Construction.Locked
   };

   [Property(Group.Inputs_CloudExtraction_Advanced, true, 1000, Composite = CompositeGroup.PointCloudExtractionSettings)]
   public BoolValue SphericalMode
   {
      get
      {
         if (_sphericalMode == null)
         {
            _sphericalMode = new BoolValue(() => PropertyStrings.Spherical, DisplayPropertyTooltip.None);

            // This is computed, not stored. For example, with ExtractionMode set to Cylindrical,
            // this reads false and CylindricalMode reads true.
            _sphericalMode.DataSource = () => _settings?.ExtractionMode == PointCloudExtractionSettings.ExtractionMethods.Spherical;

            // The command always requests Spherical, whatever value the user toggled to. Choosing
            // this flag switches the mode, and the other flag follows through its own data source.
            _sphericalMode.OnUserChanged = () => new SetExtractionModeCommand(_facade,
               Construction.Yield(),
               PointCloudExtractionSettings.ExtractionMethods.Spherical);

            _sphericalMode.EnabledCheck = () => !Construction.Locked;
         }

         return _sphericalMode;
      }
   }

   [Property(Group.Inputs_CloudExtraction_Advanced, true, 1000, Composite = CompositeGroup.PointCloudExtractionSettings)]
   public BoolValue CylindricalMode
   {
      get
      {
         if (_cylindricalMode == null)
         {
            _cylindricalMode = new BoolValue(() => PropertyStrings.Cylindrical, DisplayPropertyTooltip.None);

            _cylindricalMode.DataSource = () => _settings?.ExtractionMode == PointCloudExtractionSettings.ExtractionMethods.Cylindrical;

            _cylindricalMode.OnUserChanged = () => new SetExtractionModeCommand(_facade,
               Construction.Yield(),
               PointCloudExtractionSettings.ExtractionMethods.Cylindrical);

            _cylindricalMode.EnabledCheck = () => !Construction.Locked;
         }

         return _cylindricalMode;
      }
   }

   [Property(Group.Inputs_CloudExtraction_Advanced, true, 1000, Composite = CompositeGroup.PointCloudExtractionSettings)]
   public LengthValue ExtractionRadius
   {
      get
      {
         if (_extractionRadius == null)
         {
            _extractionRadius = new LengthValue(() => _facade, () => PropertyStrings.Radius, DisplayPropertyTooltip.None);

            _extractionRadius.DataSource = () => _settings?.ExtractionRadius;

            // Sends BuildingValue, the value being entered, rather than the stored radius.
            _extractionRadius.OnUserChanged = () => new SetExtractionRadiusCommand(_facade,
               Construction.Yield(),
               _extractionRadius.BuildingValue);

            _extractionRadius.EnabledCheck = () => !Construction.Locked;
         }

         return _extractionRadius;
      }
   }

   [Property(Group.Inputs_CloudExtraction_Advanced, true, 1000, Composite = CompositeGroup.PointCloudExtractionSettings)]
   public LengthValue ExtractionLength
   {
      get
      {
         if (_extractionLength == null)
         {
            _extractionLength = new LengthValue(() => _facade, () => Strings.Length, DisplayPropertyTooltip.None);

            _extractionLength.DataSource = () => _settings?.ExtractionLength;

            _extractionLength.OnUserChanged = () => new SetExtractionLengthCommand(_facade,
               Construction.Yield(),
               _extractionLength.BuildingValue);

            // Length applies only to cylindrical extraction. In Spherical mode, with missing
            // settings, or on a locked construction, the field is disabled, though its data source
            // still reads ExtractionLength.
            _extractionLength.EnabledCheck = () => UsingCylindricalExtraction && !Construction.Locked;
         }

         return _extractionLength;
      }
   }
}
