using valradex.Data.Cloud;
using System;
using System.Collections.Generic;

namespace valradex.Data.Feature
{
    public enum MComputationMethod
    {
        UNDEFINED,
        BASIC,
        MELLETOR
    }

    /// <summary>
    /// The values are bit flags, so elements can be combined; MF_GLOBAL is 15, which selects all
    /// four.
    /// </summary>
    public enum MMF_ELEMENT
    {
        MF_MEASURED = 1,
        MF_NOMINAL = 2,
        MF_CLOUD = 4,
        MF_LABEL = 8,
        MF_GLOBAL = (8 | 4 | 2 | 1)
    };

    /// <summary>
    /// These keys name single numeric options of a measured feature.
    /// </summary>
    public enum MMF_SINGLE_VALUES
    {
        MF_CopyCloud,       //The point are copied before being used
        MF_ProbeRadius,
        MF_Depth,
        MF_SDO,
        MF_MaxDist2Nom,
        MF_IsAligned
    };

    public enum MMF_HOR_VERT
    {
        HORIZONTAL,
        VERTICAL
    };

    public enum MMF_HOR_VERT_VALUES
    {
        MF_Clipping
    };

    public enum MMF_INNOUT
    {
        INNER,
        OUTER
    };

    public enum MMF_INNOUT_VALUES
    {
        MF_RingBand,
    };

    public enum MMF_UPPLOW
    {
        UPPER,
        LOWER
    };

    /// <summary>
    /// There is one tolerance key per axis, each with an upper and a lower bound from MMF_UPPLOW.
    /// </summary>
    public enum MMF_UPPLOW_VALUES
    {
        MF_X_Tolerance,
        MF_Y_Tolerance,
        MF_Z_Tolerance
    };

    /// <summary>
    /// Creation method values are not sequential across enums, so they must be kept as written and
    /// never renumbered.
    /// </summary>
    public enum MMF_CreateMethod_Plane
    {
        GM_BEST_PLANE = 1,
    }

    public enum MMF_CreateMethod_Circle
    {
        GM_BEST_CIRCLE = 0,
        GM_BEST_CIRCULARITY = 3,
    }


    public enum MMF_CreateMethod_RegularPolygon
    {
        /// <summary>
        /// The value is 2 to match the other method codes, not because this enum has earlier
        /// members.
        /// </summary>
        GM_BEST_N_POLYGON = 2 //Minimize the width of regular polygon 
    }

    public enum MMF_CreateMethod_SquareSlot
    {
        GM_BEST_SQUARESLOT = 2
    }

    public enum MMF_InitialEstimation
    {
        GM_INIT_ESTIM_NONE = 0,
        GM_INIT_ESTIM_NOMINAL = 1,
        GM_INIT_ESTIM_USER = 2
    }

    public enum MMF_CreateMethod_Cone
    {
        GM_EXTRACT_CONE = 0,
    }

    public enum MMF_CreateMethod_RoundSlot
    {
        GM_DEFAULT_ROUNDSLOT = 0
    }

    public enum MMF_CreateMethod_Cylinder
    {
        GM_BEST_CYLINDER = 1,
    }

    public enum MMF_CreateMethod_Sphere
    {
        GM_BEST_SPHERE = 1,
    }

    public enum MUpdateConeAccordingToAngle //Input parameter of Update Cone. 
    {
        FROM_BASE_AND_LENGTH,
        FROM_TOP_AND_LENGTH,
        FROM_BASE_AND_TOP,
    }

    public enum MMFeatureStrategyType
    {
        STRING,
        DOUBLE,
        UNDEFINED
    }


    /// <summary>
    /// Each key holds one value type, so it must be read with the getter that matches how it was
    /// added.
    /// </summary>
    public enum MSettingKey				//List of key to used to set or get Feature Setting (AddSetting, GetStringSetting, GetDoubleSetting, GetVectorSetting)
    {
        VW_CSV_FILENAME,				//(String)The path to the CSV file that describes the tolerances

        VW_SET_GROUP,					//(String)The group of the Feature (used to reference it in the database and in the report). Default value= "Feature_X" whith X is the increment of the current Feature.

        VW_THICKNESS,                   //(Double)Param.A = Ax1; Param.Ay = Ax2; Param.B = Ax1 + Ax3;
        VW_TOLERANCE_X,                 //(Double)
        VW_TOLERANCE_Y,                 //(Double)
        VW_TOLERANCE_Z,                 //(Double)
        VW_TOLERANCE_RT,                //(Double)
        VW_TOLERANCE_WIDTH,             //(Double)
        VW_TOLERANCE_HEIGHT,            //(Double)
        VW_TOLERANCE_DIAMETER,          //(Double)
        VW_TOLERANCE_LENGTH,            //(Double)

        VW_DISTANCE,					//(Double)This strategy is used for SDO (Surface Distance Outer) computation. It is used when the SDO should be computed between two point.

