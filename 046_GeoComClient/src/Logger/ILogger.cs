/*
 * Declares a logging contract with two error overloads and one informational method.
 */
using System;

namespace Logger
{
    interface ILogger
    {
        void Error(string message);
        void Error(Exception exception);
        void Info(string message);
    }
}
