/*
 * Presents a datum alignment toy in the property UI by building a feature-control view model for
 * the toy and a centered button that starts a prompt for picking a feature with GDT checks. Both
 * are built in CommonInit, which runs from the public constructor and again from OnFacadeAssigned.
 * The serializer constructor skips it, so these properties stay unset until a facade is assigned.
 * On disposal the feature-control view model is released after the base class.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.DatumAlignment;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
	/// <summary>
	///    This is the viewmodel that sits in front of a datum alignment
	/// </summary>
	[Blur]
	public class DatumAlignmentToyViewModel : AlignmentToyViewModel
	{
		#region Constructors

		public DatumAlignmentToyViewModel(Alignment toy, IFacade facade)
			: base(toy, facade)
		{
			// The toy and facade are both known here, so the bound values can be built at once.
			CommonInit();
		}

		/// <summary>
		/// Used by the serializer; EditGdtCheck and DatumAlignmentFeatureControlVm remain null
		/// until OnFacadeAssigned runs CommonInit.
		/// </summary>
		protected DatumAlignmentToyViewModel(GARSALIA.Core.BlurSerializer s)
			: base(s)
		{
		}

		/// <summary>
		/// Called when [facade assigned].
		/// </summary>
		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			// Rebuilds both bound values after the base handling so they are created against the
			// newly assigned facade.
			CommonInit();
		}

		#endregion Constructors

		#region Public Properties

		public override string IconResource => "DatumAlignmentIcon";

		#endregion Public Properties

		#region Private Methods

		private void CommonInit()
		{
			DatumAlignmentFeatureControlVm = new DatumAlignmentFeatureControlViewModel(Facade, Toy);

			// The button is enabled only when the user has not locked the view model and the toy's
			// behavior is an AlignmentDatum.
			EditGdtCheck = new ButtonValue(null, () => Strings.Select_Check, horizontalAlignment: HorizontalAlignment.Center)
											{
											 OnUserClicked = () =>
											                 {
											                  SelectFeatureWithGdtChecksStep step =
											                   new SelectFeatureWithGdtChecksStep(Facade, new WorkflowInformation(() => Toy));
											                  // LogSingleCommandToScriptRecorder is set to
											                  // SetAlignmentDatumCheckCommand, tying this
											                  // workflow's script logging to that command type.
											                  Facade.PromptingManager.BeginPrompt(
											                   new PromptWorkflow(Facade, step, () => Strings.Select_Feature_With_GDT_Checks)
											                   {
											                    LogSingleCommandToScriptRecorder = typeof(SetAlignmentDatumCheckCommand)
											                   });
											                  // The prompt workflow does the work, so the click
											                  // itself hands back no command.
											                  return null;
											                 },
											 EnabledCheck = () => !LockedByUser && Toy.Behavior is AlignmentDatum,
											};

			AdvancedContainer = ContainerDetail.CreateHiddenContainer();
		}

		#endregion Private Methods

		#region UI Bound Properties

		/// <summary>
		/// Gets the edit GDT check.
		/// </summary>
		/// <value>The edit GDT check.</value>
		[Property(Group.None, PreferedTemplate = "ButtonNoLabelIgnoreLock", Intersectable = false, Order = 20)]
		public ButtonValue EditGdtCheck { get; private set; }

		/// <summary>
		/// Gets the datum alignment feature control bindable.
		/// </summary>
		/// <value>The datum alignment feature control bindable.</value>
		[Property(Group.None, PreferedTemplate = "DatumAlignmentFeatureControlFrameTemplate", Intersectable = false, Order = 25)]
		public DatumAlignmentFeatureControlViewModel DatumAlignmentFeatureControlVm { get; private set; }

		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
		}

		/// <summary>
		/// Called when [dispose].
		/// </summary>
		protected override void OnDispose()
		{
			base.OnDispose();
			// Releases the feature-control view model created in CommonInit.
			DatumAlignmentFeatureControlVm.Dispose();
		}

		#endregion UI Bound Properties
	}
}
