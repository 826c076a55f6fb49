/*
 * Builds the Inputs group for an edge-point geometry construction. A locator point taken from the
 * toy's input bucket is edited as a transform. Three capsule buttons start prompt workflows: one
 * picks a CAD locator, one selects the primary CAD face, and one adds a cloud or mesh. Each
 * button's Data delegate supplies what its click handler reads back, and the labels are recomputed
 * from the bucket and the behavior settings on every read.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.CAD;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
	[Blur]
	public class EdgePointViewModel : GeometryConstructionToyViewModel
	{
		#region Construct
		public EdgePointViewModel(GeometryConstruction toy, IFacade facade) : base(toy, facade)
		{
		}

		protected EdgePointViewModel(BlurSerializer s) : base(s)
		{
		}
		#endregion


		#region Edge point specific inputs

		/// <summary>
		/// The override only restates the attribute, as hidden at order 10 with the inputs
		/// template; the value comes from the base.
		/// </summary>
		[Property(canShow: true, Group = Group.Inputs, Hide = true, Order = 10, PreferedTemplate = "GeometryConstructionInputsDataTemplate")]
		public override PromptInputsCloudEnabledWrapper InputBucketsWrapper => base.InputBucketsWrapper;

		PointToyBase LocatorPoint
		{
			get
			{
				// Matches on the exact runtime type, so subclasses of PointToyBase are skipped.
				// When nothing matches, the result is null, which disables the transform editor.
				return Toy.GetInputBucket().GetChildToysAndDrillContainers().Where(t => t.GetType() == typeof(PointToyBase)).Cast<PointToyBase>().FirstOrDefault();
			}
		}

		/// <summary>
		/// Editing needs an unlocked toy and a locator point. The data source gives null when the
		/// point is not a PhysicalToy.
		/// </summary>
		TransformValue _locatorPointTransform;
		[Property(Group.Inputs, canShow: true, order: 10, preferedTemplate: "ToyTransformTemplate")]
		public TransformValue LocatorPointTransform => _locatorPointTransform ?? (_locatorPointTransform = new TransformValue(
												() => Facade, () => PropertyStrings.Locator_Point, DisplayPropertyTooltip.None, false)
		{
			DataSource = () => (LocatorPoint as PhysicalToy)?.Transform,
			OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, LocatorPoint, nameof(LocatorPoint.Transform), _locatorPointTransform.BuildingValue, LocatorPoint),
			EnabledCheck = () => !Toy.Locked && LocatorPoint != null
		});

		ButtonValue _locatorInput;
		[Property(Group.Inputs, canShow: true, order: 11, preferedTemplate: "CapsuleLeftNoLabel")]
		public ButtonValue LocatorInput => _locatorInput ?? (_locatorInput = new ButtonValue(
																	() => Strings.From_CAD, () => Strings.From_CAD)
		{
			OnUserClicked = () =>
			{
				// Data() yields only this toy, so the set handed to the locator step holds this
				// construction.
				var existingInputs = _locatorInput.Data().Cast<Construction>().ToHashSet();
				var promptSteps = new List<IPromptStep>
				{
					new PickNewEdgePointCadLocatorStep(Facade, existingInputs)
				};

				Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => Strings.SelectNewEdgePoint));

				return null;
			},
			Data = () => Toy.Yield()
		});

		ButtonValue _cadInput;
		[Property(Group.Inputs, canShow: true, order: 12, preferedTemplate: "CapsuleLabelLeft")]
		public ButtonValue CadInput => _cadInput ?? (_cadInput = new ButtonValue(
			() => Strings.Primary_CAD_Face, CadPrimaryFaceButtonLabel)
		{
			OnUserClicked = () =>
			{
				// OfType narrows Data() to Construction, so a toy of another type gives the step
				// an empty list.
				var step = new SelectFaceForEdgePointStep(Facade, _cadInput.Data().OfType<Construction>().ToList());

				Facade.PromptingManager.BeginPrompt(
					new PromptWorkflow(Facade, step.YieldList<SelectFaceForEdgePointStep>(), () => Strings.Select_primary_CAD_face));

				return null;
			},
			Data = () => Toy.Yield()
		});

		/// <summary>
		/// Returns None unless the input bucket has a CAD toy and the behavior settings hold a
		/// non-empty face path. Otherwise it joins the CAD toy's name after Truncate(10, "…"), a
		/// hyphen, and the last '/' segment of the path; for example, "Body/Faces/F12" contributes
		/// "F12".
		/// </summary>
		string CadPrimaryFaceButtonLabel()
		{
			var cadToy = Toy.GetInputBucket().GetChildToysOfTypeAndDrillContainers<CADToy>().FirstOrDefault();
			var path = ((EdgePointBehavior)Toy.Behavior).EdgePointBehaviorSettings.CadPrimaryFaceEntityPath;

			if (cadToy == null || string.IsNullOrEmpty(path))
			{
				return Strings.None;
			}

			return cadToy.Name.Truncate(10, "…") + "-" + path.Split('/').Last();
		}

		ButtonValue _cloudOrMeshInput;
		[Property(Group.Inputs, canShow: true, order: 13, preferedTemplate: "CapsuleLabelLeft")]
		public ButtonValue CloudOrMeshInput => _cloudOrMeshInput ?? (_cloudOrMeshInput = new ButtonValue(
		() => Strings.Cloud_or_Mesh,
		() =>
		{
			// Clouds and meshes are counted together. None gives None, exactly one gives that
			// item's name, and two or more give the multiple watermark.
			var children = Toy.GetInputBucket().GetChildToysAndDrillContainers();
			var combined = new List<Toy>();
			combined.AddRange(children.OfType<GARSALIA.Data.Metrology.Physical_Toys.Cloud>());
			combined.AddRange(children.OfType<MeshToy>());
			if (combined.Count == 0)
			{
				return Strings.None;
			}
			else if (combined.Count == 1)
			{
				return combined.First().Name;
			}
			return DisplayProperty.MultipleWatermark;
		})
		{
			OnUserClicked = () =>
			{
				// Data() yields the input bucket, so the step gets a one-item list holding it.
				var inputBuckets = _cloudOrMeshInput.Data().OfType<Toy>().ToList();
				var step = new AddCloudOrMeshToInputBucketStep(Facade, () => inputBuckets, true,
					() => Strings.Select_Cloud_or_Mesh_for_Extracting_Edge_Point);
				Facade.PromptingManager.BeginPrompt(
					new PromptWorkflow(Facade, step.YieldList(), () => Strings.Select_Cloud_or_Mesh_for_Extracting_Edge_Point));
				return null;
			},
			Data = () => Toy.GetInputBucket().Yield()
		});

		#endregion
	}
}
