/*
 * Turns a feature found on a cross-section cut into a construction fitted to the cut's cloud
 * slice. Do checks the guard and creates the construction under the cut's holder from the slice's
 * cubby. It then marks the extracted toy, sets it as the construction's nominal, switches the
 * construction to extract from the cloud and tunes the extraction settings for its shape. Facade
 * sweeps run before the slice is read and after the settings change.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Constructions;
using static GARSALIA.Fitting.Geometry.CircleExtraction;
using static GARSALIA.Fitting.Geometry.SlotExtraction;

namespace UI.BusinessLogic.Commands
{
    public class ExtractFeatureFromCrossSectionCommand : CommandWithCubbyResultsBase
    {
        public CrossSectionCutToy CutToy { get; set; }
        public PhysicalToy ExtractedToy { get; set; }

        /// <summary>
        /// A missing extracted toy is reported before a locked cut, so an unsupported feature on a
        /// locked cut gives the unsupported message.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (ExtractedToy is null)
                {
                    return new CommandFailureException(CommandStrings.This_Feature_Is_Not_Supported);
                }

                if (CutToy.Locked)
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

                return null;
            }
        }

        public ExtractFeatureFromCrossSectionCommand(IFacade facade, CrossSectionCutToy cutToy,
            PhysicalToy extractedToy) : base(facade)
        {
            CutToy = cutToy;
            ExtractedToy = extractedToy;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                // Each read of CanExecuteException builds a new exception, so the one thrown is
                // not the instance tested above.
                throw CanExecuteException;
            }

            Facade.DemandSweep();

            var cld = CutToy.GetCloudSlice();
            var sliceCubby = cld?.GetFirstHolderOfMe();
            // A cut without a cloud slice, or a slice with no holder, fails the command before
            // anything is created.
            if (sliceCubby is null)
            {
                throw new CommandFailureException(CommandStrings.Command_Failure);
            }

            var behavior = MetrologyBuilding.MakeDefaultConstructionBehaviorFromPhysicalToy(ExtractedToy);
            var cc = new CreateConstructionCommand(Facade,
                behavior,
                false,
                CutToy.GetFirstHolderOfMe(),
                sliceCubby.YieldList(),
                false,
                null,
                false, false, true);
            DoNestedCommand(cc, cancelToken: cancelToken);
            ExtractedToy.WasExtractedFromCad = true;

            // The new construction is the target and the extracted toy its nominal.
            var sc = new SetNominalCommand(Facade, cc.NewToy.Yield(), ExtractedToy);
            DoNestedCommand(sc, cancelToken);
            var con = cc.NewToy;

            con.Behavior.DesiredConstructionMethod = ConstructionMethod.ExtractFromCloud;
            // Circles and slots are set to non-automatic plane-cut-point extraction, lines take
            // the cut's plane as their only input, and points only lose automatic mode; any other
            // shape fails here, after the construction and nominal were already made.
            switch (behavior)
            {
                case CircleBehavior circBehav:
                    if (circBehav.TypedSettings.CloudExtractionSettings is CircleCloudExtractionSettings circleExSettings)
                    {
                        circleExSettings.Automatic = false;
                        circleExSettings.DesiredExtractionMethod = CircleExtractionMethod.PlaneCutPoints;
                    }
                    break;
                case LineBehavior _:
                    con.SetSingleInputPlane(CutToy.PlaneToyObject);
                    break;
                case SlotBehavior slotBehav:
                    if (slotBehav.TypedSettings.CloudExtractionSettings is SlotCloudExtractionSettings cloudExSettings)
                    {
                        cloudExSettings.Automatic = false;
                        cloudExSettings.DesiredExtractionMethod = SlotExtractionMethod.PlaneCutPoints;
                    }
                    break;
                case PointBehavior pointBehave:
                    if (pointBehave.TypedSettings.CloudExtractionSettings is PointCloudExtractionSettings pointExSettings)
                    {
                        pointExSettings.Automatic = false;
                    }
                    break;
                default:
                    throw new CommandFailureException(CommandStrings.Extract_CrossSection_Features);
            }
            Facade.DemandSweep();
        }

        public override string Description { get => CommandStrings.Extract_CrossSection_Features; set { } }
    }
}
