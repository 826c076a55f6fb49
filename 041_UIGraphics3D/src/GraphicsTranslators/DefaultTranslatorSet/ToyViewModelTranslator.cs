using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Graphics3D.ViewModels;
using UI.Data.Data;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    /// <summary>
    /// Base for translators that turn toy view models into graphics entities. Deemphasis decisions
    /// read the active prompt, the measurement target and the translator set's overrides.
    /// </summary>
    internal abstract class ToyViewModelTranslator : GraphicsTranslatorBase
    {
        /// <summary>
        /// Assigns normal toy visualization settings to the given view-model that are common to normal toy (non-form) view models. Latent graphic translator 
        /// updates are triggered by these settings, so it's important that they are set in all cases (or not set) where IToyViewModel graphics needs updated. 
        /// This method should ONLY be used for toy types that do not require special handling on a case-by-case basis (as other GraphicsTranslator classes 
        /// generally do).
        /// </summary>
        /// <param name="vm">The view model of which measuremend data are retrieved from</param>
        /// <param name="toy">The toy object that was translated to generate the correct graphics entity.</param>
        /// <param name="gfx">The graphic translation that should receive the settings</param>
        protected void GiveEntityNormalToySettings(GARSALIA.Data.Framework.Toy toy, IToyViewModel vm, IGraphicsEntity gfx)
        {
            // Update the UserData for the new translation
            gfx.UserData = vm;

            // Visible is assigned before the early return, so a hidden toy still gets its entity
            // flag updated. Colour and selection state are left untouched while hidden.
            bool visible = ShowAsVisible(vm);
            gfx.Visible = visible; //always set, even when not visible, because some toy types track other aspects of the UI, even when they're 
            if (visible is false)  //not being drawn (ie. 2D mask when not in template view)
            {
                return;
            }

            // Colour must be set before UpdateGfxFromInfo, because that method takes
            // gfx.DisplayColor as the desired colour and may then deemphasize it.
            SetColorOnGraphics(toy, gfx, vm);
            var info = GetBasicEntitySettings(toy, vm);            
            UpdateGfxFromInfo(gfx, in info, false, false, gfx.DisplayColor);
        }

        /// <summary>
        /// Does normal toy (ie. most non-form control types) retrieval of common toy settings that drive graphics update decisions.
        /// Latent graphic translator updates are triggered by control setting commands, so this method should return the exact same values
        /// as the control settings.  If this method is called externally (and without setting the control as desired), an OverReadSettingsChange event 
        /// must be raised such that attached translators know to update.
        /// </summary>
        /// <param name="vm">The IToyViewModel of interest</param>
        /// <returns>Hit testable info for this graphics update</returns>
        protected GfxUpdateInfo GetBasicEntitySettings(Toy toy, IToyViewModel vm)
        {
            IFacade facade = vm.Facade;

            // A non-null override on the translator set replaces the view model's own state for
            // every toy.
            bool selected = TranslatorSet.SelectedOverride is { } selectedValue ? selectedValue : vm.IsGraphicallySelected;
            bool highlighted = TranslatorSet.HighlightedOverride is { } highlightedValue ? highlightedValue : vm.IsGraphicallyHighlighted || vm.IsGraphicalContext;
            bool hitTestable = TranslatorSet.HitTestableOverride is { } hitTestableValue ? hitTestableValue : vm.IsSelectable ;

            // An active selection prompt takes precedence over measurement-target ghosting, and
            // all target checks below are skipped. The prompt applies only when it targets no pane
            // or this pane.
            if (facade.PromptingManager.ActivePrompt?.CurrentStep is SelectionStep selectionStep)
            {
                if (selectionStep.TargetedGraphicsPaneViewModel is null || selectionStep.TargetedGraphicsPaneViewModel == PaneVm)
                {
                    // Component selection counts only when the step allows more than whole-object
                    // selection. Such toys become hit testable even if the view model is not
                    // selectable.
                    bool isValidComponentSelectableToy = selectionStep.AllowedSelectionModes != UI.BusinessLogic.Managers.SelectionManager.SelectionModes.Object && selectionStep.IsToyValidForComponentSelection(toy);
                    hitTestable |= isValidComponentSelectableToy;
                    bool shouldDeemphasize = !(vm.IsSelectable || isValidComponentSelectableToy || selectionStep.ToysToExcludeFromGhosting.Contains(toy));
                    return new GfxUpdateInfo(selected, highlighted, hitTestable, shouldDeemphasize, false);
                }
            }

            // Non-physical toys, report-manager panes and subclasses opting out are never
            // deemphasized here.
            if ((toy is PhysicalToy) is false ||
                 PaneVm.GraphicViewRole == Interfaces.UI.GraphicViewRole.ReportManager ||  // always treat gfx in report manager as in role
                 AvoidDeemphasizingIfNotMeasurementTarget)
            {
                return new GfxUpdateInfo(selected, highlighted, hitTestable, false, false);
            }

            // Deemphasize only unless this physical toy is related to the MeasurementTarget
            IMeasurementTarget? targetToy = facade.InstManager.PrimaryHudModel?.MeasurementController.MeasurementTarget;

            if (targetToy is null)
            {
                return new GfxUpdateInfo(selected, highlighted, hitTestable, false, false);
            }

            // The target construction's own actual, nominal or computed nominal is ghosted with
            // the target flag set. DeemphasizeGraphicsEntity then fades it and highlights it
            // instead of desaturating it.
            if (targetToy is Construction measConstruction && (toy == measConstruction.GetActual() || toy == measConstruction.GetNominal()|| toy == measConstruction.GetComputedNominal()))
            {
                return new GfxUpdateInfo(selected, highlighted, hitTestable, true, true);

            }

            // A toy with no path to the root is treated as unrelated and is left undimmed.
            List<List<Cubby>> toyPaths = toy.GetAllPathsToRoot();
            if (toyPaths.Any() is false)
            {
                return new GfxUpdateInfo(selected, highlighted, hitTestable, false, false);
            }

            // Only the first path is checked, and a cubby matches either directly or through its
            // toy.
            if (toyPaths.First().Any(t => t == targetToy || t.GetToy() == targetToy))  // HAS to be at relative level 0
            {
                return new GfxUpdateInfo(selected, highlighted, hitTestable, true, false);
            }

            return new GfxUpdateInfo(selected, highlighted, hitTestable, false, false);
        }

        /// <summary>
        /// Immutable snapshot of the state that drives a graphics update. It is passed by in to
        /// avoid copying.
        /// </summary>
        protected readonly struct GfxUpdateInfo
        {
            public GfxUpdateInfo(bool selected, bool highlighted, bool hitTestable, bool shouldDeemphasize, bool isCurrentTargetNomOrActual)
            {
                Selected = selected;
                Highlighted = highlighted;
                HitTestable = hitTestable;
                ShouldDeemphasize = shouldDeemphasize;
                IsCurrentTargetNomOrActual= isCurrentTargetNomOrActual;
            }

            public bool Selected { get; }
            public bool Highlighted { get; }
            public bool HitTestable { get; }
            public bool ShouldDeemphasize { get; }
            public bool IsCurrentTargetNomOrActual { get; }
        }

        /// <summary>
        /// Updates the gfx entity based on the values in the GfxUpdateInfo struct.
        /// </summary>
        /// <param name="gfx">The gfx entity to update</param>
        /// <param name="info">The update info to apply</param>
        /// <param name="forceSelected">If any updates require forced selected state (ex: pass through translators when the parent ALMS path is selected)</param>
        /// <param name="forceHighlighted">If any updates require forced highlighted state (ex: pass through translators when the parent ALMS path is highlighted)</param>
        /// <param name="desiredColor">The desired color to use for the update</param>
        /// <returns>True if any graphics setting changed</returns>
        protected bool UpdateGfxFromInfo(IGraphicsEntity gfx, in GfxUpdateInfo info, bool forceSelected = false, bool forceHighlighted= false, Color desiredColor =default)
        {
            // Returns true only when selection, highlight, hit testing or display colour actually
            // changed.
            bool graphicsChanged = false;

            bool newSelected = info.Selected || forceSelected;
            if (gfx.Selected != newSelected)
            {
                gfx.Selected = newSelected;
                graphicsChanged = true;
            }

            bool newHighlighted = info.Highlighted || forceHighlighted;
            if (gfx.Highlighted != newHighlighted)
            {
                gfx.Highlighted = newHighlighted;
                graphicsChanged = true;
            }

            if (gfx.HitTestable != info.HitTestable)
            {
                gfx.HitTestable = info.HitTestable;
                graphicsChanged = true;
            }

            // Selected or highlighted entities keep their current colour: neither desiredColor nor
            // deemphasis is applied.
            if (gfx.Highlighted is true || gfx.Selected is true)
            {
                return graphicsChanged;
            }

            Color oldColor = gfx.DisplayColor;
            // The caller's colour is applied first, so deemphasis always derives from it rather
            // than from a previously faded colour.
            gfx.DisplayColor = desiredColor;

            if (info.ShouldDeemphasize is true)
            {
                DeemphasizeGraphicsEntity(gfx, info.IsCurrentTargetNomOrActual);
            }

            if (oldColor != gfx.DisplayColor)
            {
                graphicsChanged = true;
            }

            return graphicsChanged;
        }


        /// <summary>
        /// Sets normal colors onto the created graphics model after the graphic has been created and other settings (visible, etc) set.
        /// </summary>
        /// <param name="toy">The toy that generated the graphic entity</param>
        /// <param name="gfx">The graphic to set the color on</param>
        /// <param name="vm">The view model of the toy</param>
        protected virtual void SetColorOnGraphics(GARSALIA.Data.Framework.Toy toy, IGraphicsEntity gfx, IToyViewModel vm)
        {
            // A special colour takes the type's default RGB but keeps the toy's own alpha. The
            // cast assumes every colourable view model's toy implements IObjectColor.
            if (vm is IColorableToyViewModel colorable)
            {
                if (colorable.UsingSpecialColor)
                {
                    var colorToUse = OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(toy.GetType(), PaneVm.InDrawing);
                    gfx.DisplayColor = Color.FromArgb(((IObjectColor)toy).ObjectColor.A, colorToUse);
                }
                else
                {
                    gfx.DisplayColor = ((IObjectColor)toy).ObjectColor;
                }
            }
            else
            {
                // Non-colourable entities keep their RGB but are forced fully opaque, undoing any
                // earlier alpha fade.
                Color color = gfx.DisplayColor;
                gfx.DisplayColor = Color.FromArgb(255, color.R, color.G, color.B);
            }
        }

        /// <summary>
        /// Determines if the given graphic should be deemphasized based on the current selection step.
        /// </summary>
        /// <param name="vm">The view model of interest</param>
        /// <param name="selectionStep">The current selection step of the active prompt.</param>
        /// <returns>True of the gfx should be deemphasied based on the current application state</returns>
        private static bool DeemphasizeForPrompting(IToyViewModel vm, SelectionStep selectionStep)
        {
            // The same three exemptions as GetBasicEntitySettings apply here.
            var toy = vm.GetToy();
            if (selectionStep.AllowedSelectionModes != UI.BusinessLogic.Managers.SelectionManager.SelectionModes.Object && selectionStep.IsToyValidForComponentSelection(toy))
            {
                return false;
            }
            if (selectionStep.ToysToExcludeFromGhosting.Contains(toy))
            {
                return false;
            }
            if (vm.IsSelectable is true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Declares the GraphicsTranslatorSet that the subclass is hooked into lets failover, unexpected actual, nom, 
        /// or computed nom highlighting take precedence over the deemphasized effect to show the current measurement target.
        /// </summary>
        protected virtual bool AvoidDeemphasizingIfNotMeasurementTarget => false;


        /// <summary>
        /// Sets a visual indication that the given gfx entity should be 
        /// de-emphasized on the screen
        /// </summary>
        /// <param name="gfx"></param>
        protected virtual void DeemphasizeGraphicsEntity(IGraphicsEntity gfx, bool isCurrentTargetNomOrActual)
        {
            // An explicit false override disables deemphasis. A null override still deemphasizes.
            if (TranslatorSet.IsDeemphasizedOverride == false)
            {
                return;
            }

            // Back-face colouring is turned off, presumably so the faded colour also shows on back
            // faces.
            if (gfx is IGraphicsCADModel cad)
            {
                cad.UseBackFaceColor = false;
            }

            else if (gfx is IGraphicsMesh mesh)
            {
                mesh.UseBackFaceColor = false;
            }

            // The target's nominal or actual is faded to a third of its alpha, highlighted, and
            // pushed back by a Z displacement of -300. For example, alpha 255 becomes 85.
            if (isCurrentTargetNomOrActual)  // this way the nominal still will get ghosted neatly
            {
                // Reduce the alpha of the color to make it more transparent
                var currentColor = gfx.DisplayColor;
                gfx.DisplayColor = Color.FromArgb(currentColor.A / 3, currentColor.R, currentColor.G, currentColor.B);
                gfx.Highlighted = true;
                gfx.ZDisplacement = -300;  
                return;
            }

            // Desaturation is by a factor of 0.8. Other entity types use the desaturated RGB with
            // a third of the current alpha.
            Color desiredColor = Injection.IoC.GetInstance<IColorService>().DesaturateColor(gfx.DisplayColor, 0.8);
            // These types get only the desaturated colour, keeping their current alpha.
            if (gfx is IGraphicsArc  or IGraphicsCircle or IGraphicsEllipse or IGraphicsLine or IGraphicsPlane or IGraphicsPoint or IGraphicsPolyLine or IGraphicsSlot or IGraphicsText)
            {
                //These just get desaturated, at the cost of some line/boundary visualization
                //plane is a special case because it must contain alpha, and the alpha is already set relatively high 
                gfx.DisplayColor = desiredColor; 
                return;
            }

            gfx.DisplayColor = Color.FromArgb(gfx.DisplayColor.A / 3, desiredColor);
        }

        /// <summary>
        /// Returns true if this view model should produce a gfx Visible=True regardless of global UI settings that may be applied.  
        /// This will generally be true for all but a few special circumstances.
        /// </summary>
        /// <param name="vm">The applicable IToyViewModel</param>
        /// <returns>Whether the IToyViewModel should be visible to the user in the graphic pane</returns>
        protected bool ShowAsVisible(IToyViewModel vm)
        {
            // ForceEverythingVisible overrides the view model's own visibility state.
            return TranslatorSet.ForceEverythingVisible ||
                          vm.VisibilityState == VisibilityState.Visible;
        }

        protected ColorizationMode DesiredColorizationMode(IFacade facade, IRegionalValues regionalValueToy, IToyViewModel vm)
        {
            // A toy without regional values gets the same default as an unlisted one.
            var colorizationMode = regionalValueToy is null ? ColorizationMode.Colored : PaneVm.GraphicSettings.CurrentColorizationMode(regionalValueToy);
            // During a selection prompt, toys that are not valid choices switch to
            // Subdued, whatever the pane's mode.
            if (facade.PromptingManager.ActivePrompt?.CurrentStep is SelectionStep selectionStep)
            {
                if (DeemphasizeForPrompting(vm, selectionStep))
                {
                    colorizationMode = ColorizationMode.Subdued;
                }
            }
            return colorizationMode;
        }

        /// <summary>
        /// Entity ids used when updating graphics. DimensionGraphics matches the constant 999 used
        /// by DefaultTranslatorSet.
        /// </summary>
        protected enum EntityID
        {
            DimensionGraphics = 999,  // Effectively a grouping for all dimension/tolerance annotation graphics
            DirectionalArrow = 998

        }

        /// <summary>
        /// Modifies the passed list in place and returns that same list. Each index is written by
        /// exactly one iteration, so the parallel loop has no write conflicts. Any other mode
        /// leaves the colours unchanged.
        /// </summary>
        protected static List<Color> AdjustColorSettingsBasedOnColorizationMode(IColorService colorService, List<Color> colors, ColorizationMode colorizationMode)
        {
            if (colorizationMode == ColorizationMode.Uncolored)
            {
                System.Threading.Tasks.Parallel.For(0, colors.Count, i =>
                {
                    colors[i] = Color.Gray;
                });
                return colors;
            }
            else if (colorizationMode == ColorizationMode.Subdued)
            {
                System.Threading.Tasks.Parallel.For(0, colors.Count, i =>
                {
                    // Desaturation here is 0.75, which is lighter than the 0.8 used for ghosted
                    // entities.
                    colors[i] = colorService.DesaturateColor(colors[i], 0.75);
                });
                return colors;
            }
            return colors;
        }
    }
}
