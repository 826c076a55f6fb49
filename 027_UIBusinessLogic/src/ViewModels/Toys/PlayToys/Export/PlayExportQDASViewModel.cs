/*
 * A view model for a QDAS export toy that keeps a part name and description and builds an
 * ExportQDASCommand. The command covers either every toy view model or the selection, together
 * with the application's default tolerances. Loading depends on the saved schema. Schema 0 has no
 * QDAS settings and exports everything. Schema 1 kept the file path, save option and prompt flag
 * inside the QDAS settings and is followed by the everything flag. Later schemas hold only the
 * settings object. The part name and description fields are created on first access and edit the
 * settings through SetViewModelPropertyCommand.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands.FileOperations;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Models.QDAS;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Settings;
using UI.Settings.Base;
using UI.Localization;
using UI.Injection.Services.Interfaces;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export
{
	[Blur( "PlayExportQDASViewModel", 2 )]
	public class PlayExportQDASViewModel : PlayExportBaseViewModel<PlayExportQDAS>
	{
		private TextValue _partNameDisplay;
		private TextValue _partDescriptionDisplay;
		/// <summary>
		/// The default part name and description come from localized strings; a load at schema 1 or
		/// later replaces this object.
		/// </summary>
		private ExportQDASSettings _exportQdasSettings = new ExportQDASSettings(PropertyStrings.Part_Name, PropertyStrings.Part_Description);

		// ctor
		public PlayExportQDASViewModel( PlayExportQDAS toy, IFacade facade ) : base( toy, facade )
		{
			CommonInit();
		}

		protected PlayExportQDASViewModel( BlurSerializer s ) : base( s )
		{
			// Example: data saved at schema 1 reads the settings object and then one bool; data at
			// schema 2 reads only the object, matching Serialize.
			int schema = s.GetSavedSchema( typeof( PlayExportQDASViewModel ) );
			if( schema == 0 )
			{
				// No QDAS settings were stored at schema 0, so the defaults stay and the whole
				// model is exported.
				_exportEverything = true;
			}
			else if( schema == 1 )
			{
				_exportQdasSettings = (ExportQDASSettings)s.ReadObject();
				// The file options stored in the QDAS settings at schema 1 are copied into the
				// base ExportSettings, which the command and dialog use.
				ExportSettings.OutputFilePath = _exportQdasSettings.OutputFileName;
				ExportSettings.Option = _exportQdasSettings.Option;
				ExportSettings.PromptForFileName = _exportQdasSettings.PromptForFilename;
				_exportEverything = s.ReadBool();
			}
			else if( schema > 1 )
			{
				_exportQdasSettings = (ExportQDASSettings)s.ReadObject();
			}
		}

		public override void Serialize( BlurSerializer s )
		{
			base.Serialize( s );
			// Only the settings object follows the base data, which is the layout the
			// schema-above-1 branch reads.
			s.Write( _exportQdasSettings );
		}

		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}

		public ExportQDASSettings ExportQdasSettings
		{
			get => _exportQdasSettings; 
			set => _exportQdasSettings = value;
		}

		protected override ICommandBase GetExportCommand()
		{
			// The chosen view models go to the command together with both ExportSettings and the
			// QDAS settings object.
			var objs = _exportEverything ? Facade.ViewModelManager.AllToyViewModels : GetSelectedVmsForExport();
			var command = new ExportQDASCommand( Facade,
												 ExportSettings,
												 _exportQdasSettings,
												 objs,
												 OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances );
			return command;
		}

		protected override string GetFileNameFromDialog()
		{
			// The shared export dialog opens at the current output path; a false previous result
			// means cancel and returns null.
			ISaveFileService dialog = ExportDialog.Show( ExportSettings.OutputFilePath, false );
			return dialog.PreviousShowDialogResult == false ? null : dialog.FileName;
		}

		protected override IEnumerable<IPromptStep> SelectTargetsPromptStep()
		{
			var toyHolder = new ToyHolder<PlayExportQDAS>{Toy = Toy};
			yield return new SelectTargetsForPlayExportQDASStep( Facade, toyHolder );
		}

		protected override bool IsValidChildForExportWrapper(ICubbyViewModel cvm)
		{
			var toy = Facade.ViewModelManager.ViewModelForToy(cvm.GetToy());
			// The cubby's toy is mapped to its view model, because the command's IsValidChild
			// takes a view model.
			return ExportQDASCommand.IsValidChild(toy);
		}

		[Property(Order = 45, PreferedTemplate = "TextEntryLabelLeft", Intersectable = false)]
		public ITextValue PartNameDisplay
		{
			get
			{
				// ??= builds the field once on first access, and later reads return that same
				// instance. ValidChange returns null to accept a name and an error text to reject
				// one, so "  " is rejected as empty.
				return _partNameDisplay ??= new TextValue(() => Facade,
														  () => PropertyStrings.Part_Name,
														  DisplayPropertyTooltip.None,
														  false)
				{
					DataSource = () => ExportQdasSettings.PartName,
					CommandWhenChanged = newVal => new Commands.SetViewModelPropertyCommand(Facade,
													ExportQdasSettings.GetPropOrField(nameof(ExportQdasSettings.PartName)),
													Toy,
													vm => ((PlayExportQDASViewModel)vm).ExportQdasSettings,
													newVal),
					ValidChange = stringVal => string.IsNullOrWhiteSpace(stringVal) == false ? null : Strings.Name_cannot_be_empty_,
					EnabledCheck = () => !Toy.Locked
				};
			}
		}

		[Property(Order = 50, PreferedTemplate = "TextEntryLabelLeft", Intersectable = false)]
		public ITextValue PartDescriptionDisplay
		{
			get
			{
				// Built the same lazy way as PartNameDisplay, but no ValidChange is set here, so
				// an empty description gets no check.
				return _partDescriptionDisplay ??= new TextValue(() => Facade,
																 () => PropertyStrings.Part_Description,
																 DisplayPropertyTooltip.None,
																 false)
				{
					DataSource = () => ExportQdasSettings.PartDescription,
					CommandWhenChanged = newVal => new Commands.SetViewModelPropertyCommand(Facade,
													ExportQdasSettings.GetPropOrField(nameof(ExportQdasSettings.PartDescription)),
													Toy,
													vm => ((PlayExportQDASViewModel)vm).ExportQdasSettings,
													newVal),
					EnabledCheck = () => !Toy.Locked
				};
			}
		}
	}
}
