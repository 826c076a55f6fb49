/*
 * Creates the pass flag, error and warning text, label factory and GD&T view model used to display
 * criteria. A multi factory holds a list of single factories, each bound to one CriteriaGDT, and
 * both expose the same Create methods.
 */
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance.Label;

namespace UI.Interfaces;

public interface IGdtCriteriaDisplayFactory : ICriteriaDisplayFactory, IHaveCriteria
{
	IBoolValue CreateDidPassDisplayProperty();
	ITextValue CreateErrorMessageDisplayProperty();
	IGDTViewModel CreateGDTViewModel(IFacade facade);
	ITextValue CreateWarningMessagesDisplayProperty();
	IGdtLabelFactory CreateGdtLabelFactory();
}

public interface IGdtCriteriaDisplayMultiFactory : IGdtCriteriaDisplayFactory
{
	List<IGdtCriteriaDisplaySingleFactory> GdtCriteriaFactories { get; }
}

public interface IGdtCriteriaDisplaySingleFactory : IGdtCriteriaDisplayFactory, ICriteriaDisplaySingleFactory
{
	CriteriaGDT CriteriaGDT { get; }
}
