/*
 * Two logging callback signatures; the second one also carries an exception.
 */
namespace GARSALIA.GDT;

public delegate void LogMethod(string message);

public delegate void LogMethodEx(string message, Exception e);