        VW_NOMINAL_PLANE_NORMAL,		//(Vector)This nominal is used for the GridInspection to align the 3D nominal cloud on the other nominal point (the point must exist)
    };

    /// <summary>
    /// A measured feature holds measured, nominal, cloud and label elements; methods taking
    /// MMF_ELEMENT act on the selected one.
    /// </summary>
    public interface IMMFeature : IMGComp, IWrapper, IDisposable
    {
        void Reset(bool FullDelete = true);
        void Translate(Math.MGVectorT<double> iVectorToAdd);
        bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);
        /// <summary>
        /// All arguments are optional; UNDEFINED is the method used when the caller gives none.
        /// </summary>
        int SpecificCompute(MComputationMethod iComputationMethod = MComputationMethod.UNDEFINED, TALLEVO.IMInputParameter iInputParameters = null, TALLEVO.IMOutputInformation oOutputInfo = null, IMGComp iComp = null);
        IMPointCloud GetMeasurePoints();
        /// <summary>
        /// The result is a bit mask over the MMF_ELEMENT flags, for example 3 when only the
        /// measured and nominal elements are valid.
        /// </summary>
        uint GetValidMask(MMF_ELEMENT iWhichElem);
        void ClearNominalTable();
        void ClearMeasuredOnTable();
        int SetNominal(IMGFeature iNominalFeature);
        int SetMeasuredOn(IMGComp iComp);
        int ExtractCloud();
        [Obsolete("** Replaced by Replace UpdateMeasuredFeature with new objects, ** Ralbebex is no longer supporting this function. Deprecated in version 25.07 will be removed in next release **", false)]
        int UpdateMeasuredFeatureLegacy(IMGCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
        int UpdateMeasuredFeature(IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
        int UpdateNominalFeature();
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        bool IsInitialized(MMF_ELEMENT WhichElement);
        Point.MGPointT<double> GetCenter(MMF_ELEMENT WhichElement);
        Math.MGVectorT<double> GetNormalDir(MMF_ELEMENT WhichElement);
        Math.MGVectorT<double> GetXDir(MMF_ELEMENT WhichElement);
        Math.MGVectorT<double> GetYDir(MMF_ELEMENT WhichElement);
        void DeleteFeature(MMF_ELEMENT WhichElement);
        void SetCenter(MMF_ELEMENT WhichElement, Point.MGPointT<double> iCenter);
        void SetNormalDir(MMF_ELEMENT WhichElement, Math.MGVectorT<double> iNormalDir);
        void SetNormals(MMF_ELEMENT WhichElement, Math.MGVectorT<double> iNormalDir, Math.MGVectorT<double> iXDir);
        Line.IMMultiline Discretize(MMF_ELEMENT WhichElement, double DiscValue);
        String GetName();
        void SetName(String iName);
        MComputationMethod GetComputationMethod();
        uint GetFeatureType();
        void SetFeatureType(MComputationMethod iComputationMethod, uint iFeatureType);
        /// <summary>
        /// Comments are kept in order and read back by index, from zero up to GetNumberOfComments
        /// minus one.
        /// </summary>
        void AddComments(String iComments);
        String GetComments(uint iCommentId);
        uint GetNumberOfComments();
        void UpdateComments(uint iCommentId, String iComments);
        void RemoveAllComments();
        void AddSetting(MSettingKey iKey, String iValue);
        void AddSetting(MSettingKey iKey, double iValue);
        void AddSetting(MSettingKey iKey, Math.MGVectorT<double> iValue);
        /// <summary>
        /// This overload stores a tolerance tuple with a name, a type, a minimum, a maximum and an
        /// enabled flag.
        /// </summary>
        void AddSetting(MSettingKey iKey, String iName, uint iType, double iMin, double iMax, bool iEnabledFlag);
        void RemoveSetting(MSettingKey iKey);
        String GetStringSetting(MSettingKey iKey);
        double GetDoubleSetting(MSettingKey iKey);
        Math.MGVectorT<double> GetVectorSetting(MSettingKey iKey);
        /// <summary>
        /// The name and the other ref fields return the stored tolerance tuple to the caller.
        /// </summary>
        void GetToleranceSetting(MSettingKey iKey, ref String oName, ref uint oType, ref double oMin, ref double oMax, ref bool oEnabledFlag);
        uint GetNumberOfSettings();
        bool IsSettingExist(MSettingKey iKey);
        /// <summary>
        /// Strategies use free string keys, unlike settings, and each stores a string or a double,
        /// as GetStrategyType reports.
        /// </summary>
        void AddStrategy(String iKey, String iValue);
        void AddStrategy(String iKey, double iValue);
        void RemoveStrategy(String iKey);
        String GetStringStrategy(String iKey);
        double GetDoubleStrategy(String iKey);
        uint GetNumberOfStrategies();
        MMFeatureStrategyType GetStrategyType(String iKey);
        bool IsStrategyExist(String iKey);
    };
}
