/*
 * Splits outlier removal into fetching the input clouds and computing lists of outlier point
 * indices for those clouds against a threshold.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology.Interfaces;

public interface IDeleteOutlierPoints
{
    List<Cloud> GetInputClouds();
    
    List<List<int>> GetOutlierIndices(MetrologyBuilding bld, List<Cloud> inputClouds, double outlierThreshold);
}
