using System.Reactive;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Composite;
using UI.BusinessLogic.DisplayProperties;
using GARSALIA.Fitting;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.InstrumentInterfaces;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    /// <summary>Geometry behavior settings.</summary>
    [Blur("IGeometryBehaviorSettingsViewModel", 0)]
    public interface IGeometryBehaviorSettingsViewModel : IConstructionBehaviorSettingsViewModel, IRefreshable, IBlurSerializable
    {
        /// <summary>The point cloud extraction settings.</summary>
        IBaseGeometryConstructionCloudExtractionSettings CloudExtractionSettings { get; }

        /// <summary>The point cloud extraction settings.</summary>
        IGeometryConstructionCloudExtractionSettingsBindable CloudExtractionSettingsBindable { get; }

        /// <summary>The mesh extraction settings.</summary>
        GeometryConstructionMeshExtractionSettings MeshExtractionSettings { get; }

        /// <summary>The mesh extraction settings.</summary>
        GeometryConstructionMeshExtractionSettingsBindable MeshExtractionSettingsBindable { get; }

        /// <summary>Gets or sets a flag indicating whether guidance is enabled.</summary>
        /// <value>The flag indicating whether guidance is enabled.</value>
        bool GuidanceEnabled { get; set; }
    }
    /// <summary>Geometry construction behavior view model.</summary>
    [Blur("IGeometryConstructionBehaviorViewModel", 0)]
    public interface IGeometryConstructionBehaviorViewModel : IConstructionBehaviorViewModelBase<IGeometryBehaviorSettingsViewModel>, IRefreshable, IBlurSerializable
    {
        /// <summary>The bindable fit summary.</summary>
        IFitSummaryBindable FitSummaryBindable { get; }
        
        /// <summary>The details of the fit.</summary>
        ConstructionFitDetailsBindable FitDetailsBindable { get; }
        
        /// <summary>Gets a flag indicating whether to show the cloud extraction settings.</summary>
        /// <value>The flag indicating the visibility of the cloud extraction settings.</value>
        bool ShowCloudExtractionSettings { get; }

        /// <summary>Gets a flag indicating whether to show the mesh extraction settings.</summary>
        /// <value>The flag indicating the visibility of the mesh extraction settings.</value>
        bool ShowMeshExtractionSettings { get; }

        /// <summary>Gets a flag indicating whether to show the fit results output properties.</summary>
        /// <value>The flag indicating the visibility of the fit results output properties.</value>
        bool ShowFitResultsOutputProperties { get; }

        /// <summary>Gets a flag indicating whether to show the fit details.</summary>
        /// <value>The flag indicating the visibility of the fit details.</value>
        bool ShowFitDetails { get; }

        /// <summary>Gets or sets the minimum coverage value.</summary>
        /// <value>The minimum coverage value.</value>
        double MinCoverageValue { get; set; }

        /// <summary>Gets or sets a value indicating whether to use the minimum coverage value.</summary>
        /// <value>A value indicating whether to use the minimum coverage value.</value>
        bool UseMinCoverageValue { get; set; }
    }
}
