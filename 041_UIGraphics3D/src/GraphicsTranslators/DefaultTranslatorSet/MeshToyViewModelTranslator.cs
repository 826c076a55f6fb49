/*
 * Draws a mesh view model as a mesh entity and keeps redraws small. A private LastUpdateState
 * holds the revisions, the colorization mode and the vertex, face, normal and color counts from
 * the last update. OnUpdateObjectRequest compares the current mesh against that state under the
 * toy's read lock. It then chooses one action: set the whole mesh, append only new elements,
 * update colors only, or refresh colors without new data. For value meshes, colors come from the
 * working colorizer; otherwise the mesh's own RGB colors are used, keeping the entity's alpha.
 * OnMeshAppendRequest adds mesh chunks directly, and SetColorOnGraphics sets base, override and
 * back-face colors.
 */
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using System.Collections.Generic;
using System.Drawing;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Data.Data;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.Base;
using static UI.Settings.DefaultColors;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class MeshToyViewModelTranslator : PhysicalToyViewModelTranslator, IGraphicsMeshTranslator
    {
        public override Type GetSupportedType() => typeof(MeshToyViewModel);

        /// <summary>
        /// Adds a mesh chunk without colors to the entity. The frame is taken from the toy only
        /// while it is still the identity, so an identity frame gets the toy transform on each
        /// chunk.
        /// </summary>
        public void OnMeshAppendRequest(object obj, NMesh toAppend,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (MeshToyViewModel)obj;
            var gfx = (IGraphicsMesh)gfxSet.GetOrCreateEntity(gPro.AddMesh);

            gfx.Visible = ShowAsVisible(vm);
            gfx.DisplayColor = vm.Toy.ObjectColor;
            if (gfx.Frame.IsIdentity())
                gfx.Frame = new(vm.Toy.Transform);
            gfx.AppendMesh(toAppend, null, 0);
            gfx.Update();
        }

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (MeshToyViewModel)obj;

            // A full update is skipped while the toy is quick meshing.
            if (vm.Toy.IsQuickMeshing)
            {
                return;
            }

            // GetEntity does not create anything. A hidden existing entity is updated and left,
            // which skips all mesh and color work.
            var gfx = (IGraphicsMesh)gfxSet.GetEntity();

            if (gfx != null)
            {
                gfx.Visible = ShowAsVisible(vm);
                if (!gfx.Visible)
                {
                    gfx.Update();
                    return;
                }
            }

            var meshToy = vm.Toy;
            if (!CheckPhysicalToyAndClearGfxIfNotValid(meshToy, gfxSet))
            {
                return;
            }

            var updateState = gfxSet.GetOrCreateObject(() => new LastUpdateState());

            // Everything read from the mesh below happens under the toy's read lock. The lock is
            // released only after the data has been handed to the entity.
            meshToy.EnterReadLock();
            var desiredColorMode = DesiredColorizationMode(vm.Facade, meshToy, vm);

            var mesh = meshToy.GetReferenceToMeshDataInLocal();
            var meshRevision = meshToy.RevisionLevel;
            var colorizerRevision = vm.WorkingColorizerSettingsVm?.WorkingColorizer.RevisionLevel ?? 0;

            ColorizationMode newMode = desiredColorMode;
            // This is true when the view model is not using its special color, and it is stored as
            // OverrideColorRGB for the next call.
            bool colorizationModeIsWorkingColorizer = !vm.UsingSpecialColor;
            var vertexCount = mesh.Vertices.Count;
            var faceCount = mesh.Faces.Count;
            var normalCount = mesh.Normals.Count;
            var colorCount = mesh.Colors.Count;

            bool meshChanged = (meshRevision != updateState.ToyRevisionLevel);


            // Create new entity.
            if (gfx is null)
            {
                // A new entity has no geometry yet, so it always takes a full SetMesh. Value
                // meshes use the color-map specular lookup.
                meshChanged = true;
                gfx = (IGraphicsMesh)gfxSet.GetOrCreateEntity(gPro.AddMesh);
                gfx.Specular = mesh is NValueMesh ?
                        SpecularType.WithColorMapLookup : SpecularType.Normal;
            }

            GiveEntityNormalPhysicalToySettings(meshToy, vm, gfx);

            // Must be last since it's possible for the entity to be removed,
            // if we change offsets.
            GiveEntityNormalToySettings(meshToy, vm, gfx);

            bool upadtingColor = false;
            // Value meshes recolor when the colorizer revision or the colorization mode changed.
            // RGB meshes with more than one color recolor when the mode changed, or when the
            // special color is now used but the working colorizer was used before.
            if (mesh is NValueMesh)
            {
                if (colorizerRevision != updateState.ColorRevisionLevel ||
                    newMode != updateState.DesiredColorizationMode)
                {
                    upadtingColor = true;
                }
            }
            // There is color in input exchange
            else if (mesh.Colors.Count > 1)
            {
                if ((!colorizationModeIsWorkingColorizer &&
                    updateState.OverrideColorRGB) ||
                   newMode != updateState.DesiredColorizationMode)
                {
                    upadtingColor = true;
                }
            }

            // Appending needs an unchanged revision, more vertices than last time and no recolor.
            // For example, a revision equal to the last one with 1000 vertices before and 1500 now
            // appends from vertex 1000.
            bool appendMesh = meshToy.RevisionLevel == updateState.ToyRevisionLevel &&
                vertexCount > updateState.VertexCount && !upadtingColor;

            List<Color> colors = null;
            if (meshChanged || upadtingColor || appendMesh)
            {
                if (mesh is NValueMesh valueMesh)
                {
                    // A full set or recolor maps all values from index 0. An append maps only from
                    // the previously stored color count onward.
                    colors = vm.WorkingColorizerSettingsVm?.GetColors(valueMesh.Values,
                        meshChanged || upadtingColor ? 0 : updateState.ColorCount);
                }
                else if (mesh.Colors.Count > 1)
                {
                    var meshColors = mesh.Colors;
                    if (appendMesh)
                    {
                        // just append the colors starting at the count from before
                        colors = new(colorCount - updateState.ColorCount);
                        // For example, a stored count of 200 and 350 current colors give 150 new
                        // colors for indices 200 to 349, each taking the entity's alpha.
                        for (int i = updateState.ColorCount; i < colorCount; ++i)
                        {
                            colors.Add(Color.FromArgb(gfx.DisplayColor.A, meshColors[i]));
                        }
                    }
                    else
                    {
                        colors = new(mesh.Colors.Count);
                        for (int i = 0; i < mesh.Colors.Count; ++i)
                        {
                            colors.Add(Color.FromArgb(gfx.DisplayColor.A, meshColors[i]));
                        }
                    }
                }

                if (colors != null)
                {
                    // The colors are adjusted for the desired colorization mode before they reach
                    // the entity.
                    colors = ToyViewModelTranslator.AdjustColorSettingsBasedOnColorizationMode(IoC.GetInstance<IColorService>(), colors, desiredColorMode);
                }
            }


            gfx.ShowEdges = vm.DrawEdges;

            if (meshToy.WasExtractedFromCad)
            {
                // Small depth offset as suggested by eyes and eyes only.
                gfx.ZDisplacement = -2000;
            }

            gfx.Frame = new(meshToy.Transform);

            // The backing array is passed together with an explicit length, because the array can
            // be longer than the list's Count.
            var internalArray = colors != null ? colors.GetInternalArray() : null;
            var length = colors?.Count ?? 0;
            // The priority runs meshChanged, then append, then recolor. When none applies,
            // UpdateColors is still called, but with no color data.
            if (meshChanged)
            {
                gfx.SetMesh(mesh, internalArray, length);
            }
            else if (appendMesh)
            {
                gfx.AppendMesh(mesh, internalArray, length, updateState.VertexCount, updateState.FaceCount, updateState.NormalCount);
            }
            else if (upadtingColor)
            {
                gfx.UpdateColors(mesh, internalArray, length);
            }
            else
            {
                gfx.UpdateColors(mesh, null, 0);
            }

            meshToy.ExitReadLock();

            gfx.Update();

            // Update settings.
            updateState.ToyRevisionLevel = meshRevision;
            updateState.ColorRevisionLevel = colorizerRevision;
            updateState.DesiredColorizationMode = newMode;
            updateState.OverrideColorRGB = colorizationModeIsWorkingColorizer;
            // The counts become the baseline that the next call's append check and color offsets
            // compare against.
            updateState.VertexCount = vertexCount;
            updateState.FaceCount = faceCount;
            updateState.NormalCount = normalCount;
            updateState.ColorCount = colorCount;
        }

        /// <summary>
        /// The toy's object color is the base. For non-value meshes, RGB override follows the
        /// special-color flag, and the special color is the default color for the toy type, keeping
        /// the toy's alpha.
        /// </summary>
        protected override void SetColorOnGraphics(
            Toy toy, IGraphicsEntity gfx, IToyViewModel vm)
        {
            var gfxMesh = (IGraphicsMesh)gfx;
            gfxMesh.DisplayColor = ((IObjectColor)toy).ObjectColor;
            var meshVM = (MeshToyViewModel)vm;

            var nMesh = meshVM.Toy.GetReferenceToMeshDataInLocal();
            if (nMesh is not NValueMesh)
            {
                gfxMesh.OverrideColorRGB = !meshVM.UsingSpecialColor;
                if (meshVM.UsingSpecialColor)
                    gfxMesh.DisplayColor = Color.FromArgb(
                        ((IObjectColor)toy).ObjectColor.A,
                        OverwriteSettingsProfile<ApplicationSettings>
                        .Instance.DefaultColors
                        .GetDefaultColorForToyType(toy.GetType(), this.PaneVm.InDrawing));
            }
            

            // A separate back-face color is enabled only when the display color is fully opaque
            // (alpha 255), and it then comes from the CAD back-face default color.
            gfxMesh.UseBackFaceColor = gfxMesh.DisplayColor.A == 255;

            if (gfxMesh.UseBackFaceColor)
            {
                gfxMesh.BackFaceColor = Color.FromArgb(255,
                    OverwriteSettingsProfile<ApplicationSettings>
                    .Instance.DefaultColors.GetDefaultColorForToyType(
                        typeof(CadBackfaceColorProxy), this.PaneVm.InDrawing));
            }
        }

        /// <summary>
        /// All fields start at zero or false. The first call still does a full set, because the
        /// entity is created then and that forces meshChanged.
        /// </summary>
        private class LastUpdateState
        {
            public int ToyRevisionLevel;
            public int ColorRevisionLevel;
            public ColorizationMode DesiredColorizationMode;
            public bool OverrideColorRGB;
            public int VertexCount;
            public int FaceCount;
            public int NormalCount;
            public int ColorCount;
        }
    }
}
