/*
 * Forwards error and info calls to an NLog logger fetched by name, and offers a static check,
 * usable before construction, for whether NLog.dll sits in the executing assembly's folder.
 */
using System;
using System.IO;
using System.Reflection;

namespace Logger.Loader
{
    internal class NLogLoader:ILogger
    {
        private readonly NLog.Logger _nlogger;

        public NLogLoader(string loggerName)
        {
            _nlogger = NLog.LogManager.GetLogger(loggerName);
        }

        public static bool CanLoadNLog()
        {
            try
            {
                var location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyFile = null;
                // The loop body runs once: a null directory yields false, otherwise the DLL path
                // is built and the loop exits.
                while (true)
                {
                    if (location == null)
                    {
                        return false;
                    }
                    assemblyFile = Path.Combine(location, "NLog.dll");
                    break;
                }
                return File.Exists(assemblyFile);
            }
            catch (FileNotFoundException)
            {
                // Only FileNotFoundException is turned into false; any other exception propagates.
                return false;
            }
        }

        public void Error(string message)
        {
            _nlogger.Error(message);
        }

        public void Error(Exception exception)
        {
            _nlogger.Error<Exception>(exception);
        }

        public void Info(string message)
        {
            _nlogger.Info(message);
        }
    }
}
