/*
 * Offers a menu entry that collects the CAD toys in the current context and passes them to
 * CreateVertexCloudFromModelTessellationCommand, which turns each model's tessellation into a
 * vertex cloud.
 */
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands.Clouds;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.CAD
{
  public class CreateVertexCloudFromModelTessellationUserAction : SubscribingUserAction
  {
    #region Properties

    protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

    #endregion
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="facade">the Facade we have to use to interact with the rest of the application</param>
    public CreateVertexCloudFromModelTessellationUserAction(IFacade facade)
        : base(facade)
    { }

    #endregion

    #region Abstract class implementation

    protected override async Task OnExecute()
    {
      var cads = ContextToys.OfType<CADToy>().ToList();
      // When the context holds no CAD toys, no command is created or run.
      if(cads.Count < 1)
        return;
      var cmd = new CreateVertexCloudFromModelTessellationCommand(Facade, cads);
      await cmd.Run();
    }


    public override string MenuTitle => CommandStrings.CreateVertexCloudFromModelTessellation;

    public override int Priority => 900;
    #endregion
  }
}
