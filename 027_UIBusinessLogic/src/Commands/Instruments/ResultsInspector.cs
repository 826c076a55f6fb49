/*
 * Sorts a list of drivers into buckets by their LastDriveResult when it is built, then reports
 * whole-run summaries. Each summary compares a bucket's size with the number of drivers. It is a
 * snapshot: results that change after construction are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class ResultsInspector
    {
        private readonly int _driverCount;
        private readonly List<IOperationsDriver> _failed = new List<IOperationsDriver>();
        private readonly List<IOperationsDriver> _cancelled = new List<IOperationsDriver>();
        private readonly List<IOperationsDriver> _succeeded = new List<IOperationsDriver>();
        private readonly List<IOperationsDriver> _nothingDone = new List<IOperationsDriver>();

        public ResultsInspector(List<IOperationsDriver> drivers)
        {
            _driverCount = drivers.Count;
            drivers.ForEach(SortResult);
        }

        /// <summary>
        /// NotStarted and NothingToDo both go into the nothing-done bucket. Any other value outside
        /// the five known ones throws ArgumentOutOfRangeException.
        /// </summary>
        private void SortResult(IOperationsDriver driver)
        {
            var result = driver.LastDriveResult;
            List<IOperationsDriver> bucket;
            switch (result)
            {
                case OperationResult.NotStarted:
                    bucket = _nothingDone;
                    break;
                case OperationResult.Success:
                    bucket = _succeeded;
                    break;
                case OperationResult.Failed:
                    bucket = _failed;
                    break;
                case OperationResult.Cancelled:
                    bucket = _cancelled;
                    break;
                case OperationResult.NothingToDo:
                    bucket = _nothingDone;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            bucket.Add(driver);
        }

        /// <summary>
        /// With 3 drivers, 2 Failed and 1 Cancelled, AllFailed is false and AnyCanceled is true. An
        /// empty list makes AllFailed, AllSucceeded and NothingDone all true.
        /// </summary>
        public bool AllFailed => _failed.Count == _driverCount;
        public bool AllSucceeded => _succeeded.Count == _driverCount;
        public bool AnyCanceled => _cancelled.Any();
        public bool NothingDone => _nothingDone.Count == _driverCount;
    }
}
