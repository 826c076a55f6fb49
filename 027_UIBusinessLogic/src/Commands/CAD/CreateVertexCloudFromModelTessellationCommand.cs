using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands.CAD
{
  /// <summary>
  /// Creates vertex clouds from the tessellation of the models of <see cref="CADToy"/>s
  /// </summary>
  public class CreateVertexCloudFromModelTessellationCommand : CommandWithCubbyResultsBase
  {
    #region Properties

    /// <summary>
    /// The CADToys that will have a model created
    /// </summary>
    private readonly List<CADToy> _cadToys;
    private static readonly ILogIt logger = LogItFactory.Instance
    .GetLogger(nameof(CreateVertexCloudFromModelTessellationCommand));


    public override System.Exception CanExecuteException => null;

    public override string Description { get; set; } = CommandStrings.CreateVertexCloudFromModelTessellation;
    #endregion

    #region Consructors

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="facade">the Facade we have to use to interact with the rest of the application</param>
    /// <param name="cads">The CADToys to create vertex clouds from</param>
    public CreateVertexCloudFromModelTessellationCommand(Interfaces.Data.IFacade facade, List<CADToy> cads)
      : base(facade)
    {
      /// These are the CAD to add vertex clouds to
      _cadToys = cads;
    }



    #endregion

    #region Abstract class implementation

    /// <summary>
    /// LastResult stays false when the list is empty or no cloud could be built, which includes
    /// every toy having no model or no mesh.
    /// </summary>
    public override void Do(System.Threading.CancellationToken cancelToken = new System.Threading.CancellationToken())
    {
      if (!_cadToys.HasElements())
      {
        LastResult = false;
        return;
      }

      int createdClouds = 0;
      foreach (var cad in _cadToys)
      {
        // Null toys and toys without a model are skipped rather than failing the batch.
        if (cad?.Model == null)
          continue;

        var stopwatch = Stopwatch.StartNew();
        // The mesh is built in building units so the cloud lands in the same coordinates as the
        // model; the outer cancel token is not passed, so tessellation runs to completion.
        NMesh mesh = cad.Model.CreateMeshFromCADTessellation(Building.Converter.BuildingUnits, new GARSALIA.CAD.CADTessellationParams(), false,
          System.IntPtr.Zero, out _, true, out _, System.Threading.CancellationToken.None);
        if (mesh == null)
          continue;

        var vertices = mesh.Vertices;
        var normals = mesh.GetNormalsForVertices();
        logger.Trace($"created mesh with {mesh.Vertices.Count} vertices from CAD tessellation, in {stopwatch.Elapsed.TotalMilliseconds} ms");

        /// Vertices shared by several facets end up as a single point
        var normalsByPoint = new Dictionary<NVector3, NVector3f>(vertices.Count);
        for (int i = 0; i < vertices.Count; i++)
          normalsByPoint[vertices[i]] = normals[i].ToNVector3f();

        var cloud = new Cloud(cad.Name + " " + CommandStrings.Vertex_Cloud, CloudType.Vertex);
        cloud.AddDataInWorld(new CloudData(normalsByPoint.Keys.ToList(), normalsByPoint.Values.ToList(), null, null, null, null));

        var cloudCubby = new Cubby(cloud, PrescribedChild.None);
        // The cloud is added beside the CAD, under the same parent, and registered for undo so
        // Undo removes it.
        cad.GetParent().AddChild(cloudCubby, true, true);
        AddToUndo(cloudCubby, cancelToken, DeletionMode.Default);
        createdClouds++;
      }

      if (createdClouds == 0)
      {
        this.LastResult = false;
        return;
      }
      this.RequestDirtSweep();
    }

    #endregion
  }
}
