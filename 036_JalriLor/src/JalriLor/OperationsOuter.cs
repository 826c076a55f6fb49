/*
 * Declares a CAD export item that carries a raw model pointer, and a static helper that sends
 * messages to a named trace logger.
 */
using System;
using System.Diagnostics;

using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

using GARSALIA.GDT;



namespace JalriLor
{
    public class ExportItemCADHOOPS : ExportItemCAD
    {
        public IntPtr ModelPtr;
        public ExportItemCADHOOPS()
        {
        }
    }

    public class MethodLoggerM
    {
        static ILogIt logger;

        public static void Log(string str)
        {
            logger.Trace(str);
        }

        public MethodLoggerM()
        {
        }

        /// <summary>
        /// Runs before any static member is used, so Log always finds the logger already fetched
        /// from the factory.
        /// </summary>
        static MethodLoggerM()
        {
            var name = "ExchangeInteropMethods";
            MethodLoggerM.logger = LogItFactory.Instance.GetLogger(name);
        }
    }
}
