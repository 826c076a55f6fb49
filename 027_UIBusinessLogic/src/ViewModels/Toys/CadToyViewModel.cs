/*
 * Wraps a CADToy for the UI. It keeps the facade's CAD count in step with the toy's life: the
 * count goes up in CommonInit and OnRestored and down in OnDeleted. It tracks selected and
 * highlighted CAD entity paths and asks the graphics pane manager to redraw this view model after
 * each change. Highlighting is reference counted, so overlapping highlight requests on one path
 * clear only when each has been released. An invalid toy shows an exclamation adornment whose
 * tooltip depends on the model's analysis preparation state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments.Interface;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.CAD;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using Group = UI.BusinessLogic.Mapping.Group;

namespace UI.BusinessLogic.ViewModels.Toys {
   [Blur("CadToyViewModel", 1)]
   public class CadToyViewModel : PhysicalToyViewModel<CADToy>, ICalloutProvider, IColorableToyViewModel {
      public bool OneShotAutoscale = false;

      #region Fields
      private TransformValue _transformDisplay;
      /// <summary>
      /// Maps each entity path to its number of outstanding highlight requests.
      /// </summary>
      private Dictionary<string, uint> _highlightedEntityPaths;
      private HashSet<string> _selectedEntityPaths;
      #endregion
      #region Constructors
      public CadToyViewModel(CADToy cadToy, IFacade facade) : base(cadToy, facade) {
         // A toy held in the CADSource prescribed slot starts in the ShowFixedSelect visibility
         // state.
         if (cadToy.GetFirstHolderOfMe()?.ChildTag == PrescribedChild.CADSource)
            _visibilityState = VisibilityState.ShowFixedSelect;
         CommonInit();
      }

      /// <summary>
      /// CommonInit is not called here; OnFacadeAssigned runs it, since CommonInit needs Facade.
      /// </summary>
      protected CadToyViewModel(BlurSerializer s) : base(s) {}

      #endregion
      #region Common Toy View Model Member Overrides
      public override void OnFacadeAssigned() {
         base.OnFacadeAssigned();
         CommonInit();
      }
      protected override void CommonInit() {
         base.CommonInit();
         Facade.FacadeContentInfo.IncrementCadCount(Toy);
         // Running CommonInit again replaces both collections with empty ones, dropping any
         // selection or highlight state.
         _selectedEntityPaths = new HashSet<string>();
         _highlightedEntityPaths = new Dictionary<string, uint>();
      }
      public override void OnDeleted() {
         Facade.FacadeContentInfo.DecrementCadCount(Toy);
         base.OnDeleted();
      }
      public override void OnRestored() {
         Facade.FacadeContentInfo.IncrementCadCount(Toy);
         base.OnRestored();
      }
      public override string IconResource => "CadToyIcon";
      /// <summary>
      /// The getter also sets AdornmentToolTip as a side effect. For an invalid toy in a
      /// preparation state other than Error, Unprepared or Failed, the tooltip keeps whatever value
      /// it had before.
      /// </summary>
      public override AdornmentIcon AdornmentIcon {
         get {
            if (Toy.Valid) {
               AdornmentToolTip = null;
               return AdornmentIcon.None;
            }
            if (Toy.Model.PrepForAnalysisState == CADModel.AnalysisPrepState.Error ||
                Toy.Model.PrepForAnalysisState == CADModel.AnalysisPrepState.Unprepared) {
               AdornmentToolTip = Strings.ProblemLoadingCadError;
            }
            else if (Toy.Model.PrepForAnalysisState == CADModel.AnalysisPrepState.Failed) {
               AdornmentToolTip = PropertyStrings.CadProjectionFailedError;
            }

            return AdornmentIcon.Exclamation;
         }
      }

      #endregion
      #region Specific To This View Model
      [Property(Group.Geometry, true, order:15, template:"ToyTransformTemplate")]
      TransformValue TransformDisplay => _transformDisplay??=new TransformValue(() => Facade, () => PropertyStrings.Transform, DisplayPropertyTooltip.None, true) {
         DataSource = ()=>Toy.Transform
      };

      /// <summary>
      /// Returns a new set of keys, so callers cannot alter the highlight counts through it.
      /// SelectedEntityPaths below returns the live set instead.
      /// </summary>
      public HashSet<string> HighlightedEntityPaths => _highlightedEntityPaths.Keys.ToHashSet();

      public HashSet<string> SelectedEntityPaths => _selectedEntityPaths;

      public void SetSelected(string entityPath, bool isSelected) {
         if (isSelected)
            _selectedEntityPaths.Add(entityPath);
         else
            _selectedEntityPaths.Remove(entityPath);
         // With no pane manager, the selection still changes but nothing is redrawn.
         _gfxPaneMgr?.UpdateGraphicsForObjects(new[] {this});
      }

      /// <summary>
      /// For example, highlighting path A twice stores 2, and one release leaves 1 with A still
      /// highlighted. A second release removes A. Releasing a path that was never highlighted
      /// throws InvalidOperationException.
      /// </summary>
      public void SetHighlighted(string entityPath, bool isHighlighted) {
         if (isHighlighted)
         {
            if (_highlightedEntityPaths.ContainsKey(entityPath))
               _highlightedEntityPaths[entityPath]++;
            else
               _highlightedEntityPaths.Add(entityPath, 1);
         }
         else
         {
            if (_highlightedEntityPaths.ContainsKey(entityPath))
            {
               var count = _highlightedEntityPaths[entityPath];
               if (count == 1)
                  _highlightedEntityPaths.Remove(entityPath);
               else
                  _highlightedEntityPaths[entityPath] = --count;
            }
            else
               throw new System.InvalidOperationException();
         }
         _gfxPaneMgr?.UpdateGraphicsForObjects(new[] {this});
      }

      #endregion

      #region Callouts
      /// <summary>
      /// Built on first use and cached in _calloutInfo.
      /// </summary>
      public override ICalloutInformation CalloutInfo =>
         _calloutInfo ?? (_calloutInfo = new CadToyCalloutInformation(this));
      #endregion

      #region Menu Stuff
      public override HashSet<Type> GetMenuItems() {
         HashSet<Type> menuItems = base.GetMenuItems();
         // Adds the vertex-cloud-from-tessellation action to the base menu set.
         menuItems.Add(typeof(CreateVertexCloudFromModelTessellationUserAction));
         return menuItems;
      }
      #endregion
   }
}
