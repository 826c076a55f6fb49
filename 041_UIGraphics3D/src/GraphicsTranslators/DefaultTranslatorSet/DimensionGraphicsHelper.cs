/*
 * Builds and refreshes the on-screen pieces of one length or angle dimension inside a caller-owned
 * list of fixed slots. The list is reused between calls: a null slot means no entity, and an
 * entity is created the first time its slot is needed and then only has its points, frame and
 * colour updated. The presence of an arc tells the helper which layout the list last held, and the
 * whole list is cleared when the dimension kind changes. Every piece is kept always on top and
 * carries the view model as its user data.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
	//This class takes the fits generated and creates the appropriate gfx objects
	public static partial class DimensionGraphicsHelper
	{
		/// <summary>
		/// Font name given to every dimension label this helper creates.
		/// </summary>
		private const string DimensionFont = "Y14.5M-2009";
		/// <summary>
		/// Picks the drawing routine by runtime type; a characteristic that is neither length nor
		/// angle leaves the list untouched.
		/// </summary>
		public static void CreateGraphicsForDimension(IDimensionableToyViewModel vm, DimensionableCharacteristic dimChar, IGraphicsProvider gPro,
			List<IGraphicsEntity> gfxList, bool showLabel, Color displayColor)
		{
			if (dimChar is DimensionableCharacteristicLength)
				CreateGraphicsForLengthDimension(vm, (DimensionableCharacteristicLength)dimChar, gPro, gfxList, showLabel, displayColor);
			else if (dimChar is DimensionableCharacteristicAngle)
				CreateGraphicsForAngleDimension(vm, (DimensionableCharacteristicAngle)dimChar, gPro, gfxList, showLabel, displayColor);
		}

		/// <summary>
		/// Depth range 0 to 0.1 sets where on-top pieces sit in depth; labels set their own traits
		/// instead.
		/// </summary>
		public static void SetCommonGraphicsTraits(IGraphicsEntity gfxEnt, IDimensionableToyViewModel vm)
		{
			gfxEnt.AlwaysOnTop = true;
			gfxEnt.AlwaysOnTopDepthRangeNear = 0;
			gfxEnt.AlwaysOnTopDepthRangeFar = 0.1;
			gfxEnt.UserData = vm;
		}

		/// <summary>
		/// Only the angle layout puts an arc in the list, so any arc means the last draw was
		/// angular, and any other non-empty list is taken as linear.
		/// </summary>
		public static bool IsGraphicsListEmpty(List<IGraphicsEntity> gfxList, out bool lastDrewLinearDimension, out bool lastDrewAngularDimension)
		{
			lastDrewLinearDimension = false;
			lastDrewAngularDimension = false;
			if (!gfxList.Any())
				return true;
			if (gfxList.Any(entity => entity is IGraphicsArc))
				lastDrewAngularDimension = true;
			else
				lastDrewLinearDimension = true;
			return false;
		}

		/// <summary>
		/// Slots: 0-1 extension lines, 2 the dimension line through the label, 3-4 the arrow heads,
		/// 5 the label (shared with the angle label).
		/// </summary>
		private static void CreateGraphicsForLengthDimension(IDimensionableToyViewModel vm,
			DimensionableCharacteristicLength lengthDim, IGraphicsProvider gPro, List<IGraphicsEntity> gfxList, bool showLabel, Color displayColor)
		{
			// An empty list gets its six slots; a list holding an angle layout has every entity
			// removed first, so no arc or angle extension line survives in slots the length layout
			// reuses.
			if (IsGraphicsListEmpty(gfxList, out _, out var lastDrewAngularDimension))
				gfxList.AddRange(Enumerable.Repeat<IGraphicsEntity>(null, 6));
			else if (lastDrewAngularDimension)
			{
				RemoveElementsInRange(gfxList, 0, gfxList.Count - 1);
				gfxList.AddRange(Enumerable.Repeat<IGraphicsEntity>(null, 6));
			}

			// Assumes the drag helper registered under this dimension's ID is a
			// LengthLabelDragHelper; any other type makes the cast throw.
			var dragHelper = (LengthLabelDragHelper)vm.LabelManager.GetDragHelper((int)lengthDim.ID);
			// When the label has not been dragged, the dimension line lies on the measured points
			// themselves, so the extension lines shrink to zero length.
			var dimLine = dragHelper.GetDimensionLineOffsetForLabel() ?? new Line(lengthDim.PtA, lengthDim.PtB);
			dimLine.GetEndPoints(out var a, out var b);
			var world = new NTransform();
			AddStraightPolyLine(gfxList, gPro, 0, lengthDim.PtA, a, world, displayColor, vm);
			AddStraightPolyLine(gfxList, gPro, 1, lengthDim.PtB, b, world, displayColor, vm);
			AddStraightPolyLine(gfxList, gPro, 2, a, b, world, displayColor, vm);

			// Arrow size scales with the drawn length; for a 120-unit line the half width is 1 and
			// the length 6.
			DetermineLinearDimensionArrowCharacteristics((b - a).Length(), out var arrowHalfWidth, out var arrowLength, out _);
			var along = (b - a).Normalize();
			// The wings open towards the offset side; with no offset any square direction is used.
			var side = a - lengthDim.PtA;
			side = side.Length() > 1e-12 ? side.Normalize() : along.Cross(LinearDimensionFeatureToy.DetermineArbitraryClockVector(along)).Normalize();
			// Draws a V with its point at tip and both wings set back by arrowLength along dir,
			// spread to either side along side.
			void AddArrow(int index, NVector3 tip, NVector3 dir)
			{
				var arrow = (IGraphicsPolyLine)gfxList[index];
				if (arrow == null)
				{
					arrow = gPro.AddPolyLine();
					gfxList[index] = arrow;
					SetCommonGraphicsTraits(arrow, vm);
				}
				arrow.Points.Clear();
				arrow.Points.Add(tip + dir * arrowLength + side * arrowHalfWidth);
				arrow.Points.Add(tip);
				arrow.Points.Add(tip + dir * arrowLength - side * arrowHalfWidth);
				arrow.Frame = world;
				arrow.DisplayColor = displayColor;
			}
			AddArrow(3, a, along);
			// The direction is reversed so both wings point back into the segment; the heads
			// therefore face outward towards the extension lines.
			AddArrow(4, b, along * -1);

			if (showLabel)
			{
				// A stored label position is kept in the dimension frame and mapped out through
				// the rotation-adjusted frame; otherwise the label sits at the midpoint of the
				// dimension line.
				var labelPos = dragHelper.LabelPositionInDimensionFrame.IsValid()
					? dragHelper.GetDimensionFrameAdjustedForUserRotation(lengthDim) * dragHelper.LabelPositionInDimensionFrame
					: (a + b) * 0.5;
				CreateAndUpdateDimensionLabel(lengthDim, gfxList, 5, vm, gPro, labelPos, displayColor);
			}
			else if (gfxList[5] != null)
			{
				// Removing the hidden label and nulling its slot makes the next shown draw create
				// a fresh label.
				gfxList[5].Remove();
				gfxList[5] = null;
			}
		}

		private static void CreateGraphicsForAngleDimension(IDimensionableToyViewModel vm,
			DimensionableCharacteristicAngle angleDim, IGraphicsProvider gPro, List<IGraphicsEntity> gfxList, bool showLabel, Color displayColor)
		{
			bool lastDrewLinearDimension;
			if (IsGraphicsListEmpty(gfxList, out lastDrewLinearDimension, out _))
			{
				// Only room is reserved here; the six null slots come from the loop.
				gfxList.Capacity = gfxList.Count + 6;
				for (int iter = 0; iter < 6; iter++)
					gfxList.Add(null);
			}
			else if (lastDrewLinearDimension)
			{
				// Removes every length-layout entity so polylines from those slots are not cast to
				// an arc or reused for the angle pieces.
				RemoveElementsInRange(gfxList, 0, gfxList.Count - 1);
				gfxList.AddRange(Enumerable.Repeat<IGraphicsEntity>(null, 6));
			}

			var arcSpan = angleDim.EndAngle - angleDim.StartAngle;
			// This Arc only feeds the extension-line calculation below; the drawn arc is set up
			// separately in slot 4.
			var arc = new Arc { Radius = angleDim.Radius, SpanDeg = arcSpan, Frame = new NTransform(angleDim.Frame) };
			var arcFrame = angleDim.Frame;

			var gfxArc = (IGraphicsArc)gfxList[4];
			if (gfxArc == null)
			{
				gfxArc = gPro.AddArc();
				gfxList[4] = gfxArc;
				SetCommonGraphicsTraits(gfxArc, vm);
				// Arrows are only switched on at creation; later calls change geometry and colour
				// only.
				gfxArc.DrawArrows = true;
			}
			gfxArc.Frame = new NTransform(angleDim.Frame);
			gfxArc.Radius = angleDim.Radius;
			gfxArc.AngleStart = angleDim.StartAngle;
			gfxArc.AngleEnd = angleDim.EndAngle;
			gfxArc.DisplayColor = displayColor;

			// Extension slots still in this list after the drawing step are emptied, so a line
			// that can no longer be built does not stay on screen.
			List<int> graphicEntitiesToClean = [0, 1, 2, 3];
			void CreateGraphicsExtension(Line line, int indexExtABeforeSegment)
			{
				if (line == null)
					return;
				line.GetEndPoints(out var start, out var end);
				AddStraightPolyLine(gfxList, gPro, indexExtABeforeSegment, start, end, arcFrame, displayColor, vm);
				graphicEntitiesToClean.Remove(indexExtABeforeSegment);
			}
			// Either result may be null and either half of a result may lack geometry; the local
			// function skips any missing line.
			if (angleDim.DimensionArc.TryCreateExtensionLines(arc, 0.1, 0.25 * arc.Radius, out var ExtABefore, out var ExtAAfter))
			{
				CreateGraphicsExtension(ExtABefore?.BeforeGeom, 0);
				CreateGraphicsExtension(ExtABefore?.AfterGeom, 1);
				CreateGraphicsExtension(ExtAAfter?.BeforeGeom, 2);
				CreateGraphicsExtension(ExtAAfter?.AfterGeom, 3);
			}
			RemoveElementsAt(graphicEntitiesToClean.ToArray());
			//There is no other place to deal with all of the display checks for the labels 
			//so we will end up redoing a fair amout of dim calculations here
			if (showLabel)
			{
				// The drag offset is a fraction of the span: with StartAngle 30, EndAngle 90 and
				// offset 0.5 the label sits at 60 on the arc radius, mapped out through the
				// dimension frame.
				var tempLabelDragHelper = (AngleLabelDragHelper)vm.LabelManager.GetDragHelper((int)angleDim.ID);
				var dragFactor = tempLabelDragHelper.CurrentOffset;
				var dragAngle = angleDim.StartAngle + arcSpan * dragFactor;
				NVector3 labelPos = arcFrame *
									new NVectorCylindric(angleDim.Radius, dragAngle, 0).GetCartesian();
				CreateAndUpdateDimensionLabel(angleDim, gfxList, 5, vm, gPro, labelPos, displayColor);
			}
			else
			{
				if (gfxList[5] != null)
					RemoveElementsAt(5);
			}

			// Removes the entity in each given slot and leaves the slot null, so the list keeps
			// its length.
			void RemoveElementsAt(params int[] indices)
			{
				foreach (int index in indices)
				{
					if (gfxList[index] != null)
					{
						gfxList[index].Remove();
						gfxList[index] = null;
					}
				}
			}
		}

		/// <summary>
		/// Fills one label slot; the font, alignment, background and dragging are set only when the
		/// label is created, while size, position, text and colours are refreshed each call.
		/// </summary>
		private static void CreateAndUpdateDimensionLabel(DimensionableCharacteristic dimChar, List<IGraphicsEntity> gfxList, int index,
			IDimensionableToyViewModel vm, IGraphicsProvider gPro, NVector3 position, Color displayColor)
		{
			var label = (IGraphicsText)gfxList[index];
			if (label == null)
			{
				label = gPro.AddText();
				gfxList[index] = label;
				label.AlwaysOnTop = true;
				label.UserData = vm;
				label.SizeUnits = TextSizeUnits.ModelUnits;
				label.Alignment = TextAlignmentType.Center;
				label.Font = DimensionFont;
				label.Draggable = true;

				//Annoyingly, Angle Dimensions have Linear Label, and vice versa
				//However, they share the same slot in the graphics list
				//To distinguish which versions are 'outdated', I use UserIndex
				label.UserIndex = (int)dimChar.ID;

				label.Background = true;

				//To see through the label should you scroll to far, remove these lines
				//The ranges affect where the label shows but they are absurdly small
				label.AlwaysOnTopDepthRangeNear = 0;
				label.AlwaysOnTopDepthRangeFar = 0;
			}

			label.Size = vm.DimensionLabelSize;
			// Only the translation is written, so any rotation already in the label frame stays.
			label.Frame.SetTranslation(ref position);
			string primary = dimChar.PrimaryDisplayValue;
			string secondary = dimChar.SecondaryDisplayValue;
			// Examples: primary null and secondary 0.39 gives "(0.39)"; primary 10.0 and secondary
			// null gives "10.0"; both present gives "10.0 (0.39)".
			if (primary == null)
				label.Text = $"({secondary})";
			else if (secondary == null)
				label.Text = primary;
			else
				label.Text = $"{primary} ({secondary})";
			// A known tolerance state picks green or red; with no state the label uses the
			// dimension colour.
			if (dimChar.IsInTolerance.HasValue)
				label.BackgroundColor = dimChar.IsInTolerance.Value
					? Color.FromArgb(255, 0, 128, 0)
					: Color.FromArgb(255, 160, 0, 0);
			else
				label.BackgroundColor = displayColor;
			// Text is drawn black or white, whichever stands out more against the chosen
			// background.
			label.DisplayColor = label.BackgroundColor.GetBlackOrWhiteWithMostContrast();
		}

		/// <summary>
		/// All three values scale with dist; for 120 they are 1, 6 and 3.
		/// </summary>
		public static void DetermineLinearDimensionArrowCharacteristics(double dist, out double arrowHalfWidth, out double arrowLength,
			out double lineHalfWidth)
		{
			arrowHalfWidth = dist / 120;
			arrowLength = dist / 20;
			lineHalfWidth = dist / 40;
		}


		/// <summary>
		/// Slot indices are set by the caller's layout, and the list must already hold that slot.
		/// </summary>
		private static void AddStraightPolyLine(List<IGraphicsEntity> gfxList, IGraphicsProvider gPro, int gfxElementNumber, NVector3 from,
			NVector3 to, NTransform frame, Color displayColor, IDimensionableToyViewModel vm)
		{
			var polyLine = (IGraphicsPolyLine)gfxList[gfxElementNumber];
			if (polyLine == null)
			{
				polyLine = gPro.AddPolyLine();
				gfxList[gfxElementNumber] = polyLine;
				SetCommonGraphicsTraits(polyLine, vm);
				//Fill the graphic point list with bogus points so graphics exist
				polyLine.Points.Add(NVector3.Invalid);
				polyLine.Points.Add(NVector3.Invalid);
			}
			// Points are set by index, which needs the two placeholder points added at creation.
			polyLine.Points[0] = from;
			polyLine.Points[1] = to;
			polyLine.Frame = frame;
			polyLine.DisplayColor = displayColor;
		}

		/// <summary>
		/// endIndex is inclusive; entities are removed and slots nulled, but the list length does
		/// not change.
		/// </summary>
		private static void RemoveElementsInRange(List<IGraphicsEntity> gfxList, int startIndex, int endIndex)
		{
			for (int index = startIndex; index <= endIndex; index++)
			{
				if (gfxList[index] != null)
				{
					gfxList[index].Remove();
					gfxList[index] = null;
				}
			}
		}
	}
}
