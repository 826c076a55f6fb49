/*
 * Collects the application's user actions as read-only properties on one disposable object,
 * grouped by area: clipboard, selection, deletion and grouping, file opening, CAD face work,
 * report items, extraction, alignments, measurement tools and instruments. The properties use
 * three contracts, IMenuUserAction, plain IUserAction and ISubscribingUserAction, so a caller can
 * only use what its property's type offers.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Graphics;

namespace UI.Interfaces.Data
{
    public interface IUserActions : IDisposable
    {
        /// <summary>
        /// Every property from here down to InvertCloudSelection is typed IMenuUserAction.
        /// </summary>
        IMenuUserAction CutToClipboardUserAction { get; }
        IMenuUserAction CopyToClipboardUserAction { get; }
        IMenuUserAction PasteFromClipboardUserAction { get; }
        IMenuUserAction ClearClipboardUserAction { get; }

        IMenuUserAction SelectAllUserAction { get; }
        IMenuUserAction DeselectAllUserAction { get; }

        IMenuUserAction DeleteSelectedObjectsUserAction { get; }
        IMenuUserAction DeleteCloudPointsUserAction { get; }
        IMenuUserAction FreezeAllUserAction { get; }
        IMenuUserAction GroupUserAction { get; }
        IMenuUserAction UngroupUserAction { get; }

        IMenuUserAction OpenFileUserAction { get; }
        IMenuUserAction OpenSampleFileUserAction { get; }

        IMenuUserAction OpenRecentUserAction { get; }
        IMenuUserAction OpenImportRecentUserAction { get; }

        IMenuUserAction PushToCriteriaPanelUserAction { get; }

        IMenuUserAction RemoveUnMeasuredFeaturesUserAction { get; }

        IMenuUserAction MakeOffsetCopiesUserAction { get; }

        IMenuUserAction ForceRefreshUserAction { get; }

        IMenuUserAction OnThingChangeSelectedToysAndSweepUserAction { get; }

        IMenuUserAction InvertCloudSelectionUserAction { get; }

        /// <summary>
        /// CAD import is a plain IUserAction, unlike the menu actions above.
        /// </summary>
        IUserAction ImportCADUserAction { get; }

        // Start of whatever these are.
        ISubscribingUserAction ReverseCadFacesUserAction { get; }

        /// <summary>
        /// Like ReverseCadFaces, the CAD face actions that follow and PushToPropertiesPanel are
        /// ISubscribingUserAction.
        /// </summary>
        ISubscribingUserAction DeleteCadFacesUserAction { get; }

        ISubscribingUserAction CreateCadFromFacesUserAction { get; }

        ISubscribingUserAction ExtractMultipleHolesFromCadUserAction { get; }

        ISubscribingUserAction MirrorCadUserAction { get; }

        ISubscribingUserAction PushToPropertiesPanelUserAction { get; }
        // End of whatever these are.

        ISubscribingUserAction AddScaleBarUserAction { get; }
        /// <summary>
        /// Callouts, reports, drawings, title pages and page layouts are plain IUserAction, while
        /// AddScaleBar above is subscribing.
        /// </summary>
        IUserAction AddCalloutUserAction { get; }
        IUserAction AddRegionalCalloutUserAction { get; }
        IUserAction CreateReportUserAction { get; }
        IUserAction CreateSPCReportUserAction { get; }
        IUserAction AddQuickDrawingUserAction { get; }
        IUserAction AddDrawingUserAction { get; }
        IUserAction AddTitlePageUserAction { get; }
        IUserAction LoadTitlePageUserAction { get; }
        IUserAction AddPageLayoutUserAction { get; }
        IUserAction LoadPageLayoutUserAction { get; }

        /// <summary>
        /// Extraction from CAD or cloud is subscribing, while both cross-section extractions are
        /// plain IUserAction.
        /// </summary>
        ISubscribingUserAction ExtractFromCadUserAction { get; }
        ISubscribingUserAction ExtractFromCloudUserAction { get; }
        IUserAction ExtractFeaturesFromCrossSectionUserAction { get; }
        IUserAction ExtractFeaturesFromCrossSectionUsingPointsUserAction { get; }

        /// <summary>
        /// Alignments are subscribing, except cloud-to-cloud, which is a plain IUserAction.
        /// </summary>
        ISubscribingUserAction AddRelationshipAlignUserAction { get; }
        ISubscribingUserAction AddQuickAlignUserAction { get; }
        ISubscribingUserAction AddRpsAlignUserAction { get; }
        ISubscribingUserAction AddFrameAlignUserAction { get; }
        ISubscribingUserAction AddBestFitPtsToPtsAlignUserAction { get; }
        ISubscribingUserAction AddCloudToCADUserAction { get; }
        IUserAction AddCloudToCloudAlignUserAction { get; }
        ISubscribingUserAction AddNetworkAlignUserAction { get; }
        ISubscribingUserAction AddDatumAlignmentUserAction { get; }

        /// <summary>
        /// Drift check and automeasure are subscribing; watch window, measurement trigger and mesh
        /// maker are plain.
        /// </summary>
        ISubscribingUserAction AddDriftCheckUserAction { get; }
        ISubscribingUserAction AddAutomeasureUserAction { get; }
        IUserAction AddWatchWindowUserAction { get; }
        IUserAction AddMeasurementTriggerUserAction { get; }
        IUserAction AddMeshMakerUserAction { get; }

        /// <summary>
        /// The instrument and quick-comparison actions are subscribing; the criteria window action
        /// is plain.
        /// </summary>
        ISubscribingUserAction PointInstrumentUserAction { get; }
        ISubscribingUserAction PointInstrumentAndMeasureUserAction { get; }
        ISubscribingUserAction SimulateMeasurementsWithInstrumentUserAction { get; }
        ISubscribingUserAction QuickComparisonUserAction { get; }
        IUserAction AddCriteriaWindowUserAction { get; }

        IUserAction RemoveBoundaryPointsUserAction { get; }
    }
}
