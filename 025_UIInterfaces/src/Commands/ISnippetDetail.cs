/*
 * A snippet that makes new instances through Create and takes a script key and values.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands;

public interface ISnippetDetail
{
	ISnippetDetail Create();

	void SetInterpretation(IFacade facade, string scriptKey, Dictionary<string, object> scriptValues);
	
}
