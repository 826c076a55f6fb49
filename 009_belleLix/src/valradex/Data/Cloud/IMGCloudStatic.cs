using System;
using System.Collections.Generic;

namespace valradex.Data.Cloud
{
    /// <summary>
    /// Operations that act on several clouds at once, kept apart from the per-instance cloud
    /// interface.
    /// </summary>
    public interface IMGCloudStatic
    {
        /// <summary>
        /// Swap the content of two clouds: Executes MGCloud::Swap
        /// </summary>
        /// <param name="Cloud1">The first cloud to swap</param>
        /// <param name="Cloud2">The second cloud to swap</param>
        /// <returns>MgOK exit code</returns>
        int Swap(valradex.Data.Cloud.IMGCloud Cloud1, valradex.Data.Cloud.IMGCloud Cloud2);
        /// <summary>
        /// Function to load a CloudTable saved in .ptx
        /// </summary>
        /// <param name="iSourceFileName">The file to load</param>
        /// <param name="oCloudTable">Array of cloud, filled in with the result cloud</param>
        /// <param name="iThermo">The thermometer to drive the loading and the unloading</param>
        /// <param name="iNbPtToKeep">number of points to keep in case of downsampling while loading. 0 for no downsampling</param>
        /// <param name="iOptions">Bit 0 : Whether or not the color information should be added to the cloud if available in the file.</param>
        /// <returns> M_OK in case of success else MG_FAIL </returns>
        int LoadCloudPtx(string iSourceFileName, IList<IMGCloud> oCloudTable, ProgressDelegate iThermo = null, uint iNbPtToKeep = 0, uint iOptions = 1);
        /// <summary>
        /// Compacts a whole list of clouds in one call. The thermometer is optional.
        /// </summary>
        int Compact(IList<IMGCloud> iCloudsToCompact, ProgressDelegate ipThermo = null);
    }
}
