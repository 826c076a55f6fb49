/*
 * Creates a construction using the behavior from a shared ConstructionHolder, writes the result
 * back into that holder for later steps, and raises ConstructionAdded. If Shift is held when the
 * step begins, the selected cubbies under the facade's data node are passed as inputs; otherwise
 * the command gets null inputs.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting.Geometry;
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;


namespace UI.BusinessLogic.Prompting;

public class CreateConstructionStep : PromptStepBase
{
	private readonly bool _createPlayToy;
	private readonly Cubby _parent;
	private readonly bool _setMeasurementTarget;
	private readonly string _customName;
	private readonly bool _useProjectionPlane;
	/// <summary>
	/// Shared with other steps, which read Toy after this step has set it.
	/// </summary>
	private ConstructionHolder Holder { get; }

	public CreateConstructionStep(IFacade facade, ConstructionHolder holder, bool createPlayToy, Cubby parent = null, bool setMeasurementTarget = false, string customName = null, bool useProjectionPlane = true) : base(facade)
	{
		Holder = holder;
		_createPlayToy = createPlayToy;
		_parent = parent;
		_setMeasurementTarget = setMeasurementTarget;
		_customName = customName;
		_useProjectionPlane = useProjectionPlane;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new CreateConstructionStep(Facade, Holder, _createPlayToy, _parent, _setMeasurementTarget, _customName, _useProjectionPlane);
	}

	public CreateConstructionCommand CreateConstructionCommand { get; protected set; }

	protected override void OnBegin()
	{
		var addInputs = false;
		// Under unit tests the keyboard is never queried, so addInputs stays false.
		if (!Globals.InUnitTest)
		{
			var disp = GarsaliaLightVmBase.Injector.GetInstance<IDispatcher>();
			// The modifier-key check runs on the dispatcher, and Wait blocks until it finishes, so
			// addInputs is set before it is read below.
			disp.BeginInvoke(() =>
			{
				var keyboardHelper = IoC.GetInstance<IKeyboardHelper>();
				addInputs = keyboardHelper.IsModifierKeyPressed(ModifierKeys.Shift);
			}).Wait();
		}

		// Holder.Behavior calls its delegate here, so the behavior in effect at begin time is
		// used. Only selected cubbies that descend from the facade's data node become inputs.
		CreateConstructionCommand = new CreateConstructionCommand(Facade, Holder.Behavior, _createPlayToy, _parent, addInputs ? Facade.SelectionManager.SelectedCubbyViewModels
				.Where(cvm => cvm.IsDescendentOf(Facade.DataNode))
				.Select(cvm => cvm.Cubby).ToList() : null, _setMeasurementTarget, _customName, _useProjectionPlane );

		CreateConstructionCommand.Run().Wait();

		// The as-cast gives null if the first new cubby is not a Construction, and that null is
		// stored in the holder and passed to ConstructionAdded.
		var construction = CreateConstructionCommand.FirstNewCubbyCreated.GetToy() as Construction;
		Holder.SetToy(construction);

		ConstructionAdded?.Invoke(construction);
	}

	/// <summary>
	/// Optional callback. It is not copied by OnMakeCopy.
	/// </summary>
	public Action<Construction> ConstructionAdded { get; set; }
}
