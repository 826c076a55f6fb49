/*
 * Returns the same shared CloudOperationsTestDouble, typed as ICloudOperations, on every
 * GetInstance call.
 */
#nullable enable

namespace GARSALIA.CloudOperations;

public static class CloudOperationsFactoryTestDouble
{

    static readonly CloudOperationsTestDouble Instance = new CloudOperationsTestDouble();

    public static ICloudOperations GetInstance()
    {
        return Instance;
    }
}
