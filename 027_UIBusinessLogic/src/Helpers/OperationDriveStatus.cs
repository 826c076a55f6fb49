/*
 * Collects failure reasons as lazily built messages, and the first AddFailure makes CanDrive false
 * for good.
 */
using System;
using System.Collections.Generic;

namespace UI.BusinessLogic.Helpers
{
    public class OperationDriveStatus
    {
        public List<Func<string>> FailureMessages { get; } = new List<Func<string>>();

        public bool CanDrive { get; private set; } = true;

        public void AddFailure(Func<string> failureMessage)
        {
            CanDrive = false;
            FailureMessages.Add(failureMessage);
        }
    }
}
