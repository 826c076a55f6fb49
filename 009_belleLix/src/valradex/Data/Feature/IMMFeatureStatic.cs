using System;
using System.Collections.Generic;

namespace valradex.Data.Feature
{
	/// <summary>
	/// These keys name the five fields of a tolerance tuple, in the same order as AddSetting takes
	/// them.
	/// </summary>
	public enum MTupleToleranceDataKey
	{
		TOLERANCE_NAME,				//The tolerance name. name set by user, we put no restriction on its possible values.
		TOLERANCE_TYPE,				//The tolerance Type. 
		TOLERANCE_MIN,				//The tolerance Min value
		TOLERANCE_MAX,				//The tolerance Max value
		TOLERANCE_ENABLED_FLAG		//The tolerance can be enabled or not
	};

    public interface IMMFeatureStatic
    {
		/// <summary>
		/// The list is what gets written to the file; the progress callback is optional.
		/// </summary>
		int SaveBFC(String iFilePath, IList<IMMFeature> iDataToSave, ProgressDelegate iThermo=null);
		/// <summary>
		/// The parameter name says save, but this is the list the loaded features are put into, so
		/// it must be a list the caller can add to.
		/// </summary>
		int LoadBFC(String iFilePath, IList<IMMFeature> oDataToSave, ProgressDelegate iThermo=null);
	};
}
