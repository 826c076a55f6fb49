namespace GARSALIA.CADAlignment;

/// <summary>
/// Factory for getting the instance of a ICADAlignment wrapper class.
/// Currently created as a Singleton.
/// </summary>
public static class CADAlignmentFactoryTestDouble {

	//Create the singleton to return when the factory is called
	private static readonly CADAlignmentTestDouble Instance = new CADAlignmentTestDouble();

	/// <summary>
	/// Returns the singleton instance of the CADAlignmentTestDouble.
	/// </summary>
	/// <returns>ICADAlignment</returns>
	public static ICADAlignment GetInstance() {
		// All callers share this one instance; it holds no state, so sharing it across threads or
		// tests needs no locking.
		return Instance;
	}
}
