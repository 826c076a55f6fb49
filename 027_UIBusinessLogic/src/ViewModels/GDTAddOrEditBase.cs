/*
 * Base for the GD&T add and edit dialogs. It holds one IGDTViewModel and an OperationGrouper that
 * batches the changes made while the dialog is open. The edit path wraps an existing view model.
 * The add path builds one check per bucket holder, and Load then runs an AddGDTCheckCommand for
 * each. Apply accepts the grouped changes under the command description and closes, while Cancel
 * and a user cancel roll them back. Load must run first, since it creates the grouper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
	public abstract class GDTAddOrEditBase : ViewBoss
	{
		#region Private backing fields

		private string _cmdDescription;
		/// <summary>
		/// Maps each new check to the bucket holder it is added to; only the add constructor sets
		/// it, so it is null when editing.
		/// </summary>
		private readonly Dictionary<GDTCheckToy, IGDTBucket> _addedCheckToysToBucketHolders;

		private IGDTViewModel _gdtViewModel;

		#endregion

		#region Constructor

		protected GDTAddOrEditBase(IFacade facade, IGDTViewModel gdtViewModel, string cmdDescription)
			: base(new WindowParameters(null, false, null, true, true), null, true, true, true, false, facade)
		{
			// Edit path: the given view model is reused and handed ForceClose, and no checks are
			// queued for Load.
			GDTViewModel = gdtViewModel;
			GDTViewModel.SetForceClose(ForceClose);
			_cmdDescription = cmdDescription;
		}

		protected GDTAddOrEditBase(IFacade facade, List<IGDTBucket> bucketHolders, string cmdDescription)
			: base(new WindowParameters(null, false, null, true, true), null, true, true, true, false, facade)
		{
			_addedCheckToysToBucketHolders = new Dictionary<GDTCheckToy, IGDTBucket>();
			var typesToConsider = GeometryBehavior.ValidGdtCheckTypesForGDTBucketHolders(bucketHolders);
			foreach (var bucketHolder in bucketHolders)
			{
				// When the holders share valid check types, every check uses the first shared
				// type; otherwise each holder gets the first type valid for it alone.
				Type toyType = typesToConsider.FirstOrDefault();
				if (toyType == null)
				{
					toyType = GeometryBehavior.ValidGdtCheckTypesForGDTBucketHolders(new List<IGDTBucket> { bucketHolder }).First();
				}
				var toy = (GDTCheckToy)Activator.CreateInstance(toyType);
				_addedCheckToysToBucketHolders.Add(toy, bucketHolder);
			}
			CommonInit(facade, _addedCheckToysToBucketHolders, cmdDescription);
		}

		private void CommonInit(IFacade facade, Dictionary<GDTCheckToy, IGDTBucket> checkToysToBucketHolders, string cmdDescription)
		{
			GDTViewModel = new GDTViewModel(facade, checkToysToBucketHolders, ForceClose);
			_cmdDescription = cmdDescription;
		}
		#endregion

		#region ICommands

		public ICommand Apply =>
			new AsyncDelegateCommand<object>(async _ =>
			{
				// Apply does nothing while any text entry in the view model's nested refreshable
				// properties holds an invalid value.
				if (GDTViewModel.GetRefreshableProperties().OfType<RefreshableVmBase>().SelectMany(p => p.GetRefreshableProperties()).OfType<ITextEntryValue>().Any(dp => dp.DisplayValueIsInvalid))
				{
					return; // Don't do it if the user tries an apply when there's a problem..
				}
				Facade.PromptingManager.CancelPrompt();
				await OperationGrouper.Accept(AcceptAction.WrapCommands(_cmdDescription));
				ForceClose();
			});

		public override void OnUserCanceled()
		{
			// The rollback starts on a worker task and is not awaited before the base cancel runs.
			Task.Run(() => OperationGrouper.CancelChanges());
			base.OnUserCanceled();
		}

		public ICommand Cancel =>
			new DelegateCommand(() =>
			{
				// Unlike OnUserCanceled, this waits on a worker task for the rollback to finish
				// before the window closes.
				Task.Run(() =>
				{
					Facade.PromptingManager.CancelPrompt();
					OperationGrouper.CancelChanges().Wait();
					ForceClose();
				});
			});
		#endregion

		#region public members

		public override string Title => PropertyStrings.GD_T_Editor;

		public abstract string AddEditLabel { get; }

		/// <summary>
		/// Used form add_GD&T to record the potential undo items, which we can only apply upon Apply
		/// </summary>
		public OperationGrouper OperationGrouper { get; private set; }

		[Refreshable]
		public IGDTViewModel GDTViewModel
		{
			get => _gdtViewModel;
			set
			{
				_gdtViewModel = value;
				RaisePropertyChanged(nameof(GDTViewModel));
			}
		}

		public override void Load(IGarsaliaWindow window = null)
		{
			base.Load(window);
			// The null check keeps a repeated Load from replacing the grouper or adding the checks
			// twice. The grouper exists before the add commands run, so they execute while it
			// captures.
			if (OperationGrouper == null)
			{
				OperationGrouper = OperationGrouper.CaptureAllCommands(Facade);
				if (_addedCheckToysToBucketHolders == null)
				{
					return;
				}
				// The checks are added one after another, and Load blocks until all have run.
				Task.Run(async()=>
				{
					foreach (var kv in _addedCheckToysToBucketHolders)
					{
						var addCommand = new AddGDTCheckCommand(Facade, kv.Key, kv.Value);
						await addCommand.Run();
					}
				}).Wait();
			}
		}

		public override string MatchingViewOverride => "GDTEditorView";

		#endregion
	}
}
