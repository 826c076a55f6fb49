/*
 * A developer view model that stress-tests file loading by opening or importing randomly chosen
 * .sai files from a directory. After each file it runs a user-built list of loop operations and
 * gathers any failure text. Setting Running to true starts RunLoopAndOperations on a background
 * task. Setting it to false only stops the loop before the next file. Each file yields a result
 * string: whitespace counts as success, and any other text is written to a temp file. At the end
 * the completed files are logged, shown in a toast and written out. LoopOperation wraps one named
 * delegate and flags RunningOperation while that delegate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;

namespace UI.WpfCore.ViewModels
{
    public class FindExceptions : GarsaliaLightVmBase
    {
        /// <summary>
        /// Holds the selected loop mode. It is read again for every file, so changing the selector
        /// during a run affects the next file.
        /// </summary>
        private  TestingLoop _currentLoop;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("FindExceptions");

        public FindExceptions(TestingLoop testingLoop, List<LoopOperations> loopOperations)
        {
            // These settings only last until the first SelectDirectoryDialog call, which replaces
            // the dialog with a fresh one that has only RestoreDirectory set.
            _openFolderDialog = new Microsoft.Win32.OpenFileDialog()
            {
                CheckFileExists         = false,
                CheckPathExists         = true,
                ValidateNames           = false,
                RestoreDirectory        = true,
            };
            // With no recent job files, recentDir is null and GetDirectoryName(null) returns null,
            // so the placeholder text is used. That text is not an existing directory, so a run
            // will prompt for one.
            var recentDir    = OverwriteSettingsProfile<RecentFilesSettings>.Instance.RecentJobFiles.FirstOrDefault()?.Path;
            _selectedDirectory = System.IO.Path.GetDirectoryName(recentDir) ?? "Click to select directory..";

            // The dialog's starting name is preset only when the directory really exists.
            if(System.IO.Directory.Exists(_selectedDirectory))
            {
                _openFolderDialog.FileName = _selectedDirectory;
            }

            if(loopOperations != null)
            {
                // When loopOperations is null the field stays null, and OperationsWithinLoop
                // lazily creates an empty collection instead.
                _operationsWithinLoop = new SafeObservableCollection<ILoopOperation>(loopOperations.Select(LoopOperationFactory.GetOperation));
            }
            
            _currentLoop = testingLoop;
        }

        public SelectableValue<TestingLoop> SelectableTestingLoop
        {
            get
            {
                // The selector is built once and cached, so its OnUserChanged callback is attached
                // only once.
                if (_selectableTestingLoop != null) return _selectableTestingLoop;
                _selectableTestingLoop = new SelectableValue<TestingLoop>
                    (
                     listCanChange:        false,
                     optionSource:         () => Enum.GetValues(typeof(TestingLoop)).OfType<TestingLoop>(),
                     dataSource:           () => _currentLoop,
                     label:                () => "TestingLoop"
                    ) 
                {
                    // Writes the user's choice back to _currentLoop, which the dataSource lambda
                    // reads.
                    OnUserChanged = () =>
                    {
                        _currentLoop = _selectableTestingLoop.CurrentSelection;
                        return null;
                    }
                };
                return _selectableTestingLoop;
            }
        }
        private SelectableValue<TestingLoop> _selectableTestingLoop;

        public SafeObservableCollection<ILoopOperation> OperationsWithinLoop => _operationsWithinLoop ??= [];
        private SafeObservableCollection<ILoopOperation> _operationsWithinLoop;

        /// <summary>
        /// Holds the enum's default value until the user picks an entry in AvailableOptions. It is
        /// the operation AddLoopOperation will add.
        /// </summary>
        private LoopOperations _currrentLoopOperation;

        public SelectableValue<LoopOperations> AvailableOptions
        {
            get
            {
                if (_availableOptions != null) return _availableOptions;
                _availableOptions = new SelectableValue<LoopOperations>
                    (
                     listCanChange: false,
                     optionSource: () => Enum.GetValues(typeof(LoopOperations)).OfType<LoopOperations>(),
                     dataSource: () => _currrentLoopOperation,
                     label: () => "LoopOperation"
                    ) 
                {
                    OnUserChanged = () =>
                    {
                        _currrentLoopOperation = _availableOptions.CurrentSelection;
                        return null;
                    }
                };
                return _availableOptions;
            }
        }
        private SelectableValue<LoopOperations> _availableOptions;
            
        /// <summary>
        /// Each read builds a new command. Each execution appends a fresh operation for the current
        /// selection, so the same operation kind can appear several times and runs that many times
        /// per file.
        /// </summary>
        public ICommand AddLoopOperation => new DelegateCommand(async () =>
        {
            OperationsWithinLoop.Add(LoopOperationFactory.GetOperation(_currrentLoopOperation));
        });
        
        public string RunningString => !Running ? "Run" : "Running. Click to Stop."; 

        private bool _running;
        /// <summary>
        /// A true value starts a new background run. A false value does not cancel it: the loop
        /// checks Running before each file. Normal completion resets Running inside
        /// RunLoopAndOperations, and the continuation resets it only when the task faults.
        /// </summary>
        public bool Running
        {
            get => _running;
            set
            {
                _running = value;
                if (value)
                {
                    Task.Run(RunLoopAndOperations).ContinueWith(t =>
                    {
                        logger.Debug("Run failed \n" + t.Exception);
                        Running = false;
                    }, TaskContinuationOptions.OnlyOnFaulted);
                }
                RaisePropertyChanged();  
                RaisePropertyChanged(nameof(RunningString));  
            }
        }        
        
        private string _selectedDirectory;
        public string SelectedDirectory
        {
            get => _selectedDirectory;
            set
            {
                _selectedDirectory = value;
                RaisePropertyChanged();
            }
        }

        private Microsoft.Win32.OpenFileDialog _openFolderDialog;

        public ICommand SelectDirectory => new DelegateCommand(() => { SelectDirectoryDialog(); });

        /// <summary>
        /// Returns true whenever the user confirms the dialog, even if SelectedDirectory is
        /// unchanged. If the chosen name is not an existing directory, its parent becomes
        /// SelectedDirectory; for example, picking file x.sai inside folder D sets D.
        /// </summary>
        private bool SelectDirectoryDialog()
        {
            _openFolderDialog = new Microsoft.Win32.OpenFileDialog()
            {
                RestoreDirectory = true,
            };
            var result = _openFolderDialog.ShowDialog();
            if (result.GetValueOrDefault())
            {
                var fileName = _openFolderDialog.FileName;
                if (!System.IO.Directory.Exists(fileName))
                {
                    SelectedDirectory = System.IO.Path.GetDirectoryName(fileName);
                }
                return true;
            }

            return false;
        }

        public async Task RunLoopAndOperations()
        {
            var completedFiles = new List<string>();
            // This method runs through Task.Run, so the dialog is shown on the UI thread through
            // the dispatcher. It keeps prompting until an existing directory is chosen or the user
            // cancels.
            while (!System.IO.Directory.Exists(SelectedDirectory))
            {
                if (!System.Windows.Application.Current.Dispatcher.Invoke<bool>(SelectDirectoryDialog))
                {
                    break;
                }
            }
            // Checked again because the prompt loop can also end by cancellation. In that case the
            // run skips straight to the summary with zero files.
            if (System.IO.Directory.Exists(SelectedDirectory))
            {
                // Only top-level files are listed. The EndsWith match is case-sensitive, so a file
                // named a.SAI is not picked.
                var files = System.IO.Directory.EnumerateFiles(SelectedDirectory, "*", System.IO.SearchOption.TopDirectoryOnly).Where(s => s.EndsWith(".sai")).ToList();
                // An empty directory shows an error and returns early, which skips the completion
                // toast and summary.
                if (!files.Any())
                {
                    Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError("No files found..", "", "Check directory..", GarsaliaMessageBox.StartupLocation.CenterScreen);
                    Running = false;
                    return;
                }
                
                // Runs the operations in order over a snapshot, so operations added during a pass
                // wait for the next file. Each result is prefixed with a newline: two operations
                // returning empty text give "\n\n", which callers treat as whitespace and
                // therefore as success.
                Func<Task<string>> loopOperations = async () =>
                {
                    var results = "";
                    foreach (var operation in OperationsWithinLoop.ToList())
                    {
                        var r = await operation.RunOperation(Injector.GetInstance<IFacade>(), _msDelayAfterOperation);
                        results += "\n" + r;
                        Dispatcher.Wait();
                    }
                    return results;
                };
                
                // Draws random indexes until MaxFilesToRun distinct files are chosen or every file
                // is taken. With 5 files and a limit of 20 it stops at 5. Because the body runs
                // before the test, a limit of 0 still selects one file.
                var random = new Random();
                var selectedfiles = new List<string>();
                do
                {
                    var i = random.Next(files.Count);
                    var file = files[i];
                    if (!selectedfiles.Contains(file))
                    {
                        selectedfiles.Add(file);
                    }
                    
                } while(selectedfiles.Count < MaxFilesToRun && selectedfiles.Count != files.Count);
                
                foreach (var file in selectedfiles)
                {
                    var fi = new System.IO.FileInfo(file);
                    // A MaxFileSizeMB of 0 disables the filter. At 100, files over 100,000,000
                    // bytes (decimal megabytes) are skipped and neither completed nor reported.
                    if (MaxFileSizeMB != 0 && fi.Length > MaxFileSizeMB * 1e6)
                    {
                        continue;
                    }
                    // Tested after the size filter, so a stop request takes effect before the next
                    // file is opened; the file in progress still finishes.
                    if(!Running)
                    {
                        break;
                    }

                    // If _currentLoop matches neither branch, the result stays empty and the file
                    // is added to completedFiles without being opened.
                    var failAsOpened = "";
                    if (_currentLoop == TestingLoop.LoadSAIFiles)
                    {
                        failAsOpened = await OpenSAIFile(file, loopOperations);
                        
                    }

                    if (_currentLoop == TestingLoop.ImportSAIFiles)
                    {
                        failAsOpened = await ImportSAIFile(file, loopOperations);
                    }

                    if (string.IsNullOrWhiteSpace(failAsOpened))
                    {
                        completedFiles.Add(file);
                    }
                    else
                    {
                        // Each failing file gets its own temp file holding its failure text.
                        DeveloperEntityViewModel.WriteContentsToTempFileAndOpen("FindExceptions_PotentialProblem", failAsOpened, true);
                    }

                }
            }
            
            // Both outcomes reach this summary, including a directory prompt that was cancelled.
            logger.Debug("Completed the following files \n" + string.Join(", ", completedFiles));
            var popup = new TopShowToastPayload($"Completed {completedFiles.Count} files.") { ToastDuration = TimeSpan.Zero };
            Aggregator.GetEvent<ShowToastEvent>().Publish(popup);
            if (completedFiles.Any())
            {
                DeveloperEntityViewModel.WriteContentsToTempFileAndOpen("FindExceptions_Completed",$"Completed the following {completedFiles.Count} files without problems:\n{string.Join(", \n", completedFiles)}", true);
            }
            Running = false;
        }

        /// <summary>
        /// Remembers the facade before opening. If the injector still returns that same instance
        /// afterwards, the open is counted as failed. The safety checks and loop operations still
        /// run against whichever facade is current.
        /// </summary>
        private static async Task<string> OpenSAIFile(string file, Func<Task<string>> loopOperations, bool rebuild = false)
        {
            var facade = Injector.GetInstance<IFacade>();
            var processMessage = "Opening File: " + System.IO.Path.GetFileName(file);
            // A fresh object serves as the toast ID, so the kill event removes only this toast.
            var toastObject = new object();
            logger.Debug(processMessage);
            var processMessagePopup = new TopShowToastPayload(processMessage) { ToastDuration = TimeSpan.Zero, ToastID = toastObject };
            Aggregator.GetEvent<ShowToastEvent>().Publish(processMessagePopup);
            var result = "";
            try
            {
                new OpenFileCommand(file).Do();
                var currentFacade = Injector.GetInstance<IFacade>();
                if (facade == currentFacade)
                {
                    result += "\nFailed to open file " + file + "..";
                }
                await FindBugsDeveloperWindow.FacadeStateSafetyChecks.AfterLoadOrImportCheck(currentFacade, false);
                var operationsResults = await loopOperations();
                if (!string.IsNullOrWhiteSpace(operationsResults))
                {
                    result += "\nLoopOperations Failed for " + file + "..\n "+  operationsResults;
                }
            }
            finally
            {
                // The finally block kills the progress toast even when a command or check throws.
                // Such an exception still propagates and faults the whole run task.
                Aggregator.GetEvent<KillToastEvent>().Publish(toastObject);
            }
            // On failure a toast is shown and the method pauses 5 seconds, so the toast is visible
            // before the next file starts.
            if (!string.IsNullOrWhiteSpace(result))
            {
                var failedpopup = new TopShowToastPayload("Failed to open " + System.IO.Path.GetFileName(file))
                {
                    ToastDuration = TimeSpan.Zero,
                    ToastMessage = "Results in log.."
                };
                Aggregator.GetEvent<ShowToastEvent>().Publish(failedpopup);
                logger.Debug(result);
                await Task.Delay(5000);
            }

            return result;
        }

        /// <summary>
        /// Imports the file into the current facade under the first holder of the building's toy,
        /// then runs the checks and loop operations on that same facade. The facade also serves as
        /// the toast ID.
        /// </summary>
        private static async Task<string> ImportSAIFile(string file, Func<Task<string>> loopOperations)
        {
            var facade = Injector.GetInstance<IFacade>();
            var processMessage = "Importing File: " + System.IO.Path.GetFileName(file);
            logger.Debug(processMessage);
            var processMessagePopup = new TopShowToastPayload(processMessage) { ToastDuration = TimeSpan.Zero, ToastID = facade };
            Aggregator.GetEvent<ShowToastEvent>().Publish(processMessagePopup);

            var result = "";
            try
            {
                new ImportSAIFileCommand(facade, file, facade.Building.DataNode.GetToy().GetFirstHolderOfMe()).Do();
               
                // Forces a sweep and waits for the change queue and refreshes, so the checks and
                // operations see the imported state settled.
                facade.DemandSweep();
                facade.WaitForBuildingChangeQueueToCatchUp();
                facade.WaitForRefreshesToComplete();
                
                await FindBugsDeveloperWindow.FacadeStateSafetyChecks.AfterLoadOrImportCheck(facade, true);

                var operationsResults = await loopOperations();
                if (!string.IsNullOrWhiteSpace(operationsResults))
                {
                    result += "\nLoopOperations Failed for " + file + "..\n "+  operationsResults;
                }

                // Any non-whitespace text from NewFile adds a fixed failure line; NewFile's own
                // text is not included in the result.
                var newResult = await LoopOperationFactory.NewFile();
                
                if (!string.IsNullOrWhiteSpace(newResult))
                {
                    result += "\nFailed FileNew..";
                }
            }
            finally
            {
                Aggregator.GetEvent<KillToastEvent>().Publish(facade);
            }
            if (!string.IsNullOrWhiteSpace(result))
            {
                var failedpopup = new TopShowToastPayload("Failed to import " + System.IO.Path.GetFileName(file))
                {
                    ToastDuration = TimeSpan.Zero,
                    ToastMessage = "Results in log.."
                };
                Aggregator.GetEvent<ShowToastEvent>().Publish(failedpopup);
                logger.Debug(result);
                await Task.Delay(5000);
            }

            return result;
        }

        /// <summary>
        /// This value is passed to every operation as its msDelay argument.
        /// </summary>
        public int MsDelayAfterOperations
        {
            get => _msDelayAfterOperation;
            set
            {
                _msDelayAfterOperation = value;
                RaisePropertyChanged();
            }
        }
  
        public int MaxFileSizeMB
        {
            get => _maxFileSizeMb;
            set
            {
                _maxFileSizeMb = value;
                RaisePropertyChanged();
            }
        }

        private int _msDelayAfterOperation = 500;
        private int _maxFileSizeMb = 100;

        public int MaxFilesToRun
        {
            get => _maxFilesToRun;
            set
            {
                _maxFilesToRun = value;
                RaisePropertyChanged();
            }
        }
        private int _maxFilesToRun = 20;

        public int RandomVariation
        {
            get => _randomVariation;
            set
            {
                _randomVariation = value;
                RaisePropertyChanged();
            }
        }
        private int _randomVariation = 10;
    }



    /// <summary>
    /// Adapts a named delegate to ILoopOperation. Its string result follows the callers' rule:
    /// whitespace means success, and any other text is failure detail.
    /// </summary>
    public class LoopOperation : GarsaliaLightVmBase, ILoopOperation
    {
        public LoopOperation(string name, Func<IFacade, int, Task<string>> operation)
        {
            _operation = operation;
            Name = name;
        }
        
        public string Name { get; }

        private readonly Func<IFacade, int, Task<string>> _operation;
        /// <summary>
        /// RunningOperation is true only while the delegate runs. The finally block clears it even
        /// when the delegate throws, and the exception still reaches the caller.
        /// </summary>
        public async Task<string> RunOperation(IFacade facade, int msDelay)
        {
            var result = "";
            try
            {
                RunningOperation = true;
                result = await _operation(facade, msDelay);
            }
            finally
            {
                RunningOperation = false;
            }

            return result;
        }

        private bool _runningOperation;
        public bool RunningOperation
        {
            get => _runningOperation;
            private set
            {
                _runningOperation = value;
                RaisePropertyChanged();
            }
        }
    }
}
