using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Backplane;
using UI.Interfaces.Data;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using BrasaVel.Actions.Base;
using BrasaVel.Actions.Instruments;

namespace BrasaVel.Actions.ImportExport;

/// <summary>
/// Attempts to import file(s) for scanned geometries
/// </summary>
[Category("Import/Export")]
[ExposeToScripting(Description = "File Import for measured geometry.")]
public class IN_ImportMeasuredGeometry : ScriptingCommand
{
	/// <summary>
	/// File location of imported geometry files.
	/// Folder must exist.
	/// </summary>
	private static string _default_Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), 
		"ExampleVendor", "ZGSensor");

	/// <summary>
	/// Folder location for geometry files to import.
	/// Must already exist.
	/// </summary>
	[Input("Folder location for geometry files to import.", 0, false, "[CommonDocuments]\\ExampleVendor\\ZGScanner")]
	public string GeometryFolder { get; set; } = _default_Folder;

	/// <summary>
	/// Defines if the FileWatcher continues watching GeometryFolder after script execution is complete.
	/// True will continue watching folder contents.
	/// False will stop after script execution for current contents of folder are complete.
	/// </summary>
	[Input("GeometryFolder contents will continue to be monitored by the FileWatcher after script finishes.", 1, false, "True")]
	public bool KeepWatching { get; set; } = true;

	/// <summary>
	/// File path(s) of all objects imported from ZGScanner data.
	/// </summary>
	[Output("List of objects imported from ZGScanner data")]
	public List<string> ImportedObjectPaths { get; } = new();


	#region Constructors
	public IN_ImportMeasuredGeometry() { }
	public IN_ImportMeasuredGeometry(string geometryFolder = "", bool keepWatching = true)
	{
		GeometryFolder = geometryFolder;
		KeepWatching = keepWatching;
	}
	#endregion
	

	//Wait for method return
	private ManualResetEvent _allDone;
	// Failure raised by the import handler, rethrown by RunTask once the wait is released.
	private Exception _importError;

	/// <summary>
	/// Order matters: the handler and wait event are set up before the scanner is added, connected
	/// or files are copied, so an import that completes early still releases the wait.
	/// </summary>
	protected override async Task RunTask()
	{
		Instrument scanner = null;
		List<string> zgFiles = new();
		
		if (!Directory.Exists(GeometryFolder))
		{
			throw new ScriptCommandException($"Folder location \"{GeometryFolder}\" does not exist!",
				ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
		}

		//Validate fileset
		DirectoryInfo gfDirInfo = new(GeometryFolder);
		// An empty folder only warns and returns; no scanner is added or connected.
		if(!gfDirInfo.EnumerateFiles().Any())
		{
			AddWarning($"No valid geometry files found in folder \"{GeometryFolder}\"");
			return;
		}
		// Only ".txt" and ".stl" files are taken, and the suffix match is case-sensitive, so
		// ".STL" is skipped.
		zgFiles = gfDirInfo.EnumerateFiles().Where(f => f.Name.EndsWith(".txt") || f.Name.EndsWith(".stl")).Select(fi => fi.FullName).ToList();
		if (!zgFiles.Any())
		{
			AddWarning($"No ZG Scanner-compatible files in \"{GeometryFolder}\"");
			return;
		}



		CurrentFacade.Backplane.OnImportedGeometryComplete += Backplane_OnImortedGeometryComplete;
		_allDone = new ManualResetEvent(false);

		//Determine geometry to be imported
		var isCircle = false;
		var isPlane = false;
		var isCone = false;
		var isMesh = false;

		foreach (var zgf in zgFiles)
		{
			// Any ".stl" file counts as mesh geometry without being read.
			if(zgf.EndsWith(".stl"))
			{
				isMesh = true;
				continue;
			}

			using StreamReader zgData = new StreamReader(File.OpenRead(zgf), Encoding.UTF8);

			if (zgf.EndsWith(".txt"))
			{
				// Reading stops at the first line that sets a flag, so each text file contributes
				// at most one geometry kind.
				while (!zgData.EndOfStream)
				{
					// Dots are stripped before parsing, so "1.5" is tested as "15"; a line that
					// starts with a number marks cone geometry.
					var line = zgData.ReadLine().Replace(".", string.Empty).Split( ' ' );

					if(double.TryParse(line[0], out _))
					{
						isCone = true;
						break;
					}
					if (line[0] == "c" && !isCircle)
					{
						isCircle = true;
						break;
					}

					if ((line[0] == "s" || line[0] == "g" || line[0] == "s") && !isPlane)
					{
						isPlane = true;
						break;
					}
				}
			}
		}

		// Fails only when no file showed any known geometry marker.
		if (!isCone && !isMesh && !isCircle && !isPlane)
		{
			CurrentFacade.Backplane.OnImportedGeometryComplete -= Backplane_OnImortedGeometryComplete;
			throw new ScriptCommandException($"No importable geometry found in any files in path {GeometryFolder}",
				ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
		}

		scanner = CurrentFacade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>().ToList().FirstOrDefault(ivm => ivm.Toy.InstId.Equals("ZG_Scanner"))?.Toy;


		//If the instrument has not been already added we can add it now.
		if(scanner is null)
		{
			var scAddInstrument = new IN_AddInstrument("Handheld_3D_Scanner");
			scAddInstrument.SetFacade(CurrentFacade);
			await RunScriptCmdSync(scAddInstrument);
			// The new scanner is looked up by the path reported by the add command; if it is not
			// found, scanner stays null and the method returns without waiting.
			scanner = (Instrument)ScriptableObject.FindCubbyForFacade(CurrentFacade, scAddInstrument.NewInstrument.Path)?.GetToy();
		}


		if (scanner is not null)
		{
			var scInstViewModel = CurrentFacade.ViewModelManager.ViewModelForToy(scanner) as IInstrumentToyViewModel;
			if (scInstViewModel is null)
			{
				CurrentFacade.Backplane.OnImportedGeometryComplete -= Backplane_OnImortedGeometryComplete;
				throw new ScriptCommandException("ZGScanner instrument is invalid!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			//Connect instrument
			if (scInstViewModel?.Connected == false)
			{
				var scnConn = new IN_ConnectInstrument(scanner.GetPath());
				scnConn.SetFacade(CurrentFacade);
				await RunScriptCmdSync(scnConn);
			}

			//If source data is not already in target Geometry Folder, copy to allow ZG Scanner backplane to pick up data.
			if (!GeometryFolder.Equals(_default_Folder))
			{
				foreach (var zgf in zgFiles)
				{
					var fileName = Path.GetFileName(zgf);
					var fileCopyDest = Path.Combine(_default_Folder, fileName);

					File.Copy(zgf, fileCopyDest, true);
				}
			}

			// Blocks and waits for completion of backplane event.  Necessary to return only when data has been imported.
			_allDone.WaitOne();
			if (_importError is not null)
				throw _importError;
		}
		CurrentFacade.Backplane.OnImportedGeometryComplete -= Backplane_OnImortedGeometryComplete;
	}
	
	/// <summary>
	/// Runs when the backplane finishes an import and reports the cubbies it added.
	/// </summary>
	private void Backplane_OnImortedGeometryComplete(List<GARSALIA.Data.Framework.Cubby> addedCubbies)
	{
		var instruments = CurrentFacade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>().ToList();
		Instrument zgScanner = instruments.FirstOrDefault(ivm => ivm.Toy.InstId.Equals("ZG_Scanner"))?.Toy;

		//Bg thread to prevent potential dll dependency locking up other threads.
		Task.Run(() => 
		{
			try
			{
				// An empty import fails; the failure is kept before the wait is released below, so
				// RunTask rethrows it.
				if (!addedCubbies.HasElements())
				{
					throw new ScriptCommandException($"ZGScanner data import error occurred!  Terminating script command.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}

				//We can track our own imported objects here.
				foreach (var c in addedCubbies)
				{
					// Each cubby must be wrapped by a view model before its toy path is read.
					CurrentFacade.ViewModelManager.WaitForCubbyToBeWrapped(c);
					ImportedObjectPaths.Add(c.GetToy().GetPath());
				}

				/*
	        	 * Disconnecting scanner here is optional based on if the user only wants a one-time scan import, or constant monitoring of the GeometryFolder.
	        	 */
				if (!KeepWatching)
				{
					// With KeepWatching false, the scanner is disconnected after this single import so
					// the folder is no longer monitored.
					var scInstVM = new IN_DisconnectInstrument(new List<string>() { zgScanner.GetPath() }, true);
					scInstVM.SetFacade(CurrentFacade);
					RunScriptCmdSync(scInstVM).Wait();
				}
			}
			catch (Exception ex)
			{
				_importError = ex;
			}
			finally
			{
				//Ensure return, also when a step above throws
				_allDone.Set();
				// Unsubscribes so later imports do not call into this command after it has finished.
				CurrentFacade.Backplane.OnImportedGeometryComplete -= Backplane_OnImortedGeometryComplete;
			}
		});
	}
}
