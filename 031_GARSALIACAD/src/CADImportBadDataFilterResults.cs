namespace GARSALIA.CAD;

/// <summary>
/// Counts stay zero unless given to the constructor; subclasses may set them.
/// </summary>
public class CADImportBadDataFilterResults
{
	public int NumBreps { get; protected set; }

	public int NumBrepsWithBadData { get; protected set; }

	/// <summary>
	/// This is the number of faces in the whole model.
	/// </summary>
	public int NumFaces { get; protected set; }

	/// <summary>
	/// This is the number of faces that are in Breps that had Bad Data.
	/// </summary>
	public int NumFacesInBrepsWithBadData { get; protected set; }

	public CADImportBadDataFilterResults()
	{
		NumBreps = 0;
		NumBrepsWithBadData = 0;
		NumFaces = 0;
		NumFacesInBrepsWithBadData = 0;
	}

	public CADImportBadDataFilterResults(int numBreps, int numBrepsWithBadData, int numFaces, int numFacesInBrepsWithBadData)
	{
		NumBreps = numBreps;
		NumBrepsWithBadData = numBrepsWithBadData;
		NumFaces = numFaces;
		NumFacesInBrepsWithBadData = numFacesInBrepsWithBadData;
	}
}
