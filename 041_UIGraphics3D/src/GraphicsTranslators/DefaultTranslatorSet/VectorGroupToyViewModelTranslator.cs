/*
 * Turns a vector-group toy view model into 3D graphics entities and keeps them in step with it on
 * each update request. The update method reads the current display settings and compares them with
 * a LastUpdateState snapshot cached in the entity set. It recomputes vector geometry or labels
 * only when a relevant setting or the toy revision changed. Vectors are drawn as plain lines,
 * three-point polylines or four-point polycylinders, and the entity list is grown, shrunk or
 * replaced so that its count and kind match the toy. Labels are thinned with an octree, and
 * colors, selection, highlight and depth flags are applied. Update is then called only on entities
 * that were marked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.Base;
using UI.Localization;
using UI.Injection;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Data.Data;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
	/// <summary>
	/// GetSupportedType ties this translator to VectorGroupToyViewModel, which
	/// OnUpdateObjectRequest casts its object argument to directly.
	/// </summary>
	[DefaultTranslator]
	class VectorGroupToyViewModelTranslator : ToyViewModelTranslator
	{
		/// <summary>
		/// Snapshot of the inputs used by the previous update, kept in the entity set through
		/// GetOrCreateObject so the next call can tell which parts need recomputing; every field is
		/// written back at the end of OnUpdateObjectRequest.
		/// </summary>
		class LastUpdateState
		{
			public long ToyRevisionLevel;
			public bool ShowLabelsFlag;
			public double LengthDecimalsDisplayed;
			public DecimalSeparators DecimalSeparator;
			public double VectorLabelTextSize;
			public UnitType UOfLength;
			public VectorGraphicType VectorGraphicType;
			public double VectorMagnification;
			public double LabelDensity;
			public double VectorLengthOffset;
			public double VectorPositionOffset;
			public int VectorLineThickness;
			public double SpikeRadius;
			public bool VectorBackgroundFlag;
		}

		/// <summary>
		/// Integer keys for the entity set's slots: a list of vector entities, a list of label
		/// entities, and single Min and Max entities.
		/// </summary>
		enum EntityId
		{
			Vectors,
			Labels,
			Min,
			Max
		}

		private const double MinVecLength = .001;

		public override System.Type GetSupportedType()
		{
			return typeof(VectorGroupToyViewModel);
		}

		protected override bool AvoidDeemphasizingIfNotMeasurementTarget => true;

		public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
		{
			var vm = (VectorGroupToyViewModel)obj;
			var toy = vm.Toy;

			// An invalid or hidden toy leaves nothing on screen: every entity in the set is
			// removed and the set is cleared.
			if (!toy.Valid || !ShowAsVisible(vm))
			{
				RemoveAllEntities();
				return;
			}

			var vectors = toy.Vectors.ToList();
			if (vectors.Count < 1)
			{
				RemoveAllEntities();
				return;
			}
			// With exactly one vector, any Min and Max entities left from earlier updates are
			// removed and their slots set to null.
			if (vectors.Count < 2)
			{
				var vectorLineEntity = gfxSet.GetEntity((int)EntityId.Min);
				if (vectorLineEntity is not null)
				{
					vectorLineEntity.Remove();
					gfxSet.SetEntity((int)EntityId.Min, null);
				}
				vectorLineEntity = gfxSet.GetEntity((int)EntityId.Max);
				if (vectorLineEntity is not null)
				{
					vectorLineEntity.Remove();
					gfxSet.SetEntity((int)EntityId.Max, null);
				}
			}

			DisplayConverter conv = vm.Facade.Building.Converter;

			// A fresh LastUpdateState has zero and false fields, so on a first call any nonzero
			// setting compares as changed.
			var lastUpdateState = gfxSet.GetOrCreateObject(() => new LastUpdateState());

			double latestVectorMagnification = vm.VectorMagnification;
			double latestPositionOffset = vm.PositionOffset;
			double latestLengthOffset = vm.LengthOffset;
			var toyRevisionLevel = toy.RevisionLevel;
			int latestVectorLineThickness = vm.VectorLineThickness;
			var latestVectorGraphicType = vm.VectorGraphicType;
			var latestSpikeRadius = vm.SpikeRadius;
			bool showLabelsFlag = vm.ShowLabels;
			int lengthDecimalsDisplayed = conv.DisplayFormatter.LengthDecimalsDisplayed;
			DecimalSeparators latestDecimalSeparator = OverwriteSettingsProfile<CultureSettings>.Instance.DecimalSeparator;
			double vectorLabelTextSize = vm.VectorLabelMagnification;
			double desiredLabelDensity = vm.LabelDensity;
			UnitType uOfLength = conv.DisplayFormatter.LengthUnits;
			var desiredColorizationMode = DesiredColorizationMode(vm.Facade, toy, vm);
			bool vectorBackgroundFlag = vm.ShowBackground;


			// Changes that move or rescale every vector, and so invalidate both the geometry and
			// the label positions.
			bool generalSettingsChangedFlag = lastUpdateState.ToyRevisionLevel != toyRevisionLevel
				|| lastUpdateState.VectorMagnification != latestVectorMagnification
				|| lastUpdateState.VectorLengthOffset != latestLengthOffset
				|| lastUpdateState.VectorPositionOffset != latestPositionOffset;

			// Also true when a change only affects how each vector is drawn.
			bool vectorSettingsChangedFlag = generalSettingsChangedFlag
				|| lastUpdateState.VectorGraphicType != latestVectorGraphicType
				|| lastUpdateState.VectorLineThickness != latestVectorLineThickness
				|| lastUpdateState.SpikeRadius != latestSpikeRadius;

			// Never true while labels are hidden; turning labels on after they were off
			// (ShowLabelsFlag false in the snapshot) forces a full label rebuild.
			bool labelSettingsChangedFlag = showLabelsFlag
				&& (generalSettingsChangedFlag
					|| lastUpdateState.ShowLabelsFlag == false
					|| lastUpdateState.LabelDensity != desiredLabelDensity
					|| lastUpdateState.LengthDecimalsDisplayed != lengthDecimalsDisplayed
					|| lastUpdateState.DecimalSeparator != latestDecimalSeparator
					|| lastUpdateState.VectorLabelTextSize != vectorLabelTextSize
					|| lastUpdateState.UOfLength != uOfLength
					|| lastUpdateState.VectorBackgroundFlag != vectorBackgroundFlag)
				;

			var gfxVectors = gfxSet.GetOrAddEntityList((int)EntityId.Vectors);

			// The list holds one kind of entity, so the first entry decides whether the whole list
			// matches the requested style: IGraphicsLine for Line with zero length offset,
			// IGraphicsPolyLine for Line with a nonzero offset, IGraphicsPolyCylinder otherwise.
			// On a mismatch all entities are removed, and the growth step below recreates them.
			if (gfxVectors.Any())
			{
				bool incompatibleType = false;

				if (gfxVectors[0] is IGraphicsPolyLine)
				{
					if (latestVectorGraphicType != VectorGraphicType.Line || latestLengthOffset.IsZeroWithinTolerance())
					{
						incompatibleType = true;
					}
				}
				else if (gfxVectors[0] is IGraphicsLine)
				{
					if (latestVectorGraphicType != VectorGraphicType.Line || !latestLengthOffset.IsZeroWithinTolerance())
					{
						incompatibleType = true;
					}
				}
				else if (gfxVectors[0] is IGraphicsPolyCylinder)
				{
					if (latestVectorGraphicType != VectorGraphicType.Spike)
					{
						incompatibleType = true;
					}
				}

				if (incompatibleType)
				{
					gfxVectors.ForEach(vec => {
						vec.Remove();
					});
					gfxVectors.Clear();
					gfxVectors.Capacity = vectors.Count;
				}
			}

			// Positive when the toy has more vectors than entities, negative when it has fewer;
			// e.g. 5 vectors and 8 entities give -3, so the last three entities are removed.
			int diff = vectors.Count - gfxVectors.Count;

			// One flag per vector marking entities that need Update at the end; set at creation
			// and by the styling pass below.
			var vecsToUpdate = new bool[vectors.Count];

			if (diff > 0)
			{
				Func<IGraphicsEntity> addFunc;

				if (latestVectorGraphicType == VectorGraphicType.Line)
				{
					if (latestLengthOffset.IsZeroWithinTolerance())
					{
						addFunc = () => gPro.AddLine();
					}
					else
					{
						// Point 2 extends past the tip by the length offset, which is why a
						// nonzero offset needs a polyline instead of a single line.
						addFunc = () =>
						{
							var line = gPro.AddPolyLine();
							line.Points.Capacity = 6;
							// Seeds the three points so the per-vector pass can assign by
							// index rather than add.
							line.Points.Add(default);
							line.Points.Add(NVector3.Invalid);
							line.Points.Add(NVector3.Invalid);
							return line;
						};
					}
				}
				else
				{
					addFunc = () =>
					{
						// Points and radii are filled by index in the geometry pass: start, tip,
						// an offset point, and the tip again. The cylinder widens from radius zero
						// at the start to SpikeRadius at the tip and narrows to zero at point 2.
						var cyl = gPro.AddPolyCylinder();
						cyl.EnableLighting = true;
						cyl.Points.Capacity = 4;
						cyl.Points.Add(default);
						cyl.Points.Add(NVector3.Invalid);
						cyl.Points.Add(NVector3.Invalid);
						cyl.Points.Add(NVector3.Invalid);
						cyl.Radii.Add(0);
						cyl.Radii.Add(0);
						cyl.Radii.Add(0);
						cyl.Radii.Add(0);
						return cyl;
					};
				}

				var newVecs = new IGraphicsEntity[diff];

				// Each iteration writes only its own slots of newVecs and vecsToUpdate; indices
				// continue after the existing entities, e.g. with 3 existing entities and diff 2,
				// the new ones get UserIndex 3 and 4.
				Parallel.For(0, diff, i =>
				{
					int index = i + gfxVectors.Count;
					var gfx = addFunc();
					gfx.UserData = vm;
					gfx.UserIndex = index;
					vecsToUpdate[index] = true;
					newVecs[i] = gfx;

				});

				gfxVectors.AddRange(newVecs);
			}
			else if (diff < 0)
			{
				int idx = gfxVectors.Count + diff;

				// Surplus entities are removed from the scene before they are dropped from the
				// list.
				for (int i = idx; i < gfxVectors.Count; i++)
				{
					gfxVectors[i].Remove();
				}

				gfxVectors.RemoveRange(idx, -diff);
			}

			(int minIdx, int maxIdx) = VectorGroupToy.GetMinMaxVectors(vectors);

			IGraphicsPoint minTip = null;
			IGraphicsPoint maxTip = null;

			double textOffset = conv.DisplayFormatter.LengthDecimalsDisplayed * .035 * vectorLabelTextSize
				+ vectorLabelTextSize * .03 + 0.025;

			NVector3[] labelPositions = null;

			// Label positions come from the geometry pass only when both geometry and labels are
			// rebuilt; otherwise the label step computes them from the raw vectors.
			if (labelSettingsChangedFlag && vectorSettingsChangedFlag)
			{
				labelPositions = new NVector3[vectors.Count];
			}

			if (vectorSettingsChangedFlag)
			{
				Parallel.For(0, vectors.Count, i =>
				{
					var vector = vectors[i];

					var gfx = gfxVectors[i];

					double mag = latestVectorMagnification;

					bool deltaIsPositive = vector.IsDeltaPositive;

					// A vector whose delta is not positive gets a negative magnification, which
					// flips its drawn direction and the side its start offset is taken on.
					if (!deltaIsPositive)
					{
						mag *= -1f;
					}
					if (latestVectorGraphicType == VectorGraphicType.Line)
					{
						// Line mode compresses magnification logarithmically to a ratio in [-1,
						// 1]: clamp to ±20, then log2(|m|+1)/log2(21) keeping the sign, so m=1
						// gives about 0.228 and m=20 gives 1.
						double clampedMag = System.Math.Clamp(mag, -20.0, 20);

						double clampedLog2Ratio = (System.Math.Log2(System.Math.Abs(clampedMag) + 1) / System.Math.Log2(21)) * System.Math.Sign(clampedMag);

						// Maps [0, 20] onto [0.05·offset, 20], giving 0.05·offset + x·(20 −
						// 0.05·offset)/20; with offset 0 the ratio is unchanged, and with offset 2
						// a ratio of 1 becomes 0.1 + 0.995 = 1.095.
						mag = Lerp(clampedLog2Ratio, (0.0, 20.0), (latestLengthOffset * 0.05, 20.0));
					}

					double vecLength = vector.Delta.Length() * mag;

					// The drawn start is shifted along the vector by the position offset; for
					// negative magnification the shift uses the Opposite vector's delta direction
					// instead.
					var startPos = vector.StartPosition + latestPositionOffset * vector.Delta.GetUnitVector();

					if (mag < 0)
					{
						startPos = vector.StartPosition + latestPositionOffset * vector.Opposite.Delta.GetUnitVector();
					}

					// Lengths below 1e-5 (10E-06) snap to zero.
					if (System.Math.Abs(vecLength) < 10E-06)
					{
						vecLength = 0;
					}
					NVector3 delta = vector.Delta.GetUnitVector() * vecLength;

					switch (gfx)
					{
						case IGraphicsLine line:
							var segment = new GARSALIA.Geometry.Line(startPos, startPos + delta);
							line.Frame = segment.Frame;
							line.Length = segment.Length;
							break;

						// Points 0 and 1 span the scaled vector; point 2 continues beyond the tip
						// by the length offset along the drawn direction.
						case IGraphicsPolyLine line:
							line.Points[0] = startPos;
							line.Points[1] = startPos + delta;
							line.Points[2] = (startPos + delta) + latestLengthOffset * delta.GetUnitVector();
							break;

						case IGraphicsPolyCylinder cyl:
							{
								// For a positive delta the offset is negated, which puts point 2
								// beyond the tip; for other vectors point 2 lies back toward the
								// start; a negative setting puts point 2 on the tip.
								var lengthOffset = latestLengthOffset;

								if (deltaIsPositive)
								{
									lengthOffset *= -1;
								}
								if (latestLengthOffset < 0)
								{
									lengthOffset = 0;
								}

								cyl.Radii[1] = latestSpikeRadius;
								cyl.Points[0] = startPos;
								cyl.Points[1] = delta + startPos;

								cyl.Radii[0] = 0d;
								cyl.Radii[2] = 0d;

								cyl.Points[2] = startPos + delta - delta.GetUnitVector() * lengthOffset;
								cyl.Points[3] = startPos + delta;
							}
							break;
					}

					if (labelSettingsChangedFlag && vectorSettingsChangedFlag)
					{
						// Midpoint of the drawn vector, since vecLength already includes the sign
						// and the magnification.
						labelPositions[i] = startPos + .5 * (vecLength) * vector.Delta.GetUnitVector();
					}
				});

				if (minTip is not null)
				{
					gfxSet.SetEntity((int)EntityId.Min, minTip);
					minTip.Update();
				}

				if (maxTip is not null)
				{
					gfxSet.SetEntity((int)EntityId.Max, maxTip);
					maxTip.Update();
				}
			}

			var gfxLabels = gfxSet.GetEntityList((int)EntityId.Labels);

			// Hiding labels removes every label entity and clears the slot, so showing them again
			// starts from an empty list.
			if (!showLabelsFlag)
			{
				if (gfxLabels is not null)
				{
					gfxLabels.ForEach(label => {
						label.Remove();
					});

					gfxSet.SetEntityList((int)EntityId.Labels, null);
					gfxLabels = null;
				}
			}
			else if (labelSettingsChangedFlag)
			{
				gfxLabels = gfxSet.GetOrAddEntityList((int)EntityId.Labels);

				// The min and max vectors from GetMinMaxVectors are always labelled; the set also
				// drops duplicates between them and the per-bucket picks.
				var labelIndices = new HashSet<int>();

				labelIndices.Add(minIdx);
				labelIndices.Add(maxIdx);

				// Without a geometry pass in this call, labels sit at the midpoint of each
				// unscaled vector.
				if (labelPositions is null)
				{
					labelPositions = new NVector3[vectors.Count];
					Parallel.For(0, vectors.Count, i => {
						var vec = vectors[i];
						labelPositions[i] = vec.StartPosition + vec.Delta / 2;
					});
				}

				// Bucket size grows with text size and decimal count and shrinks with density;
				// e.g. density 1, 3 decimals and text size 1 give 0.1·4/960 ≈ 0.00042. Larger
				// buckets mean fewer labels, since each bucket contributes one.
				double bucketSize = 1 / desiredLabelDensity * 0.1 * (lengthDecimalsDisplayed + 1) * vectorLabelTextSize / 960;
				var octree = new Octree(bucketSize);
				octree.AddData(new CloudData(labelPositions, null, null, null));

				var buckets = octree.GetBuckets();
				var closestIndices = new int[buckets.Count];

				var allBuckets = buckets.Keys.ToList();

				Parallel.For(0, allBuckets.Count, i => {
					var currBucket = allBuckets[i];
					var currSet = buckets[currBucket];
					if (currSet.Contains(minIdx) || currSet.Contains(maxIdx))
					{
						closestIndices[i] = minIdx;
					}
					// Within each bucket, the vector whose label position is nearest the bucket
					// center by squared distance is chosen; each iteration writes only its own
					// slot.
					var bucketCenter = octree.GetCenterOfBucket(currBucket);
					int closestIndex = -1;
					double closestDist = double.MaxValue;
					foreach (int index in currSet)
					{
						var dist2 = labelPositions[index].SquaredDistance(ref bucketCenter);
						if (dist2 < closestDist)
						{
							closestDist = dist2;
							closestIndex = index;
						}
					}
					closestIndices[i] = closestIndex;
				});

				labelIndices.UnionWith(closestIndices);

				// Label entities are reused, and only the difference is created or removed, as
				// with the vector entities.
				int labelDiff = labelIndices.Count - gfxLabels.Count;

				if (labelDiff > 0)
				{
					var newLabels = new IGraphicsText[labelDiff];
					// New labels are overlay text sized in pixels, drawn on top and excluded from
					// hit testing; Text, Frame and Size are set in the loop below.
					Parallel.For(0, labelDiff, i => {
						var label = gPro.AddText();
						label.HitTestable = false;
						label.Font = "Y14.5M-2009";
						label.Overlay = true;
						label.AlwaysOnTop = true;
						label.ZDisplacement = -1;
						label.SizeUnits = TextSizeUnits.Pixels;
						label.Alignment = TextAlignmentType.Center;
						label.RoundedBackground = false;
						newLabels[i] = label;
					});
					gfxLabels.AddRange(newLabels);
				}
				else if (labelDiff < 0)
				{
					int idx = gfxLabels.Count + labelDiff;

					for (int i = idx; i < gfxLabels.Count; i++)
					{
						gfxLabels[i].Remove();
					}

					gfxLabels.RemoveRange(idx, -labelDiff);
				}

				bool showBackground = vm.ShowBackground;
				int gfxLabelIndex = 0;
				// Pairs the HashSet's enumeration order with label list positions; UserIndex
				// stores the vector index so the color pass can find the matching vector entity.
				foreach (int labelIdx in labelIndices)
				{
					var vec = vectors[labelIdx];
					var label = (IGraphicsText)gfxLabels[gfxLabelIndex];

					double magnitude = vec.Delta.Length();

					// The label shows the signed length, negative when the delta is not positive,
					// formatted by the display converter; a null display value becomes empty text.
					if (!vec.IsDeltaPositive)
					{
						magnitude *= -1;
					}

					label.Frame = new NTransform(labelPositions[labelIdx]);
					label.Size = .1 * vectorLabelTextSize;
					label.UserIndex = labelIdx;
					label.Text = conv.ToDisplay(magnitude).DisplayValue ?? "";
					label.Background = showBackground;
					gfxLabelIndex ++;
				}

			}

			bool[] labelsToUpdate = null;

			if (gfxLabels is not null)
			{
				// Every label is marked when labels were rebuilt; otherwise only the color pass
				// below marks them.
				labelsToUpdate = new bool[gfxLabels.Count];

				if (labelSettingsChangedFlag)
				{
					for (int i = 0; i < labelsToUpdate.Length; i++)
					{
						labelsToUpdate[i] = true;
					}
				}
			}

			var selectedVectors = vm.Facade.SelectionManager.GetSelectedIndices(vm.Toy);
			var highlightedVectors = new HashSet<int>(vm.VectorHighlightList);

			// Overrides from the translator set take precedence over the view model's own
			// selection and highlight state.
			bool selected = TranslatorSet.SelectedOverride ?? vm.IsGraphicallySelected;
			bool highlighted = TranslatorSet.HighlightedOverride ?? (vm.IsGraphicallyHighlighted || vm.IsGraphicalContext);

			List<Color> colors = null;

			// Per-vector colors are computed only when the toy as a whole is not selected or
			// highlighted, colorization is on, and not every vector is individually selected or
			// highlighted. Otherwise colors stays null.
			if (!selected && !highlighted && desiredColorizationMode != ColorizationMode.Uncolored
				&& selectedVectors.Count != vectors.Count && highlightedVectors.Count != vectors.Count)
			{
				// One color per vector in list order, derived from each signed magnitude and then
				// adjusted for the colorization mode.
				colors = vm.WorkingColorizerSettingsVm.GetColors(
					vectors.Select(vector => vector.GetSignedMagnitude()).ToList()
					);

				colors = AdjustColorSettingsBasedOnColorizationMode(IoC.GetInstance<IColorService>(), colors, desiredColorizationMode);

			}

			var updateInfo = GetBasicEntitySettings(toy, vm);

			Parallel.For(0, gfxVectors.Count, i =>
			{
				var gfx = gfxVectors[i];
				var vector = vectors[i];
				Color color;

				if (desiredColorizationMode == ColorizationMode.Uncolored)
				{
					color = StopColorSettingsFactory.GrayNotBackgroundColor;
				}
				else if (colors is null)
				{
					color = Color.Transparent;
				}
				else
				{
					if (!vector.IsDeltaPositive)
					{
						// Negative vectors keep the RGB channels but take their alpha from
						// NegativeTransparency.
						color = Color.FromArgb((int)vm.NegativeTransparency, colors[i].R, colors[i].G, colors[i].B);
					}
					else
					{
						color = colors[i];
					}
				}

				// UpdateGfxFromInfo reports whether anything changed, and in that case the entity
				// is marked for Update.
				if (UpdateGfxFromInfo(gfx, updateInfo, selectedVectors.Contains(i), highlightedVectors.Contains(i), color))
				{
					vecsToUpdate[i] = true;
				}

				// take care of shader-based object's "AlwaysOnTop" settings
				bool depthmaskoff = !vector.IsDeltaPositive && vm.NegativeVectorsAlwaysOnTop;
				// The three depth properties are toggled together and written only when
				// AlwaysOnTop differs, so unchanged entities stay unmarked.
				if (gfx.AlwaysOnTop != depthmaskoff)
				{
					gfx.AlwaysOnTop = depthmaskoff;
					gfx.Overlay = depthmaskoff;
					gfx.ZDisplacement = depthmaskoff ? -1 : 0;
					vecsToUpdate[i] = true;
				}
			});

			if (gfxLabels is not null)
			{
				Parallel.For(0, gfxLabels.Count, i =>
				{
					var label = (IGraphicsText)gfxLabels[i];

					// Each label takes its color and its selection state from the vector entity it
					// annotates. With a background, the text becomes black or white for contrast
					// and the background takes the vector's color.
					var vecLine = gfxVectors[label.UserIndex];

					var color = vecLine.DisplayColor;

					if (vm.ShowBackground)
					{
						color = color.GetBlackOrWhiteWithMostContrast();
					}

					if (UpdateGfxFromInfo(label, updateInfo, vecLine.Selected, vecLine.Highlighted, color))
					{
						labelsToUpdate[i] = true;
					}

					// Selected or highlighted labels skip the background-color update.
					if (label.Selected || label.Highlighted)
					{
						return;
					}

					var col = label.BackgroundColor;

					if (vm.ShowBackground)
					{
						label.BackgroundColor = vecLine.DisplayColor;
					}

					if (col != label.BackgroundColor)
					{
						labelsToUpdate[i] = true;
					}
				});
			}

			// Written only after all passes, so the next call compares against the settings just
			// applied.
			lastUpdateState.ToyRevisionLevel = toyRevisionLevel;
			lastUpdateState.ShowLabelsFlag = showLabelsFlag;
			lastUpdateState.LengthDecimalsDisplayed = lengthDecimalsDisplayed;
			lastUpdateState.DecimalSeparator = latestDecimalSeparator;
			lastUpdateState.VectorLabelTextSize = vectorLabelTextSize;
			lastUpdateState.UOfLength = uOfLength;
			lastUpdateState.LabelDensity = desiredLabelDensity;
			lastUpdateState.VectorGraphicType = latestVectorGraphicType;
			lastUpdateState.VectorMagnification = latestVectorMagnification;
			lastUpdateState.VectorLineThickness = latestVectorLineThickness;
			lastUpdateState.VectorLengthOffset = latestLengthOffset;
			lastUpdateState.VectorPositionOffset = latestPositionOffset;
			lastUpdateState.SpikeRadius = latestSpikeRadius;
			lastUpdateState.VectorBackgroundFlag = vectorBackgroundFlag;

			// Update runs on the calling thread after the parallel loops, at most once per entity,
			// driven by the flags those loops set.
			for (int i = 0; i < vecsToUpdate.Length; i++)
			{
				if (vecsToUpdate[i])
				{
					gfxVectors[i].Update();
				}
			}
			if (labelsToUpdate is not null)
			{
				for (int i = 0; i < labelsToUpdate.Length; i++)
				{
					if (labelsToUpdate[i])
					{
						gfxLabels[i].Update();
					}
				}
			}

			// Clearing the set empties all slots, so the next visible update recreates entities
			// from scratch.
			void RemoveAllEntities()
			{
				foreach (var ent in gfxSet.GetAllEntities())
				{
					ent.Remove();
				}
				gfxSet.Clear();
			}
		}

		/// <summary>Maps x linearly from the range <paramref name="from"/> onto the range <paramref name="to"/>.</summary>
		static double Lerp(double x, (double a, double b) from, (double a, double b) to) => to.a + (x - from.a) * (to.b - to.a) / (from.b - from.a);
	}
}
