/*
 * Chooses a data template for an item in the settings-profile editor by testing the item's runtime
 * type against a fixed list of view model classes and interfaces. Any item that matches none of
 * them, including null, gets EmptyTemplate. The templates are plain settable properties, so they
 * are assigned from outside, and any left unset make the selector return null for their case.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.SettingsProfiles.ViewModels;

namespace UI.WpfCore.Controls
{
    public class EditSettingsProfilesTemplateSelector: DataTemplateSelector
    {

        public DataTemplate EmptyTemplate { get; set; }
        public DataTemplate QuickMeshSettingsTemplate { get; set; }
        public DataTemplate MeshGeneratorSettingsTemplate { get; set;  }
        public DataTemplate WorkingColorizerSettingsTemplate { get; set;  }
        public DataTemplate EdgePointBehaviorSettingsTemplate { get; set; }
        public DataTemplate MeshExtractionSettingsTemplate { get; set; }
        public DataTemplate BasicCloudExtractionSettingsTemplate { get; set; }
        public DataTemplate CircleSlotCloudExtractionSettingsTemplate { get; set; }
        public DataTemplate CylinderConeCloudExtractionSettingsTemplate { get; set; }
        public DataTemplate PointCloudExtractionSettingsTemplate { get; set; }
        
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The cases are tested from top to bottom and the first match wins. An item that is
            // both an IManageCircleSlotExtractionSettings and a
            // ManageCloudExtractionSettingsViewModel gets the circle/slot template. Any more
            // specific case must therefore stay above the ManageCloudExtractionSettingsViewModel
            // case.
            switch (item)
            {
                case ManageQuickMeshSettingsViewModel _:
                    return QuickMeshSettingsTemplate;
                case ManageMeshGeneratorSettingsViewModel _:
                    return MeshGeneratorSettingsTemplate;
                case ManageWorkingColorizerSettingsViewModel _:
                    return WorkingColorizerSettingsTemplate;
                case ManageEdgePointBehaviorSettingsViewModel _:
                    return EdgePointBehaviorSettingsTemplate;
                case ManageMeshExtractionSettingsViewModel _:
                    return MeshExtractionSettingsTemplate;
                case IManageCircleSlotExtractionSettings _:
                    return CircleSlotCloudExtractionSettingsTemplate;
                case IManageCylinderConeSettings _:
                    return CylinderConeCloudExtractionSettingsTemplate;
                case ManagePointCloudExtractionSettingsViewModel _:
                    return PointCloudExtractionSettingsTemplate;
                case ManageCloudExtractionSettingsViewModel _:
                    return BasicCloudExtractionSettingsTemplate;

                default:
                    return EmptyTemplate;
            }

        }

    }
}
