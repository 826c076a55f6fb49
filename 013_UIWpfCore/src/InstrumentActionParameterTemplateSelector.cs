/*
 * Picks a data template for instrument action parameters: region wrappers and poly-line collection
 * wrappers get their own templates, and every other item, including null, gets
 * SimpleDisplayTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.WpfCore
{
    public class InstrumentActionParameterTemplateSelector : DataTemplateSelector
    {
	    public DataTemplate ActionParamRegionsTemplate
	    {
		    get;
		    set;
	    }	    
	    public DataTemplate ActionParamPolyLinesTemplate
	    {
		    get;
		    set;
	    }
	    public DataTemplate SimpleDisplayTemplate
	    {
		    get;
		    set;
	    }

	    public override DataTemplate SelectTemplate(object item, DependencyObject container)
	    {
		    // The type tests run in order, and the first match wins.
		    if (item is ActionParamRegionsWrapper)
		    {
			    return ActionParamRegionsTemplate;
		    }
		    if (item is ActionParamPolyLinesCollectionWrapper)
		    {
			    return ActionParamPolyLinesTemplate;
		    }

		    return SimpleDisplayTemplate;
		}
    }
}
