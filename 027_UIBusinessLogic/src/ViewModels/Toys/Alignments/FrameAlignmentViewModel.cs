/*
 * Presents a frame alignment toy in the property UI through three pieces: a settings bindable to
 * drill into, a button labeled with the frame the alignment targets, and a drillable view model
 * for the first child of the actual input bucket. The settings and the button are created lazily
 * on first read and then cached in fields. Clicking the button starts a prompt that picks a frame
 * from the nominal input bucket, and the button label is recomputed from that bucket on every
 * read.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
	[Blur]
	public class FrameAlignmentViewModel : AlignmentToyViewModel
	{
		#region Private Fields

		/// <summary>
		/// Built on the first read of Settings, from the toy wrapped in a single-item list.
		/// </summary>
		private FrameAlignmentSettingsBindable _settings;
		private ButtonValue _alignToFrame;

		#endregion Private Fields

		#region Constructors

		public FrameAlignmentViewModel(Alignment toy, IFacade facade)
			: base(toy, facade)
		{
		}

		protected FrameAlignmentViewModel(BlurSerializer s)
			: base(s)
		{
		}

		#endregion Constructors

		#region Public Properties

		public override string IconResource => "FrameToFrameAlignmentIcon";

		#endregion Public Properties

		#region UI Bound Properties

		/// <summary>
		///    The instruments to use to collect the cloud
		/// </summary>
		/// <value>The instruments for scale.</value>
		[Property(Group.None, Hide = true)]
		public override List<IToyViewModel> InstrumentsForScale => base.InstrumentsForScale;

		private string FrameLabel
		{
			get
			{
				var nominalInputBucket = Toy.GetNominalInputBucket(false);
				var frameToys = nominalInputBucket?.GetDescendentToysOfType<FrameToy>();

				// With no bucket the label is empty, and with no frames in the bucket it is the
				// nominal-or-world text. Otherwise it is the name of the first frame the
				// collection enumerates, so with two frames the choice follows enumeration order.
				if (frameToys == null) return string.Empty;
				if (frameToys.Count == 0)
				{
					return PropertyStrings.Nominal_or_World;
				}

				return frameToys.First().Name;
			}
		}

		/// <summary>
		/// Allow us to drill into the alignment settings.
		/// </summary>
		/// <value>The settings.</value>
		[Drillable]
		public FrameAlignmentSettingsBindable Settings => _settings ?? (_settings = new FrameAlignmentSettingsBindable(Facade, Toy.YieldList()));

		[Property(Group.Details, true, 60, "CapsuleLabelLeft")]
		public ButtonValue AlignToFrame
		{
			get
			{
				// Created once and reused; its label lambda calls FrameLabel on each read, so the
				// text follows later changes to the bucket.
				if (_alignToFrame == null)
				{
					_alignToFrame = new ButtonValue(() => Strings.AlignTo, () => FrameLabel)
					{
						OnUserClicked = () =>
										{
											// Clicks are allowed only while the toy is neither
											// locked nor frozen. The step receives a delegate
											// rather than the bucket itself, so it can look the
											// bucket up when it needs it.
											SelectFrameForFrameAlignmentStep step =
												new SelectFrameForFrameAlignmentStep(Facade,
													() => Toy.GetNominalInputBucket(false));
											Facade.PromptingManager.BeginPrompt(
												new PromptWorkflow(Facade, step, () => Strings.SetAlignmentFrameText));
											return null;
										},
						EnabledCheck = () => !Toy.Locked && !Toy.IsFrozen
					};
				}
				return _alignToFrame;
			}
		}

		/// <summary>
		/// Gets the frame construction.
		/// </summary>
		/// <value>The frame construction.</value>
		[Drillable]
		public IToyViewModel FrameConstruction => Facade.ViewModelManager.ViewModelForToy(Toy.GetActualInputBucket(true).Children.FirstOrDefault()?.GetToy());

		#endregion UI Bound Properties
	}
}
