/*
 * Exposes the cone construction's linear offset cloud-extraction setting as an editable length in
 * the advanced cloud-extraction group. The getter builds the value once and caches it in a field.
 * Its delegates re-read the current settings and the construction's lock state each time they run.
 * User edits are written back through a command aimed at this construction.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Bindables;

public class ConeGeometryConstructionCloudExtractionSettingsBindable(IFacade facade, GeometryConstruction constructions)
   : GeometryConstructionCloudExtractionSettingsBindable(facade, constructions)
{
   private LengthValue _linearOffset;

   protected override IManageSettingsProfilesViewModel CreateManageCloudExtractionSettingsVm()
      => new ManageConeCloudExtractionSettingsViewModel(_facade, Settings, _facade.ViewModelManager.ViewModelForToy(Construction));

   protected override bool HasAdvancedSettings => true;

   /// <summary>
   /// The cast runs again on every access. When Settings is null or is not
   /// ConeCloudExtractionSettings, this is null and LinearOffset reads as null.
   /// </summary>
   private ConeCloudExtractionSettings _settings => Settings as ConeCloudExtractionSettings;

   [Property(Group.Inputs_CloudExtraction_Advanced, true, 1000, Composite = CompositeGroup.CylinderConeCloudExtractionSettings)]
   public LengthValue LinearOffset
   {
      get
      {
         if (_linearOffset == null)
         {
            _linearOffset = new LengthValue(() => _facade, () => PropertyStrings.Endpoint_Trim_Depth, DisplayPropertyTooltip.None);

            _linearOffset.DataSource = () => _settings?.LinearOffset;

            // A new command is built on each edit from BuildingValue, the value being entered, not
            // from the stored setting.
            _linearOffset.OnUserChanged = () => new SetLinearOffsetCloudSettingsCommand(_facade,
               Construction.Yield(),
               _linearOffset.BuildingValue);

            _linearOffset.EnabledCheck = () => !Construction.Locked;
         }

         return _linearOffset;
      }
   }
}
