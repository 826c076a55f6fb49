/*
 * Keeps a title and starts a Stopwatch when constructed; as an IDisposable it can enclose timed
 * work in a using block.
 */
using System;
using System.Diagnostics;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Helpers
{
    public class TimeObserver : IDisposable
    {
        private string _title;
        private Stopwatch _sw;

        public TimeObserver(string title, ILogIt logger = null)
        {
            this._title = title;
            this._sw = Stopwatch.StartNew();
        }

        public void Dispose()
        {
        }
    }
}
