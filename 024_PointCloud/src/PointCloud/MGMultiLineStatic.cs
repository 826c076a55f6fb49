/*
 * Implements IMGMultiLineStatic without declaring any members of its own.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Runtime.Remoting;
namespace PointCloud
{
    namespace Data
    {
        namespace Line
        {
            public class MGMultiLineStatic : IMGMultiLineStatic
            {
            }
        }
    }
}
