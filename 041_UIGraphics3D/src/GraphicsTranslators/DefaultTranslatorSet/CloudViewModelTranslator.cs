/*
 * Keeps a point-cloud graphics entity in step with a cloud view model, and redoes only the work
 * whose inputs changed since the last call. A LastUpdateState object stored in the graphics entity
 * set holds the point count, revisions, boundary mode, direction settings and coloring inputs that
 * were last applied. OnUpdateObjectRequest rebuilds the points when any point input differs, or
 * refreshes only the direction display when only that changed. It then recolors the points from
 * colorizer errors, qualities or intensities when the coloring inputs changed, or strips earlier
 * colors when the cloud has no color data. Last, it hands over to the base translator.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Data.Data;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.Base;
using static UI.Settings.DefaultColors;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class CloudViewModelTranslator : PhysicalToyViewModelTranslator
    {
        /// <summary>
        /// The translator set uses this type to route CloudViewModel instances here; subclasses
        /// override it to reuse the whole update path for their own view model type.
        /// </summary>
        public override Type GetSupportedType() => typeof(CloudViewModel);

        enum CloudEntity { Cloud, Vectors }

        /// <summary>
        /// Per-entity-set cache of the inputs last pushed to the graphics. Each update compares the
        /// current view model and cloud against it to decide whether to rebuild points, recolor or
        /// do nothing.
        /// </summary>
        class LastUpdateState
        {
            public CloudViewModel.BoundaryRenderMode BoundaryMode;
            public int NumberOfRenderedPoints;
            public int ModifiedPointRevision;
            public int ModifiedBoundaryRevision;
            public int MinSelectionIndex = -1;
            public int MaxSelectionIndex = -1;
            public bool HadPointColorsOtherThanSelection;
            public bool WereColorsAddedProgressively;
            /// <summary>
            /// Starts at int.MinValue, so the working-colorizer revision comparison fails on the
            /// first coloring pass unless the revision is itself int.MinValue.
            /// </summary>
            public int ColorRevision = int.MinValue;
            public ColorizationMode ColorizationMode;
            public CloudColoringMode ColoringMode;
            public int ModifiedDirectionRevision;
            public int DirectionIncrement;
            public bool ShowDirections;
        }

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            // Only the cast's target type is checked here, so a view model of another type fails
            // with InvalidCastException.
            var vm = (CloudViewModel)obj;
            var cloud = vm.Toy;

            // When the physical-toy check fails, nothing more is drawn or recorded for this call.
            if (!CheckPhysicalToyAndClearGfxIfNotValid(cloud, gfxSet))
            {
                return;
            }

            // GetOrCreateEntity hands back the same point cloud entity on later calls, so all
            // later steps edit it in place rather than creating a new one.
            var gfxCloud = (IGraphicsPointCloud)gfxSet.GetOrCreateEntity(gPro.AddPointCloud);
            var colorizationMode = DesiredColorizationMode(vm.Facade, cloud, vm);

            // The sentinels force a rebuild on the first call: NumberOfRenderedPoints -1 differs
            // from any non-negative point count, and the revisions start at int.MinValue.
            // BoundaryMode starts equal to the view model's own mode, so it does not trigger
            // anything on its own.
            LastUpdateState lastUpdate = gfxSet.GetOrCreateObject(() => new LastUpdateState
            {
                BoundaryMode = vm.BoundaryMode,
                NumberOfRenderedPoints = -1,
                ModifiedPointRevision = int.MinValue,
                ModifiedBoundaryRevision = int.MinValue,
                ModifiedDirectionRevision = int.MinValue,
                DirectionIncrement = vm.ShowEveryIthDirection,
                HadPointColorsOtherThanSelection = false,
            });

            IList<NVector3> pointsOnGfx = default;

            // Check if we need to recompute points.
            if (lastUpdate.NumberOfRenderedPoints != cloud.PointCount ||
                lastUpdate.ModifiedPointRevision != cloud.ModifiedPointRevision ||
                lastUpdate.ModifiedBoundaryRevision != cloud.ModifiedBoundaryRevision ||
                lastUpdate.BoundaryMode != vm.BoundaryMode ||
                lastUpdate.ModifiedDirectionRevision != cloud.ModifiedDirectionRevision)
            {
                // Recording the compared values here means a later call with the same cloud and
                // settings skips this whole block.
                lastUpdate.BoundaryMode = vm.BoundaryMode;
                lastUpdate.NumberOfRenderedPoints = cloud.PointCount;
                lastUpdate.ModifiedPointRevision = cloud.ModifiedPointRevision;
                lastUpdate.ModifiedBoundaryRevision = cloud.ModifiedBoundaryRevision;
                lastUpdate.ModifiedDirectionRevision = cloud.ModifiedDirectionRevision;
                lastUpdate.DirectionIncrement = vm.ShowEveryIthDirection;
                lastUpdate.ShowDirections = vm.ShowDirections;
                // A rebuild replaces every point, so any earlier non-selection coloring is gone
                // and the flag goes back to false.
                lastUpdate.HadPointColorsOtherThanSelection = false;

                // pointsOnGfx stays null when no rebuild happens; later uses then take the count from
                // the cloud.
                pointsOnGfx = vm.BoundaryMode switch
                {
                    CloudViewModel.BoundaryRenderMode.AllPoints or CloudViewModel.BoundaryRenderMode.Show => cloud.GetAllPointsInCloudFrameAsReference(),
                    CloudViewModel.BoundaryRenderMode.BoundaryOnly => cloud.GetAllBoundaryPointsInCloudFrame(),
                    _ => throw new NotSupportedException()
                };
                // Clearing before Add keeps old points from piling up next to the new set.
                gfxCloud.Clear();

                // An empty cloud leaves the entity cleared, with no Add call.
                if (cloud.PointCount > 0)
                {
                    gfxCloud.Add(pointsOnGfx);
                }

                var mode = vm.ShowDirections ? PointCloudDisplayMode.ColorAndDirection : PointCloudDisplayMode.Points;
                // The cloud in the gfx will always have the full amount of vectors.
                // So we set here by increment how many vectors to show.
                gfxCloud.ShowDirections(vm.ShowEveryIthDirection, mode);
            }
            else if (lastUpdate.DirectionIncrement != vm.ShowEveryIthDirection || lastUpdate.ShowDirections != vm.ShowDirections)
            {
                // Only the direction display changed: the points and their colors are kept.
                lastUpdate.DirectionIncrement = vm.ShowEveryIthDirection;
                lastUpdate.ShowDirections = vm.ShowDirections;
                // This applies the same display-mode choice as the rebuild branch, but without
                // touching points or colors.
                gfxCloud.ShowDirections(vm.ShowEveryIthDirection, vm.ShowDirections ? PointCloudDisplayMode.ColorAndDirection : PointCloudDisplayMode.Points);
            }

            // Check if there are colors on the sensor.
            if (HasColors(cloud, vm))
            {
                // The working colorizer also counts as changed when its settings revision moves.
                // The other coloring modes only compare the mode itself.
                bool sameAsLastUpdate = vm.ColoringMode switch
                {
                    CloudColoringMode.WorkingColorizer => lastUpdate.ColoringMode == vm.ColoringMode &&
                        lastUpdate.ColorRevision == vm.WorkingColorizerSettingsVm.WorkingColorizer.RevisionLevel,

                    _ => lastUpdate.ColoringMode == vm.ColoringMode
                };
                // Changing the colorization mode alone (for example to Uncolored) also forces a
                // recolor.
                sameAsLastUpdate &= lastUpdate.ColorizationMode == colorizationMode;

                if (!sameAsLastUpdate)
                {
                    // The local functions below read this copy and the services captured here, so
                    // all of them see the same mode for one recolor pass.
                    var currentColorizationMode = colorizationMode;
                    IColorService colorService = IoC.GetInstance<IColorService>();
                    var boundaryColor = OverwriteSettingsProfile<PaneSettings>.Instance.Point3DPaneSettings.BoundaryCloudColor;
                    bool colorsWereAddedProgressively = false;

                    // Determine point color if the colorizer is selection mode.
                    Color GetColorForColorizerSelectionMode() 
                    {
                        if (currentColorizationMode == ColorizationMode.Uncolored)
                        {
                            return Color.Gray;
                        }

                        // The later rules override the earlier ones. For example, Subdued ignores
                        // both hue shifts and returns the boundary color desaturated by 0.75,
                        // while Uncolored returns gray before any shift.
                        var color = colorService.ShiftHue(gfxCloud.DisplayColor, 120);
                        // Adjust color if there is no ok to shift hue. If boundary is the same color.
                        if (colorService.IsSimilarColorIgnoringAlpha(gPro.HighlightColor, boundaryColor)) 
                        {
                            color = colorService.ShiftHue(boundaryColor, 30);
                        }

                        if (currentColorizationMode == ColorizationMode.Subdued)
                        {
                            color = colorService.DesaturateColor(boundaryColor, 0.75);
                        }

                        return color;
                    };
                    

                    // Clear or revert point colors.
                    var pointsHaveColorsOtherThanSelection = false;
                    // This either re-adds the full point set or only the boundary points, matching
                    // the boundary mode, or it drops the per-point colors and keeps the geometry.
                    // In both cases the points end up without non-selection colors.
                    void ClearPointColors()
                    {
                        if (colorsWereAddedProgressively)
                        {
                            gfxCloud.Clear();
                            if(vm.BoundaryMode == CloudViewModel.BoundaryRenderMode.BoundaryOnly)
                            {
                                gfxCloud.Add(cloud.GetAllBoundaryPointsInCloudFrame());
                            }
                            else
                            {
                                gfxCloud.Add(cloud.GetAllPointsInCloudFrameAsReference());
                            }

                            colorsWereAddedProgressively = false;
                        }
                        else
                        {
                            gfxCloud.RemovePointColors();
                        }
                        pointsHaveColorsOtherThanSelection = false;
                    }

                    // Colors the inclusive index range low..high. With no usable color data, it
                    // clears only if the previous update had left non-selection colors behind.
                    void SetPointColors(int low, int high)
                    {
                        if (!HasColors(cloud, vm))
                        {
                            if (lastUpdate.HadPointColorsOtherThanSelection)
                            {
                                ClearPointColors();
                            }
                            return;
                        }

                        if (vm.ColoringMode == CloudColoringMode.WorkingColorizer)
                        {
                            // Error values for the range go through the colorizer settings. They
                            // are then adjusted for the colorization mode and written starting at
                            // index low.
                            var cloudSlideInRange = cloud.GetErrorSliceInRange(low, high);
                            var colors = vm.WorkingColorizerSettingsVm.GetColors(cloudSlideInRange.ToArray());

                            ToyViewModelTranslator.AdjustColorSettingsBasedOnColorizationMode(colorService, colors, currentColorizationMode);

                            gfxCloud.SetPointColors(low, colors);
                        }
                        else
                        {
                            // Intensity is 0 unless the mode is Subdued (0.75) or Uncolored (1).
                            float intensity = 0;
                            // subdued
                            if(currentColorizationMode == ColorizationMode.Subdued)
                            {
                                intensity = 0.75f;
                            }
                            else if(currentColorizationMode == ColorizationMode.Uncolored)
                            {
                                intensity = 1f;
                            }

                            Color startColor;
                            Color endColor;
                            Span<byte> bytes;
                            // Quality bytes map from blue to green, and intensity bytes map from
                            // dark gray (75) to light gray (240), both through the byte mapper.
                            if (vm.ColoringMode == CloudColoringMode.Quality)
                            {
                                var data = cloud.GetAllQualitiesAsReference();
                                // The span is a view over the cloud's own list, not a copy. With
                                // low 0 and high PointCount-1, the length is PointCount. For an
                                // empty cloud, high is -1 and the length is 0.
                                bytes = CollectionsMarshal.AsSpan(data).Slice(low, high - low + 1);
                                startColor = Color.Blue;
                                endColor = Color.Green;
                            }
                            else
                            {
                                var data = cloud.GetAllIntensitiesAsReference();
                                bytes = CollectionsMarshal.AsSpan(data).Slice(low, high - low + 1);
                                startColor = Color.FromArgb(75, 75, 75);
                                endColor = Color.FromArgb(240, 240, 240);
                            }

                            gfxCloud.SetPointColorsWithByteMapper(low, bytes, startColor, endColor, intensity);
                        }

                        pointsHaveColorsOtherThanSelection = true;
                    }

                    // Clearing first ensures that colors from the previous coloring mode don't
                    // survive where the new mode writes nothing.
                    ClearPointColors();

                    var chooseSelection = vm.BoundaryMode;
                    // In BoundaryOnly mode the entity holds only boundary points, so the range
                    // covers the boundary index count instead of the full cloud.
                    if (chooseSelection != CloudViewModel.BoundaryRenderMode.BoundaryOnly)
                    {
                        SetPointColors(0, cloud.PointCount - 1);
                    }
                    else
                    {
                        SetPointColors(0, cloud.GetAllBoundaryIndicesAsReference().Count - 1);
                    }

                    var selectionColor = GetColorForColorizerSelectionMode();

                    var actualBoundaryMode = vm.BoundaryMode;

                    if (actualBoundaryMode == CloudViewModel.BoundaryRenderMode.BoundaryOnly)
                    {
                        // We need to update colors of boundary points after removal of them.
                        gfxCloud.UpdatePointColors((pointsOnGfx?.Count ?? cloud.GetNumberOfBoundaryPoints()) * 2);
                    }

                    // These flags are stored so the next pass knows how to undo this coloring.
                    lastUpdate.WereColorsAddedProgressively = colorsWereAddedProgressively;
                    lastUpdate.HadPointColorsOtherThanSelection = pointsHaveColorsOtherThanSelection;
                }
                // These values are recorded whether or not a recolor happened, so the next
                // comparison starts from the current mode and revision.
                lastUpdate.ColoringMode = vm.ColoringMode;
                lastUpdate.ColorizationMode = colorizationMode;
                // The null-conditional chain yields 0 when there is no colorizer settings view
                // model or no working colorizer.
                lastUpdate.ColorRevision = vm.WorkingColorizerSettingsVm?.WorkingColorizer?.RevisionLevel ?? 0;
            }
            else
            {
                // The flag makes this reset run once, when color data disappears, and not on every
                // later update.
                if (lastUpdate.HadPointColorsOtherThanSelection)
                {
                    gfxCloud.RemovePointColors();
                    gfxCloud.DisplayColor = OverwriteSettingsProfile<PaneSettings>.Instance.Point3DPaneSettings.SfrBoundaryCloudColor;

                    lastUpdate.HadPointColorsOtherThanSelection = false;
                }
            }

            // The base translator runs after the points and colors for this call are in place.
            base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        }


        // return true if cloud has color data
        private static bool HasColors(Cloud cloud, CloudViewModel vm) => vm.ColoringMode switch
        {
            CloudColoringMode.WorkingColorizer => cloud.Metadata.HasFlag(CloudMetadata.IgnoreErrors) &&
                vm.WorkingColorizerSettingsVm is not null, // data AND workingColorizer
            CloudColoringMode.Quality => cloud.Metadata.HasFlag(CloudMetadata.Qualities),
            CloudColoringMode.Intensity => cloud.Metadata.HasFlag(CloudMetadata.Intensities),
            _ => false,
        };

        /// <summary>
        /// Scans the set once for its smallest and largest index. For example, {4, 9, 2} gives 2
        /// and 9. A null set gives -1 for both, while an empty set leaves int.MaxValue and
        /// int.MinValue.
        /// </summary>
        private static void FindMinMaxSelectionIndex(HashSet<int> selection, out int minIndex, out int maxIndex)
        {
            if (selection == null)
            {
                minIndex = maxIndex = -1;
                return;
            }

            minIndex = int.MaxValue;
            maxIndex = int.MinValue;
            foreach (int index in selection)
            {
                if (index < minIndex)
                {
                    minIndex = index;
                }
                if (index > maxIndex)
                {
                    maxIndex = index;
                }
            }
        }

        /// <summary>
        /// Leaves the color unchanged when IsDeemphasizedOverride is false. Otherwise it paints the
        /// entity an opaque mid gray, whatever the value of forPrompting.
        /// </summary>
        protected override void DeemphasizeGraphicsEntity(IGraphicsEntity gfx, bool forPrompting)
        {
            if (TranslatorSet.IsDeemphasizedOverride is false)
            {
                return;
            }
            gfx.DisplayColor = Color.FromArgb(255, 100, 100, 100);
        }
    }
}
