/*
 * Wraps a dynamically loaded object and forwards connect, disconnect, write, read and dispose
 * calls to it by method name through reflection. Every call goes through InvokeMethod, which logs
 * an error and returns null when the object is not loaded or lacks the named public method.
 * Callers get a neutral result in those cases rather than an exception from this class.
 */
using System;
using System.Reflection;
using Logger;

namespace GeoComClient
{
    /// <summary>
    /// Loads RAPI dll and provide a RAPI instance.
    /// </summary>
    public sealed class RapiInstance : IRapiInstance
    {
        private readonly ILogger Logger = LogSetup.Logger;
        private readonly object _instance;
        private readonly Type _dynamicInstanceType;

        public bool Connect(byte[] dllName, byte[] functionName)
        {
            bool returnValue;
            var result = InvokeMethod("Connect", dllName, functionName);
            // A null result from a missing instance or method becomes false, so callers see a
            // failed connection.
            returnValue = result != null && Convert.ToBoolean(result);
            return returnValue;
        }

        public void Disconnect()
        {
            InvokeMethod("Disconnect");
        }

        public void Write(byte[] rapiMessage, int length)
        {
            InvokeMethod("Write", rapiMessage, length);
        }

        public void ReadByte(ref byte readByte)
        {
            var outParameters = new object[1];
            // The array holds the ref value because MethodInfo.Invoke copies by-ref parameters
            // back into the argument array.
            outParameters[0] = readByte;
            // The object[] is passed as the params array itself, so element 0 is the one Invoke
            // updates.
            InvokeMethod("ReadByte", outParameters);
            readByte = (byte)outParameters[0];
        }

        public void Dispose()
        {
            InvokeMethod("Dispose");
        }

        private object InvokeMethod(string methodName, params object[] args)
        {
            object returnValue;
            if (_instance != null)
            {
                // GetMethod matches by name only; it throws AmbiguousMatchException if the type
                // has overloads of that name.
                var method = _dynamicInstanceType.GetMethod(methodName);
                if (method != null)
                {
                    // Exceptions thrown by the target method arrive wrapped in
                    // TargetInvocationException.
                    returnValue = method.Invoke(_instance, args);
                }
                else
                {
                    Logger.Error(
                        $"RapiDll.dll does not contain method \"{methodName}\". Instance will not be loaded - loads simulator instance instead.");
                    returnValue = null;
                }
            }
            else
            {
                Logger.Error("RAPI instance is not loaded.");
                returnValue = null;
            }

            return returnValue;
        }
    }
}
