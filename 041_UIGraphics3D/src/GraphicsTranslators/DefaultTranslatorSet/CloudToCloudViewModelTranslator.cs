/*
 * Labels the selected points of a cloud-to-cloud view model with numbered text markers whose size
 * is set in screen units. Each update uses the fixed-cloud selections if any of their clouds' view
 * models pass the pane filter, and the moving-cloud selections otherwise. Only selections with at
 * least one world point are kept. Every previously created marker is removed and rebuilt, so the
 * entity list matches the current selection after each update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.Data.Data;
using UI.Graphics3D.ViewModels;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CloudToCloudViewModelTranslator : GraphicsTranslatorBase
  {
    public override Type GetSupportedType() => typeof(CloudToCloudViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      CloudToCloudViewModel vm = obj as CloudToCloudViewModel;
      if (vm == null) return;
      var gfxCollection = gfxSet.GetOrAddEntityList();
      // Both selection lists are copied into new lists so the enumerations below work on
      // snapshots.
      var fixedCloudSelectedPoints = new List<UI.Interfaces.Data.ICloudSelection>(vm.FixedCloudSelectedPoints);
      var movingCloudSelectedPoints = new List<UI.Interfaces.Data.ICloudSelection>(vm.MovingCloudSelectedPoints);
      var selectedCloudsToProcess = new List<UI.Interfaces.Data.ICloudSelection>();

      // The filter test looks at every fixed selection, including empty ones, but only non-empty
      // selections are added. When no fixed cloud passes the filter, the moving selections are
      // used without any filter test.
      if (fixedCloudSelectedPoints.Any(csp => TranslatorSet.Pane.DoesObjectPassFilter(vm.Facade.ViewModelManager.ViewModelForToy(csp.Cloud)))) selectedCloudsToProcess.AddRange(fixedCloudSelectedPoints.Where(csp => csp.SelectedPointsInWorld.Any()));
      else selectedCloudsToProcess.AddRange(movingCloudSelectedPoints.Where(csp => csp.SelectedPointsInWorld.Any()));

      // Each old marker is removed from the pane before the list is cleared, so no stale label
      // stays drawn.
      foreach (var oldMarker in gfxCollection.ToList()) oldMarker.Remove();
      gfxCollection.Clear();

      for (int i = 0; i < selectedCloudsToProcess.Count; ++i)
      {
        var text = gPro.AddText();
        text.SizeUnits = TextSizeUnits.Screen;
        // Each label sits at the first selected world point of its selection. Labels are numbered
        // from 1, so the third selection is labelled "3".
        var firstPoint = selectedCloudsToProcess[i].SelectedPointsInWorld.First();
        text.Frame.SetTranslation(ref firstPoint);
        text.Text = (i + 1).ToString();
        text.Size = 10;
        text.Alignment = TextAlignmentType.BottomCenter;
        text.Font = "Open Sans Bold";
        text.Background = true;
        text.BackgroundColor = UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ApplicationSettings>.Instance.DefaultColors.MeasurementConstructDefaultColor;
        text.DisplayColor = UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ApplicationSettings>.Instance.DefaultColors.MeasurementConstructAdditionalInformationDefaultColor;
        text.AlwaysOnTop = true;
        gfxCollection.Add(text);
        text.Update();
      }
    }
  }
}
