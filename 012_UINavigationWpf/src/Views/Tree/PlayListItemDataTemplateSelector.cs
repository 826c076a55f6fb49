/*
 * Template selectors for play-list tree items, chosen from the toy view model inside each cubby.
 * Folder toys are matched first. The list selector gives Blank to anything that is not a cubby
 * holding a play toy. The name-edit selector has no blank case.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;

namespace UI.Navigation.Wpf.Views.Tree;

public class PlayListItemDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate Blank { get; set; }
    public HierarchicalDataTemplate DefaultPlayToyTemplate { get; set; }
    public HierarchicalDataTemplate FolderToyTemplate { get; set; }
    public HierarchicalDataTemplate PlayMeasurementTargetTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Checked before the play-toy test, so folders get their own template.
        if(item is ICubbyViewModel { ToyViewModel: FolderToyViewModel})
            return FolderToyTemplate;

        // Covers null items, non-cubby items and cubbies whose toy is not a play toy; all of them
        // get Blank.
        if ((item as ICubbyViewModel)?.ToyViewModel is not IPlayToyViewModel playViewModel)
            return Blank;

        if(playViewModel is PlayMeasurementTargetViewModel)
            return PlayMeasurementTargetTemplate;

        return DefaultPlayToyTemplate;
    }
}

public class PlayToyNameEditTemplateSelector : DataTemplateSelector
{
    public HierarchicalDataTemplate DefaultPlayToyTemplate { get; set; }
    public HierarchicalDataTemplate FolderToyTemplate { get; set; }
    public HierarchicalDataTemplate PlayMeasurementTargetTemplate { get; set; }
    public override DataTemplate SelectTemplate (object item, DependencyObject container)
    {
        if(item is ICubbyViewModel { ToyViewModel: FolderToyViewModel})
            return FolderToyTemplate;

        if (item is ICubbyViewModel { ToyViewModel: PlayMeasurementTargetViewModel })
            return PlayMeasurementTargetTemplate;

        // Unlike the list selector, anything unmatched here, including null or non-cubby items,
        // gets the default template.
        return DefaultPlayToyTemplate;
    }
}
