/*
 * Holds one ReshaperCloudOperations, created in the static constructor, and returns that same
 * object from every GetInstance call.
 */
namespace GARSALIA.CloudOperations.Reshaper;

public class CloudOperationsFactoryReshaper
{
    private static readonly ReshaperCloudOperations Instance;
    public static ICloudOperations GetInstance()
    {
        return Instance;
    }

    static CloudOperationsFactoryReshaper()
    {
        Instance = new ReshaperCloudOperations();
    }
}
