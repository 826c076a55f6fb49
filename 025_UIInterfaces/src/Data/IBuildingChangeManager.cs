/*
 * The handler takes its NQueue of BuildingNotification through SetQueueHandler, raises swap and
 * target-updated events, and reports sweep state. The manager pauses, resumes or waits on a
 * building change queue. Pause returns no handle, so the caller that pauses must call resume
 * itself.
 */
using System.ComponentModel;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace UI.Interfaces.Data;

public interface IBuildingChangeHandler : INotifyPropertyChanged
{
	void SetQueueHandler(NQueue<BuildingNotification> queue);

	event ToyViewModelSwappedHandler OnToyViewModelSwapped;

	event MeasurementTargetUpdatedHandler OnMeasurementTargetUpdated;

	bool IsBuildingSweeping { get; }
	bool WasSweepCancelled { get; }
	ICommand OnCancelComputeCycle { get; }

	ICommand OnRequestDirtSweep { get; }
}


public interface IBuildingChangeManager
{
	void PauseBuildingChangeQueue();
	void ResumeBuildingChangeQueue();
	void WaitForBuildingChangeQueueToCatchUp();
}
