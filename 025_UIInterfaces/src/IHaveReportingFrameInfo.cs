/*
 * Reports the reporting frame name, which may be null. It checks whether a FrameToy can serve as
 * that frame and builds the command that sets it.
 */
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UiCollectionManager;

namespace UI.Interfaces;

public interface IHaveReportingFrameInfo : IItemProvider<ICriteriaDetail>
{
	[CanBeNull]
	string GetReportingFrameName();

	ICommandBase CreateSetReportingFrameCommand(FrameToy frameToy);

	bool CanUseAsReportingFrame(FrameToy frameToy);
}
