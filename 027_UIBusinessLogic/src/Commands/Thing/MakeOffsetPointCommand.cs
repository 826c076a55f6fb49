/*
 * Places one offset point, either as a point in a point group or as a new point construction
 * feature, depending on the offset point mode. In Points mode it first makes sure a connected
 * point group exists, creating one through a nested command if needed, then creates the named
 * point under that group's first holder. In PointFeatures mode it creates a construction with
 * point behavior and adds a new PointToy at the offset location as either its nominal or an input.
 * Any other mode value does nothing. NewPointToyCreated and PointGroupToy report the results to
 * the caller.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class MakeOffsetPointCommand : CommandWithCubbyResultsBase
    {
        private readonly NVector3 _newPoint;
        private readonly CreateOffsetPointsViewModel.OffsetPointModes _offsetPointMode;
        private readonly string _offsetSourceName;
        private readonly CreateOffsetPointsViewModel.OffsetPointFeatureDestination _offsetPointDestination;

        public override Exception? CanExecuteException => null;

        public PointToy? NewPointToyCreated { get; private set; }

        /// <summary>
        /// Do replaces this with a newly created group when the supplied one is null or
        /// disconnected. Afterwards it names the group that received the point.
        /// </summary>
        public PointGroupToy? PointGroupToy { get; set; }

        public override string Description { get; set; } = Strings.Make_Offset_Points;

        public MakeOffsetPointCommand(IFacade facade, NVector3 newPoint, PointGroupToy? pointGroupToyForNewPoints,
            CreateOffsetPointsViewModel.OffsetPointModes offsetPointMode, string offsetSourceName,
            CreateOffsetPointsViewModel.OffsetPointFeatureDestination offsetPointDestination) : base(facade)
        {
            _newPoint = newPoint;
            PointGroupToy = pointGroupToyForNewPoints;
            _offsetPointMode = offsetPointMode;
            _offsetSourceName = offsetSourceName;
            _offsetPointDestination = offsetPointDestination;
        }


        public override void Do(CancellationToken cancelToken = default)
        {
            // If we don't have a selected point group and we're creating root points, let's create a new point group.
            if (_offsetPointMode == CreateOffsetPointsViewModel.OffsetPointModes.Points &&
                ((PointGroupToy == null) || PointGroupToy.IsDisconnected()))
            {
                var createPointGroupCommand = new CreatePointGroupCommand(Facade, null, null, false, true, -1)
                {
                    Name = CommandStrings.Offset_Points
                };
                DoNestedCommand(createPointGroupCommand, cancelToken);
                // The group created by the nested command becomes the one the point is added to
                // below.
                PointGroupToy = createPointGroupCommand.NewToy;
            }

            if (_offsetPointMode == CreateOffsetPointsViewModel.OffsetPointModes.Points)
            {
                var offsetPointName = string.Format(CommandStrings.ConstructionName_Offset, _offsetSourceName);
                // Safe to dereference because the branch above guarantees a connected group in
                // Points mode.
                var createPointCommand = new CreatePointCommand(Facade, offsetPointName,
                    PointGroupToy!.GetFirstHolderOfMe(), _newPoint, NVector3.Invalid);
                DoNestedCommand(createPointCommand, cancelToken);
                NewPointToyCreated = createPointCommand.NewToy;
            }
            else if (_offsetPointMode == CreateOffsetPointsViewModel.OffsetPointModes.PointFeatures)
            {
                var measurementManager = Facade.ProjectionPlaneSelector.DataContext;
                // The next unique feature name is used only when that control is enabled;
                // otherwise the name falls back to the offset format of the source name.
                var offsetName = measurementManager.NextFeatureNameControlIsEnabled
                    ? measurementManager.GetNextUniqueFeatureName()
                    : string.Format(CommandStrings.ConstructionName_Offset, _offsetSourceName);
                var createConstructionCommand = new CreateConstructionCommand(Facade, new PointBehavior(), true, null,
                    null, false, offsetName);
                DoNestedCommand(createConstructionCommand, cancelToken);
                var newConstruction = createConstructionCommand.NewToy;

                // This PointToy is created directly rather than through a nested command. It
                // becomes the construction's nominal or one of its inputs, depending on the
                // destination.
                NewPointToyCreated = new PointToy {Point = _newPoint};

                if (_offsetPointDestination == CreateOffsetPointsViewModel.OffsetPointFeatureDestination.Nominal)
                {
                    var setNominalCommand =
                        new SetNominalCommand(Facade, newConstruction.Yield(), NewPointToyCreated);
                    DoNestedCommand(setNominalCommand, cancelToken);
                }
                else
                {
                    // Any destination other than Nominal adds the point to the construction's
                    // input bucket, which is created if absent, under the offset name.
                    Facade.Building.AddToy(newConstruction.GetInputBucketOrAdd(),
                        string.Format(CommandStrings.ConstructionName_Offset, _offsetSourceName), NewPointToyCreated);
                }
            }
        }
    }
}
