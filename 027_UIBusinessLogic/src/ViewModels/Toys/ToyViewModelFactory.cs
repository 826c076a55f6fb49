/*
 * Turns domain Toy objects into the view models the UI works with. ShouldWrapToy is a standalone
 * filter that rejects null and four toy types; WrapToy does not call it. WrapToy gets a view model
 * from CreateNewToyVm, gives colorable toys a default color, and then announces the view model to
 * the graphics filter, the view model manager and, for toys with colorizable data, the color bar
 * manager. CreateNewToyVm is one long ordered chain of runtime type tests. The first test that
 * matches wins, and several branches also look at a toy's behavior, data, parent or an existing
 * view model to pick a more specific class. Any toy that no branch matches gets a
 * GenericToyViewModel.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Data.Metrology.Interfaces;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Settings.Base;
using GARSALIA.Data.Framework;
using UI.Interfaces.Reports;
using System.Drawing;
using Play_Toys = GARSALIA.Data.Metrology.Play_Toys;

namespace UI.BusinessLogic.ViewModels.Toys
{
	/// <summary>
	/// Holds no state. Every method works only from its arguments plus the global settings profile
	/// and IoC container used in WrapToy.
	/// </summary>
	public static class ToyViewModelFactory
	{
		/// <summary>
		/// Returns true for every non-null toy except the four excluded types. Because `is` also
		/// matches subclasses, a subclass of any of those four types is rejected too.
		/// </summary>
		public static bool ShouldWrapToy(Toy candidateToy)
		{
			// The null test comes first, and `||` short-circuits, so a null candidate returns
			// false before any type test runs.
			if (candidateToy == null || candidateToy is ObservationXyz || candidateToy is WeightToy || candidateToy is GDTMatModToy || candidateToy is GeometryConstructionGDTCheck)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Besides building the view model, this sets the toy's ObjectColor and registers the new
		/// view model with the facade's managers. Calling CreateNewToyVm alone does neither of
		/// these things.
		/// </summary>
		public static IToyViewModel WrapToy(Toy newToy, IFacade facade)
		{
			// The concrete class is chosen entirely by the type chain in CreateNewToyVm. Nothing
			// here rejects a null toy first; that case falls through to GenericToyViewModel there.
			IToyViewModel newVm = CreateNewToyVm(newToy, facade);

			// Only colorable view models get a color. The toy is later cast to IObjectColor
			// without a check, so every toy whose view model is colorable must implement
			// IObjectColor, or the cast throws.
			if (newVm is IColorableToyViewModel)
			{
				// The default comes from the application settings and is keyed on the toy's
				// runtime type, not on the view model's type.
				System.Drawing.Color color = OverwriteSettingsProfile<UI.Settings.ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(newToy.GetType(), false);

				// The `&&` chain short-circuits, so each cast runs only after the matching `is`
				// test has passed. The branch is taken only when the toy is a PhysicalToy, its
				// MyComputable is a Construction, and that construction's computed nominal is this
				// same toy instance (a reference comparison).
				if (newToy is PhysicalToy && ((PhysicalToy)newToy).MyComputable is Construction && ((Construction)((PhysicalToy)newToy).MyComputable).GetComputedNominal() == newToy)
				{
					// The color service receives the settings default together with 0.65, and the
					// result replaces the default. The view model is also flagged as not using a
					// special color.
					color = IoC.Current.Container.GetInstance<IColorService>().DesaturateColor(color, 0.65);
					((IColorableToyViewModel)newVm).UsingSpecialColor = false;
				}

				((IObjectColor)newToy).ObjectColor = color;
			}

			// These registration steps run after ObjectColor has been written, so the toy already
			// carries its color when the view model is handed to the graphics filter and the
			// manager.
			newVm.AddToMainGraphicsFilterIfAppropriate();
			facade.ViewModelManager.OnToyViewModelCreated(newVm);

			// This tests the toy returned by the view model, not the newToy argument. Only toys
			// implementing IHaveColorizableData are added as color bar providers.
			if (newVm.GetToy() is IHaveColorizableData)
			{
				facade.ColorBarManager.AddColorBarProvider((IHaveColorizableData)newVm.GetToy());
			}

			return newVm;
		}

		/// <summary>
		/// Builds the view model but does not register it anywhere. Branch order matters: when one
		/// tested type derives from another, it must be tested before its base, because a later
		/// branch never sees a toy that an earlier one already matched.
		/// </summary>
		public static IToyViewModel CreateNewToyVm(Toy newToy, IFacade facade)
		{
			IToyViewModel newVm;

			// Several branches here write out fully qualified names, because the same short type
			// names are also reachable through the UI namespaces imported above.
			if (newToy is GARSALIA.Data.Metrology.TargetToy)
			{
				var tarToy = (GARSALIA.Data.Metrology.TargetToy)newToy;
				newVm = new TargetToyViewModel(tarToy, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.PointToy)
			{
				var ptyToy = (GARSALIA.Data.Metrology.PointToy)newToy;
				newVm = new PointToyViewModel(ptyToy, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.PointToyBase)
			{
				var ptb = (GARSALIA.Data.Metrology.PointToyBase)newToy;
				newVm = new PointToyBaseViewModel(ptb, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.Cloud_Stuff.ScanPassToy)
			{
				var spToy = (GARSALIA.Data.Metrology.Cloud_Stuff.ScanPassToy)newToy;
				newVm = new ScanPassToyViewModel(spToy, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.FrameToy)
			{
				var frameToy = (GARSALIA.Data.Metrology.FrameToy)newToy;
				newVm = new FrameToyViewModel(frameToy, facade);
			}
			else if (newToy is Alignment)
			{
				// Alignment view models are chosen by the alignment's Behavior object rather than
				// by the alignment's own type.
				Alignment newAlignment = (Alignment)newToy;
				AlignmentBehavior behavior = newAlignment.Behavior;

				if (behavior is AlignmentBestFit)
				{
					newVm = new PointsToPointsAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentCloudToCADOrMesh)
				{
					newVm = new CloudToCadAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentFeaturePoints)
				{
					newVm = new RpsAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentFrameToFrame)
				{
					newVm = new FrameAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentQuickAlign)
				{
					newVm = new QuickAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentNetworkBehavior)
				{
					newVm = new NetworkAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentRelationship)
				{
					newVm = new RelationshipAlignmentViewModel(newAlignment, facade);
				}
				else if (behavior is AlignmentCloudToCloud)
				{
					// Unlike the other alignment branches, this one casts the alignment to
					// CloudToCloudAlignmentToy. An alignment with a cloud-to-cloud behavior that
					// is not that subtype makes the cast throw.
					newVm = new CloudToCloudAlignmentToyViewModel((CloudToCloudAlignmentToy)newAlignment, facade);
				}
				else if (behavior is AlignmentDatum)
				{
					newVm = new DatumAlignmentToyViewModel(newAlignment, facade);
				}
				else
				{
					// An alignment whose behavior matches none of the nine listed kinds, including
					// a null behavior, falls back to the generic view model.
					newVm = new GenericToyViewModel(newToy, facade);
				}
			}
			else if (newToy is UnknownToy)
			{
				UnknownToy test = (UnknownToy)newToy;
				newVm = new UnknownToyViewModel(test, facade);
			}
			else if (newToy is CircleToy)
			{
				CircleToy test = (CircleToy)newToy;
				newVm = new CircleToyViewModel(test, facade);
			}
			else if (newToy is PlaneToy)
			{
				PlaneToy test = (PlaneToy)newToy;
				newVm = new PlaneToyViewModel(test, facade);
			}
			else if (newToy is MeshToy)
			{
				MeshToy test = (MeshToy)newToy;
				newVm = new MeshToyViewModel(test, facade);
			}
			else if (newToy is SphereToy)
			{
				SphereToy test = (SphereToy)newToy;
				newVm = new SphereToyViewModel(test, facade);
			}
			else if (newToy is CloudWithInputs)
			{
				CloudWithInputs test = (CloudWithInputs)newToy;
				newVm = new CloudWithInputsViewModel(test, facade);
			}
			else if (newToy is Cloud)
			{
				Cloud test = (Cloud)newToy;
				// If CloudWithInputs derives from Cloud, this branch handles only plain clouds,
				// because the CloudWithInputs test above runs first.
				newVm = new CloudViewModel(test, facade);
			}
			else if (newToy is ScaleBarToy)
			{
				ScaleBarToy test = (ScaleBarToy)newToy;
				newVm = new ScaleBarToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.MeshMaker)
			{
				GARSALIA.Data.Metrology.MeshMaker test = (GARSALIA.Data.Metrology.MeshMaker)newToy;
				newVm = new MeshMakerToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.VectorGroupToy)
			{
				GARSALIA.Data.Metrology.VectorGroupToy test = (GARSALIA.Data.Metrology.VectorGroupToy)newToy;
				newVm = new VectorGroupToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.ComparisonToy)
			{
				GARSALIA.Data.Metrology.ComparisonToy test = (GARSALIA.Data.Metrology.ComparisonToy)newToy;
				newVm = new ComparisonToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.AutoMeasurePoints)
			{
				GARSALIA.Data.Metrology.AutoMeasurePoints test = (GARSALIA.Data.Metrology.AutoMeasurePoints)newToy;
				newVm = new AutoMeasurePointsViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.DriftCheck)
			{
				GARSALIA.Data.Metrology.DriftCheck test = (GARSALIA.Data.Metrology.DriftCheck)newToy;
				newVm = new DriftCheckViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.Instrument)
			{
				GARSALIA.Data.Metrology.Instrument test = (GARSALIA.Data.Metrology.Instrument)newToy;
				newVm = new InstrumentToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.PointGroupToy)
			{
				GARSALIA.Data.Metrology.PointGroupToy test = (GARSALIA.Data.Metrology.PointGroupToy)newToy;
				newVm = new PointGroupToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.CADToy)
			{
				GARSALIA.Data.Metrology.CADToy test = (GARSALIA.Data.Metrology.CADToy)newToy;
				newVm = new CadToyViewModel(test, facade);
			}
			else if (newToy is ConeToy)
			{
				ConeToy test = (ConeToy)newToy;
				newVm = new ConeToyViewModel(test, facade);
			}
			else if (newToy is CylinderToy)
			{
				CylinderToy test = (CylinderToy)newToy;
				newVm = new CylinderToyViewModel(test, facade);
			}
			else if (newToy is EllipseToy)
			{
				EllipseToy test = (EllipseToy)newToy;
				newVm = new EllipseToyViewModel(test, facade);
			}
			else if (newToy is CaliperToy)
			{
				CaliperToy test = (CaliperToy)newToy;
				newVm = new CaliperToyViewModel(test, facade);
			}
			else if (newToy is CaliperFeatureToy)
			{
				CaliperFeatureToy test = (CaliperFeatureToy)newToy;
				// CaliperFeatureToy gets its own branch, after CaliperToy. Moving it above
				// CaliperToy would change the result only if the two types are related by
				// inheritance.
				newVm = new CaliperFeatureToyViewModel(test, facade);
			}
			else if (newToy is LinearDimensionToy)
			{
				LinearDimensionToy test = (LinearDimensionToy)newToy;
				newVm = new LinearDimensionToyViewModel(test, facade);
			}
			else if (newToy is AngularDimensionToy)
			{
				AngularDimensionToy test = (AngularDimensionToy)newToy;
				newVm = new AngularDimensionToyViewModel(test, facade);
			}
			else if (newToy is LineToy)
			{
				LineToy test = (LineToy)newToy;
				newVm = new LineToyViewModel(test, facade);
			}
			else if (newToy is ArcToy)
			{
				ArcToy test = (ArcToy)newToy;
				newVm = new ArcToyViewModel(test, facade);
			}
			else if (newToy is ParaboloidToy)
			{
				ParaboloidToy test = (ParaboloidToy)newToy;
				newVm = new ParaboloidToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.PointGroupMeasurementCycle)
			{
				GARSALIA.Data.Metrology.PointGroupMeasurementCycle test = (GARSALIA.Data.Metrology.PointGroupMeasurementCycle)newToy;
				newVm = new PointGroupMeasurementCycleViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.InputBucket)
			{
				GARSALIA.Data.Metrology.InputBucket test = (GARSALIA.Data.Metrology.InputBucket)newToy;
				newVm = new InputBucketViewModel(test, facade);
			}
			else if (newToy is ReportToy)
			{
				ReportToy test = (ReportToy)newToy;
				newVm = new ReportToyViewModel(test, facade);
			}
			else if (newToy is ReportSectionToy)
			{
				ReportSectionToy test = (ReportSectionToy)newToy;
				newVm = new ReportSectionToyViewModel(test, facade);
			}
			else if (newToy is ReportItemToy)
			{
				ReportItemToy test = (ReportItemToy)newToy;
				newVm = new ReportItemToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.Spreadsheet.SpreadsheetToy)
			{
				GARSALIA.Data.Metrology.Spreadsheet.SpreadsheetToy test = (GARSALIA.Data.Metrology.Spreadsheet.SpreadsheetToy)newToy;
				newVm = new SpreadsheetToyViewModel(test, facade);
			}
			else if (newToy is ReportItemOptionsToy)
			{
				// The options view model depends on context, not on the options toy alone. First
				// the nearest ReportToy on the path to the root decides the SPC case, and then the
				// type of the item the parent ReportItemToy reports decides the rest.
				ReportItemOptionsToy opts = (ReportItemOptionsToy)newToy;

				// SPC report?
				Thing rootThing = opts.GetFirstInstanceOfTypeInFirstPathToRoot<ReportToy>();

				// The SPC check runs before anything else, so every options toy under an SPC
				// report gets SPCReportItemOptions, whatever item it reports.
				if (rootThing is SPCReportToy)
				{
					newVm = new SPCReportItemOptions(opts, facade);
				}
				else
				{
					// If the parent is not a ReportItemToy, the `as` and `?.` yield null. No type
					// test below matches null, so such an options toy ends up in the final
					// PageBreakAndReportingFrame branch.
					Toy toyBeingReported = (opts.GetParent() as ReportItemToy)?.GetItemToReport();

					if (toyBeingReported is GeometryConstruction)
					{
						newVm = new GeometryConstructionReportItemOptionsViewModel(opts, facade);
					}
					else if (toyBeingReported is VectorGroupToy)
					{
						newVm = new ReportItemOptionsDetailsAndReportingFrameToyViewModel(opts, facade);
					}
					else if (toyBeingReported is ComparisonToy)
					{
						newVm = new ComparsionReportItemOptionsViewModel(opts, facade);
					}
					else if (toyBeingReported is DrawingToy)
					{
						// This depends on the drawing already having a view model registered with
						// the manager, and on that view model being a DrawingToyViewModel. The
						// direct cast throws for any other type. Editable drawings get the
						// page-break options; every other drawing type gets the template options.
						if (((DrawingToyViewModel)facade.ViewModelManager.ViewModelForToy(toyBeingReported)).DrawingType == DrawingType.Editable)
						{
							newVm = new EditableReportItemOptionsPageBreakToyViewModel(opts, facade);
						}
						else
						{
							newVm = new TemplateReportItemOptionsViewModel(opts, facade);
						}
					}
					else if (toyBeingReported is Alignment)
					{
						// As with alignments above, the choice is made from the reported
						// alignment's Behavior.
						AlignmentBehavior behavior = ((Alignment)toyBeingReported).Behavior;

						if (behavior is AlignmentQuickAlign)
						{
							newVm = new QuickAlignmentReportItemOptionsViewModel(opts, facade);
						}
						else if (behavior is AlignmentNetworkBehavior)
						{
							newVm = new NetworkAlignmentReportItemOptionsViewModel(opts, facade);
						}
						else if (behavior is AlignmentCloudToCloud)
						{
							// Cloud-to-cloud alignments get the same comments-only options view
							// model as the unlisted behaviors in the final else. The separate
							// branch does not change the result.
							newVm = new ReportItemOptionsCommentsToyViewModel(opts, facade);
						}
						else if (behavior is AlignmentBestFit)
						{
							newVm = new PointsToPointsAlignmentReportItemOptionsViewModel(opts, facade);
						}
						else
						{
							newVm = new ReportItemOptionsCommentsToyViewModel(opts, facade);
						}
					}
					else if (toyBeingReported is ImageToy || toyBeingReported is GDTCheckToy || toyBeingReported is ScaleBarToy || toyBeingReported is MeshToy || toyBeingReported is CrossSectionAnalysis)
					{
						// These five reported types share the comments-only options view model.
						newVm = new ReportItemOptionsCommentsToyViewModel(opts, facade);
					}
					else
					{
						// Every other reported type lands here, and so does the null case from a
						// parent that is not a ReportItemToy.
						newVm = new ReportItemOptionsPageBreakAndReportingFrameToyViewModel(opts, facade);
					}
				}
			}
			else if (newToy is SlotToy)
			{
				SlotToy test = (SlotToy)newToy;
				newVm = new SlotToyViewModel(test, facade);
			}
			else if (newToy is TorusToy)
			{
				TorusToy test = (TorusToy)newToy;
				newVm = new TorusToyViewModel(test, facade);
			}
			else if (newToy is CADFeatureToy)
			{
				CADFeatureToy test = (CADFeatureToy)newToy;
				newVm = new CADFeatureToyViewModel(test, facade);
			}
			else if (newToy is CADCurveToy)
			{
				CADCurveToy test = (CADCurveToy)newToy;
				newVm = new CADCurveToyViewModel(test, facade);
			}
			else if (newToy is CrossSectionAnalysis)
			{
				CrossSectionAnalysis test = (CrossSectionAnalysis)newToy;
				newVm = new CrossSectionAnalysisToyViewModel(test, facade);
			}
			else if (newToy is Node)
			{
				// Any Node that no earlier branch claimed is shown as a folder. Node types placed
				// after this branch would never reach their own test if they derive from Node.
				Node test = (Node)newToy;
				newVm = new FolderToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.ImageToy)
			{
				GARSALIA.Data.Metrology.ImageToy test = (GARSALIA.Data.Metrology.ImageToy)newToy;
				newVm = new ImageToyViewModel(test, facade);
			}
			else if (newToy is GARSALIA.Data.Metrology.CalloutRegionalValueToy)
			{
				// The regional value callout is tested before the general CalloutToy. This order
				// matters only if it derives from CalloutToy.
				GARSALIA.Data.Metrology.CalloutRegionalValueToy test = (GARSALIA.Data.Metrology.CalloutRegionalValueToy)newToy;
				newVm = new CalloutRegionalValueToyViewModel(test, facade);
			}
			else if (newToy is CalloutToy)
			{
				CalloutToy test = (CalloutToy)newToy;

				// A callout is split by the runtime type of its data. Data that is an
				// ITolerancedCriteriaSet gets the criteria view model; all other data, including
				// null, gets the point-reducible one.
				if (test.GetData() is ITolerancedCriteriaSet)
				{
					newVm = new CriteriaCalloutViewModel(test, facade);
				}
				else
				{
					newVm = new PointReducibleCalloutViewModel(test, facade);
				}
			}
			else if (newToy is GeometryConstruction)
			{
				// The surface-comparison test runs before the edge-point behavior test. A
				// construction matching both gets SurfaceComparisonPointViewModel.
				GeometryConstruction test = (GeometryConstruction)newToy;

				// we have a lot of weirdo behaviors tacked onto GeometryConstruction
				if (PointBehavior.IsSurfaceComparisonPoint(test))
				{
					newVm = new SurfaceComparisonPointViewModel(test, facade);
				}
				else if (test.GetActualBehavior() is GARSALIA.Data.Metrology.Constructions.GeometryConstructions.EdgePointBehavior)
				{
					// The behavior checked here comes from GetActualBehavior, the same accessor
					// the Construction switch below uses.
					newVm = new EdgePointViewModel(test, facade);
				}
				else
				{
					newVm = new GeometryConstructionToyViewModel(test, facade);
				}
			}
			else if (newToy is LinearDimensionFeatureToy)
			{
				LinearDimensionFeatureToy test = (LinearDimensionFeatureToy)newToy;
				newVm = new LinearDimensionFeatureViewModel(test, facade);
			}
			else if (newToy is AngularDimensionFeatureToy)
			{
				AngularDimensionFeatureToy test = (AngularDimensionFeatureToy)newToy;
				newVm = new AngularDimensionFeatureViewModel(test, facade);
			}
			else if (newToy is Construction)
			{
				Construction test = (Construction)newToy;

				// A type-pattern switch on the behavior; the pattern variables are declared but
				// never read. A null behavior matches no type pattern and goes to the default
				// ConstructionToyViewModel.
				switch(test.GetActualBehavior())
                {
					case FrameWizardBehavior a:
						newVm = new FrameConstructionViewModel(test, facade);
						break;
					case PointProjectorBehavior b:
						newVm = new PointProjectorViewModel(test, facade);
						break;
					case IntersectorBehavior c:
						newVm = new IntersectorViewModel(test, facade);
						break;
					default:
						newVm = new ConstructionToyViewModel(test, facade);
						break;
                }
			}
			else if (newToy is CircularPatternDimensionToy)
			{
				CircularPatternDimensionToy test = (CircularPatternDimensionToy)newToy;
				newVm = new CircularPatternDimensionToyViewModel(test, facade);
			}
			else if (newToy is EmbeddedFileToy)
			{
				EmbeddedFileToy test = (EmbeddedFileToy)newToy;
				newVm = new EmbeddedFileToyViewModel(test, facade);
			}
			else if (newToy is DrawingToy)
			{
				DrawingToy test = (DrawingToy)newToy;
				newVm = new DrawingToyViewModel(test, facade);
			}
			else if (newToy is DrawingCallout)
			{
				DrawingCallout test = (DrawingCallout)newToy;

				// GetCalloutToy is called twice. A null callout toy fails the first `is` test, and
				// the `?.` in the second test yields null, which also fails. Such a callout
				// therefore gets the plain DrawingCalloutToyViewModel.
				if (test.GetCalloutToy() is CalloutRegionalValueToy)
				{
					newVm = new DrawingRegionalCalloutToyViewModel(test, facade);
				}
				else if (test.GetCalloutToy()?.GetData() is ITolerancedCriteriaSet)
				{
					newVm = new DrawingCriteriaCalloutToyViewModel(test, facade);
				}
				else
				{
					newVm = new DrawingCalloutToyViewModel(test, facade);
				}
			}
			else if (newToy is DrawingTable)
			{
				DrawingTable test = (DrawingTable)newToy;
				newVm = new DrawingTableToyViewModel(test, facade);
			}
			else if (newToy is DrawingColorBar)
			{
				DrawingColorBar test = (DrawingColorBar)newToy;
				newVm = new DrawingColorBarToyViewModel(test, facade);
			}
			else if (newToy is DrawingAnnotation)
			{
				DrawingAnnotation test = (DrawingAnnotation)newToy;

				// Only the FramedRegion annotation type gets the content-region view model; every
				// other AnnotationType value uses the general annotation view model.
				if (test.AnnotationType == AnnotationType.FramedRegion)
				{
					newVm = new DrawingContentRegionViewModel(test, facade);
				}
				else
				{
					newVm = new DrawingAnnotationToyViewModel(test, facade);
				}
			}
			else if (newToy is DrawingGraphicalView)
			{
				DrawingGraphicalView test = (DrawingGraphicalView)newToy;
				newVm = new DrawingGraphicalViewToyViewModel(test, facade);
			}
			else if (newToy is DrawingCrossSectionGraphicalView)
			{
				DrawingCrossSectionGraphicalView test = (DrawingCrossSectionGraphicalView)newToy;
				newVm = new DrawingCrossSectionGraphicalViewToyViewModel(test, facade);
			}
			else if (newToy is DrawingImage)
			{
				DrawingImage test = (DrawingImage)newToy;
				newVm = new DrawingImageToyViewModel(test, facade);
			}
			else if (newToy is DrawingItemWithToy)
			{
				// This branch and the next are ordered from specific to general. If
				// DrawingItemWithToy derives from DrawingItemBase, moving DrawingItemBase above it
				// would send those items to the base view model.
				DrawingItemWithToy test = (DrawingItemWithToy)newToy;
				newVm = new DrawingItemWithToyViewModel(test, facade);
			}
			else if (newToy is DrawingItemBase)
			{
				DrawingItemBase test = (DrawingItemBase)newToy;
				// This catches drawing items not matched by the more specific drawing branches
				// above it.
				newVm = new DrawingItemBaseToyViewModel(test, facade);
			}
			else if (newToy is CrossSectionCutToy)
			{
				CrossSectionCutToy test = (CrossSectionCutToy)newToy;
				newVm = new CrossSectionCutToyViewModel(test, facade);
			}
			else if (newToy is PatternToy)
			{
				PatternToy test = (PatternToy)newToy;
				newVm = new PatternToyViewModel(test, facade);
			}
			else if (newToy is DataFieldsToy)
			{
				DataFieldsToy test = (DataFieldsToy)newToy;
				// DataFieldsToy and DataFieldToy are separate branches with separate view models;
				// they are not one collection type and its element handled together.
				newVm = new DataFieldsToyViewModel(test, facade);
			}
			else if (newToy is DataFieldToy)
			{
				DataFieldToy test = (DataFieldToy)newToy;
				newVm = new DataFieldToyViewModel(test, facade);
			}
			else if (newToy is CustomFeature)
			{
				CustomFeature test = (CustomFeature)newToy;
				newVm = new CustomFeatureToyViewModel(test, facade);
			}
			else if (newToy is MeasurementTriggerToy)
			{
				MeasurementTriggerToy test = (MeasurementTriggerToy)newToy;
				newVm = new MeasurementTriggerToyViewModel(test, facade);
			}
			else if (newToy is PerimeterToy)
			{
				PerimeterToy test = (PerimeterToy)newToy;
				newVm = new PerimeterToyViewModel(test, facade);
			}
			else if (newToy is PerimeterFeature)
			{
				PerimeterFeature test = (PerimeterFeature)newToy;
				newVm = new PerimeterFeatureViewModel(test, facade);
			}
			else if (newToy is PlayInstruction)
			{
				PlayInstruction test = (PlayInstruction)newToy;
				// From here on the branches cover the Play_* toys. Some use the Play_Toys alias
				// and others the bare type name, but each one still maps a single toy type to a
				// single view model.
				newVm = new PlayInstructionViewModel(test, facade);
			}
			else if (newToy is PlayMeasurementTarget)
			{
				PlayMeasurementTarget test = (PlayMeasurementTarget)newToy;
				newVm = new PlayMeasurementTargetViewModel(test, facade);
			}
			else if (newToy is PlayReport)
			{
				PlayReport test = (PlayReport)newToy;
				newVm = new PlayReportViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySaveProject)
			{
				Play_Toys.PlaySaveProject test = (Play_Toys.PlaySaveProject)newToy;
				newVm = new PlaySaveProjectViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayAddSample)
			{
				Play_Toys.PlayAddSample test = (Play_Toys.PlayAddSample)newToy;
				newVm = new PlayAddSampleViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySaveReport)
			{
				Play_Toys.PlaySaveReport test = (Play_Toys.PlaySaveReport)newToy;
				newVm = new PlaySaveReportViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayWorkingFrame)
			{
				Play_Toys.PlayWorkingFrame test = (Play_Toys.PlayWorkingFrame)newToy;
				newVm = new PlaySetWorkingFrameViewModel(test, facade);
			}
			else if (newToy is PlayWatchWindow)
			{
				PlayWatchWindow test = (PlayWatchWindow)newToy;
				newVm = new PlayWatchWindowViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayCriteriaWindow)
			{
				Play_Toys.PlayCriteriaWindow test = (Play_Toys.PlayCriteriaWindow)newToy;
				newVm = new PlayCriteriaWindowViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayToggleLevelReadout)
			{
				Play_Toys.PlayToggleLevelReadout test = (Play_Toys.PlayToggleLevelReadout)newToy;
				newVm = new PlayToggleLevelReadoutViewModel(test, facade);
			}
			else if (newToy is WatchWindowToy)
			{
				WatchWindowToy test = (WatchWindowToy)newToy;
				newVm = new WatchWindowToyViewModel(test, facade);
			}
			else if (newToy is CriteriaWindowToy)
			{
				CriteriaWindowToy test = (CriteriaWindowToy)newToy;
				newVm = new CriteriaWindowToyViewModel(test, facade);
			}
			else if (newToy is PlayAlignment)
			{
				PlayAlignment test = (PlayAlignment)newToy;
				newVm = new PlayAlignmentViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayCloudToCloudGuidePoints)
			{
				Play_Toys.PlayCloudToCloudGuidePoints test = (Play_Toys.PlayCloudToCloudGuidePoints)newToy;
				newVm = new PlayCloudToCloudGuidePointsViewModel(test, facade);
			}
			else if (newToy is PlayInstrumentConnection)
			{
				PlayInstrumentConnection test = (PlayInstrumentConnection)newToy;
				newVm = new PlayInstrumentConnectionViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayFrozenStateWithInputBucket)
			{
				Play_Toys.PlayFrozenStateWithInputBucket test = (Play_Toys.PlayFrozenStateWithInputBucket)newToy;
				newVm = new PlayFrozenStateViewModelWithInputBucket(test, facade);
			}
			else if (newToy is PlayJumpInstrument)
			{
				PlayJumpInstrument test = (PlayJumpInstrument)newToy;
				newVm = new PlayJumpInstrumentViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetProbe)
			{
				Play_Toys.PlaySetProbe test = (Play_Toys.PlaySetProbe)newToy;
				newVm = new PlaySetProbeViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetTooling)
			{
				Play_Toys.PlaySetTooling test = (Play_Toys.PlaySetTooling)newToy;
				newVm = new PlaySetToolingViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetMeasurementProfile)
			{
				Play_Toys.PlaySetMeasurementProfile test = (Play_Toys.PlaySetMeasurementProfile)newToy;
				newVm = new PlaySetMeasurementProfileViewModel(test, facade);
			}
			else if (newToy is PlayPopupInstrumentVideoDrive)
			{
				PlayPopupInstrumentVideoDrive test = (PlayPopupInstrumentVideoDrive)newToy;
				newVm = new PlayPopupInstrumentVideoDriveViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayDataField)
			{
				Play_Toys.PlayDataField test = (Play_Toys.PlayDataField)newToy;
				newVm = new PlayDataFieldViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayDrawing)
			{
				Play_Toys.PlayDrawing test = (Play_Toys.PlayDrawing)newToy;
				newVm = new PlayDrawingViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayCustomDataField)
			{
				Play_Toys.PlayCustomDataField test = (Play_Toys.PlayCustomDataField)newToy;
				newVm = new PlayCustomDataFieldViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayScript)
			{
				Play_Toys.PlayScript test = (Play_Toys.PlayScript)newToy;
				newVm = new PlayAddScriptViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayMeasurePerimeterToy)
			{
				Play_Toys.PlayMeasurePerimeterToy test = (Play_Toys.PlayMeasurePerimeterToy)newToy;
				newVm = new PlayMeasurePerimeterToyViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayMeasurePerimetersToy)
			{
				Play_Toys.PlayMeasurePerimetersToy test = (Play_Toys.PlayMeasurePerimetersToy)newToy;
				newVm = new PlayMeasurePerimetersToyViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayClearMeasurements)
			{
				Play_Toys.PlayClearMeasurements test = (Play_Toys.PlayClearMeasurements)newToy;
				newVm = new PlayClearMeasurementsToyViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetViewpoint)
			{
				Play_Toys.PlaySetViewpoint test = (Play_Toys.PlaySetViewpoint)newToy;
				newVm = new PlaySetViewpointViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetVisibility)
			{
				Play_Toys.PlaySetVisibility test = (Play_Toys.PlaySetVisibility)newToy;
				newVm = new PlaySetVisibilityViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetInstrumentCamera)
			{
				Play_Toys.PlaySetInstrumentCamera test = (Play_Toys.PlaySetInstrumentCamera)newToy;
				newVm = new PlaySetInstrumentCameraViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayExportQDAS)
			{
				Play_Toys.PlayExportQDAS test = (Play_Toys.PlayExportQDAS)newToy;
				// The three export view models are created through the PlayToys.Export namespace,
				// unlike the other play view models, which are named directly.
				newVm = new PlayToys.Export.PlayExportQDASViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayExportPoints)
			{
				Play_Toys.PlayExportPoints test = (Play_Toys.PlayExportPoints)newToy;
				newVm = new PlayToys.Export.PlayExportPointsViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayExportCriteria)
			{
				Play_Toys.PlayExportCriteria test = (Play_Toys.PlayExportCriteria)newToy;
				newVm = new PlayToys.Export.PlayExportCriteriaViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayRecompute)
			{
				Play_Toys.PlayRecompute test = (Play_Toys.PlayRecompute)newToy;
				newVm = new PlayRecomputeViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayAutoMeasureToys)
			{
				Play_Toys.PlayAutoMeasureToys test = (Play_Toys.PlayAutoMeasureToys)newToy;
				newVm = new PlayAutoMeasurePointsToyViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlayRunProgram)
			{
				Play_Toys.PlayRunProgram test = (Play_Toys.PlayRunProgram)newToy;
				newVm = new PlayRunProgramViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySaveProjectInfo)
			{
				Play_Toys.PlaySaveProjectInfo test = (Play_Toys.PlaySaveProjectInfo)newToy;
				newVm = new PlaySetProjectInfoViewModel(test, facade);
			}
			else if (newToy is PlayMeasurementMethod)
			{
				PlayMeasurementMethod test = (PlayMeasurementMethod)newToy;
				newVm = new PlayMeasurementMethodViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySetSettingsProfile)
			{
				Play_Toys.PlaySetSettingsProfile test = (Play_Toys.PlaySetSettingsProfile)newToy;
				newVm = new PlaySetSettingsProfileViewModel(test, facade);
			}
			else if (newToy is Play_Toys.PlaySaveSpreadsheet)
			{
				Play_Toys.PlaySaveSpreadsheet test = (Play_Toys.PlaySaveSpreadsheet)newToy;
				// This is the only constructor here that takes a third argument. Each call
				// supplies a newly created default SaveSpreadsheetSettings rather than settings
				// taken from the toy.
				newVm = new PlaySaveSpreadsheetViewModel(test, facade, SaveSpreadsheetSettings.CreateNewDefault());
			}
			else if (newToy is PlayIterateRpsPoints)
			{
				PlayIterateRpsPoints test = (PlayIterateRpsPoints)newToy;
				// These two constructors take the facade first and the toy second, the reverse of
				// every other branch.
				newVm = new PlayIterateRpsPointsViewModel(facade, test);
			}
			else if (newToy is Play_Toys.PlayRemeasureOutOfTolerance)
			{
				Play_Toys.PlayRemeasureOutOfTolerance test = (Play_Toys.PlayRemeasureOutOfTolerance)newToy;
				newVm = new PlayRemeasureOutOfToleranceViewModel(facade, test);
			}
			else
			{
				// The fallback for any toy type not listed above, and also for a null toy, since
				// no `is` test matches null.
				newVm = new GenericToyViewModel(newToy, facade);
			}

			// Every branch assigns newVm, so the result is never left unassigned. It is null only
			// if a constructor call fails to complete, which ends in an exception instead.
			return newVm;
		}
	}
}
