/*
 * Each Do steps a shared mode through the five colorization modes and wraps back to ObjectColor.
 * It rebuilds every mesh toy with random per-face or per-vertex colors or colorizer values for
 * that mode. It then requests a sweep and updates the mesh graphics. Because the mode is static,
 * every instance continues the same cycle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
	/// <summary>
	/// I use this going modes between object color, face colors, vertex colors, face colorizers, and vertex colorizers on MeshToys.
	/// </summary>
	public class TestMeshColorizationCommand : CommandBase
	{
		/// <summary>
		/// Static, so the first Do in a session moves to PerFaceColors.
		/// </summary>
		private static MeshColorizationTestMode _currentMode = MeshColorizationTestMode.ObjectColor;
		private static readonly Random _meshColorTestRand = new Random();

		private enum MeshColorizationTestMode
		{
			ObjectColor,
			PerFaceColors,
			PerVertexColors,
			PerFaceColorizer,
			PerVertexColorizer
		}
		public override Exception CanExecuteException
		{
			get { return null; }
		}
		public TestMeshColorizationCommand(IFacade facade) : base(facade)
		{
		}
		
		public override void Do(System.Threading.CancellationToken cancelToken = default)
		{
			// Wraps after the highest value, e.g. PerVertexColorizer 4 plus 1 is 5, above the
			// maximum 4, so it becomes 0, ObjectColor.
			var nextMode = (int)_currentMode + 1;
			if (nextMode > (int)Enum.GetValues(typeof(MeshColorizationTestMode)).Cast<MeshColorizationTestMode>().Max())
			{
				nextMode = 0;
			}
			_currentMode = (MeshColorizationTestMode)nextMode;

			var meshToyViewModels = Facade.ViewModelManager.AllToyViewModelsOfType<MeshToyViewModel>();
			foreach (var aVm in meshToyViewModels)
			{
				TestVM(aVm);
			}
			RequestDirtSweep();

			meshToyViewModels = Facade.ViewModelManager.AllToyViewModelsOfType<MeshToyViewModel>();
			_gfxPaneMgr?.UpdateGraphicsForObjects(meshToyViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
		}

		public override void Undo()
		{
		}

		public override string Description { get ; set ; }
		private void TestVM(MeshToyViewModel vm)
		{
			var mesh = vm.Toy;
			// A mesh without faces is left untouched.
			var meshDat = mesh.GetMeshDataInWorld(false);
			if (meshDat.GetNumFaces() <= 0)
				return;

			var colorizers = new List<double>();
			var faceColors = new List<System.Drawing.Color>();

			var newRandomColorFunc = new Func<Color>(() =>
			{
				// Each channel is NextDouble times 255 plus 0.5, truncated to a value from 0 to
				// 255, e.g. 0.999 gives 255.245, which becomes 255.
				return Color.FromArgb(
					(int)((_meshColorTestRand.NextDouble() * 255.0) + 0.5),
					(int)((_meshColorTestRand.NextDouble() * 255.0) + 0.5),
					(int)((_meshColorTestRand.NextDouble() * 255.0) + 0.5));
			});
			var newRandomDoubleFunc = new Func<double>(() => _meshColorTestRand.NextDouble());
			
			switch (_currentMode)
			{
				// Leaves both lists empty, so the mesh is rebuilt with no per-element colors or
				// colorizers.
				case MeshColorizationTestMode.ObjectColor:
					break;
				
				case MeshColorizationTestMode.PerFaceColors:
				{
					var faceCount = meshDat.GetNumFaces();
					faceColors = new List<Color>();
					for (int i = 0; i < faceCount; i++)
					{
						faceColors.Add(newRandomColorFunc());
					}
					break;
				}
				
				case MeshColorizationTestMode.PerVertexColors:
				{
					// Vertex colors go into the same faceColors list, sized by vertex count
					// instead of face count.
					var vertCount = meshDat.Vertices.Count;
					faceColors = new List<Color>();
					for (int i = 0; i < vertCount; i++)
					{
						faceColors.Add(newRandomColorFunc());
					}
					break;
				}

				case MeshColorizationTestMode.PerFaceColorizer:
				{
					var faceCount = meshDat.GetNumFaces();
					colorizers = new List<double>();
					for (int i = 0; i < faceCount; i++)
					{
						colorizers.Add(newRandomDoubleFunc());
					}
					break;
				}
				
				case MeshColorizationTestMode.PerVertexColorizer:
				{
					var vertexCount = meshDat.Vertices.Count;
					colorizers = new List<double>();
					for (int i = 0; i < vertexCount; i++)
					{
						colorizers.Add(newRandomDoubleFunc());
					}
					break;
				}
			}
			// Vertices, normals and faces are copied from the world mesh, so only the colors or
			// colorizers change.
			var valMesh = NValueMesh.NewMeshFromData(meshDat.Vertices.ToList(), faceColors, meshDat.Normals.ToList(), meshDat.Faces.ToList(), colorizers);
			mesh.SetMeshDataInWorld(valMesh);
		}
	}
}
