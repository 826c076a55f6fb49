using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Stores all the various settings for the entire app
    /// DO NOT STORE WEIRD THINGS IN HERE LIKE RENDERING SETTINGS.  This
    /// is just for shared settings
    /// </summary>
    [Blur("SettingsRepository", 4)]
    public class SettingsRepository : IBlurSerializable, ISettingsRepository
    {

        public SettingsRepository()
        {
            SetDefaults();
        }

        /// <summary>
        /// Writes fields in the order the deserializing constructor reads them; any new field must
        /// go at the end and raise the schema number in the Blur attribute.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(this._gdtEvaluationMethod);
            s.Write(this.autoExtractNominalGeometryForMeasuredFeatures);
            s.Write(this.gdtCrossSectionCriteriaTolerance);
            // Iterates backwards so RemoveAt does not shift entries still to be visited.
            for (int i = settingsList.Count - 1; i >= 0; i--)
            {
                //This line looks somewhat odd, but it's needed in case we have any deleted settings, just so they aren't saved
                var objTest = settingsList[i];
                // These mesh settings are dropped from the live list as a side effect of saving,
                // so after a save GetSettings returns fresh defaults for them.
                if (objTest is MeshMakerGridSettings || objTest is MeshMakerGeneralSettings)
                {
                    settingsList.RemoveAt(i);//This one isn't just a weird workaround.  Settings that are just classes are cloned when set and gotten, so the ones in here are new and need to be removed
                }
            }
            s.WriteObjects(settingsList);
            s.Write(this.defaultTolerances);
            //schema 1
            s.Write(this.PreserveRawDataOnSave);
            s.Write(this.DefaultVoxelSize);
            s.Write(this.VoxelizeNewClouds);
            //schema 2
            s.Write(this.FilterMeltaRio);
            s.Write(this.StripeMaxDeviation);
            s.Write(this.StripeMaxPointSpacing);
            s.Write(this.StripeHoleSize);
            s.Write(this.StripeAngleFilter);
            s.Write(this.CreateQuickMesh);//added later, but gets written fine.
        }

        /// <summary>
        /// Replaces each stored Colorizer in place with its converted settings object, keeping its
        /// position in the list.
        /// </summary>
        private void ConvertLegacyColorizerTypes()
        {
            for (int i = settingsList.Count - 1; i >= 0; i--)
            {
                var objTest = settingsList[i];
                if (objTest is Colorizer cTest)
                {
                    settingsList.RemoveAt(i);
                    settingsList.Insert(i, ColorizerStyleToColorizerSettingsConverter.Convert(cTest));
                }
            }
        }

        /// <summary>
        /// Chains to the default constructor so SetDefaults and field initializers run first;
        /// anything the stream does not supply keeps those values.
        /// </summary>
        protected SettingsRepository(BlurSerializer s) : this()
        {
            int savedSchema = s.GetSavedSchema(typeof(SettingsRepository));
            this._gdtEvaluationMethod = s.Read<GARSALIA.GDT.GDTEvaluationMethods>();
            this.autoExtractNominalGeometryForMeasuredFeatures = s.ReadBool();
            this.gdtCrossSectionCriteriaTolerance = s.ReadDouble();
            this.settingsList = s.ReadGarsaliaThreadSafeObjectList<object>();
            // Grid mesh settings saved at schema 3 or earlier are discarded, so a new default
            // instance is created on the next request.
            if (savedSchema <= 3)
            {
                for (int i = settingsList.Count - 1; i >= 0; i--)
                {
                    var objTest = settingsList[i];
                    if (objTest is MeshMakerGridSettings)
                    {
                        settingsList.RemoveAt(i);
                        //this forces us to create a new one from scratch
                    }
                }
            }
            // Schemas 0 and 1 stored two polygon values here; they must still be read to keep the
            // stream position aligned, then are ignored.
            if (savedSchema < 2)
            {
                var _polygonTriangleOption = s.ReadBool(); //abandon
                var _polygonTriangleLinearity = s.ReadDouble(); //abandon
            }
            // Schema 0 has no tolerances, so the default tolerances from the field initializer
            // remain.
            if (savedSchema > 0)
            {
                this.defaultTolerances = (IDefaultTolerances)s.ReadObject();
            }
            // Before schema 2 the stripe values were not saved, and before schema 1 neither were
            // the cloud values, so fixed values are assigned instead. The stripe values work out to
            // inch equivalents of round metric sizes, for example 0.03937007874015748 × 25.4 = 1.
            if (savedSchema < 2)
            {
                if (savedSchema == 1)
                {//schema 1
                    PreserveRawDataOnSave = s.ReadBool();
                    DefaultVoxelSize = s.ReadDouble();
                    VoxelizeNewClouds = s.ReadBool();
                }
                else
                {
                    PreserveRawDataOnSave = false;
                    DefaultVoxelSize = 0.005;
                    VoxelizeNewClouds = true;
                }
                FilterMeltaRio = true;
                StripeMaxDeviation = 0.0009842519685039372;
                StripeMaxPointSpacing = 0.03937007874015748;
                StripeHoleSize = 0.11811023622047245;
                StripeAngleFilter = 30;
            }
            else
            {//schema 1
             //schema 2
                PreserveRawDataOnSave = s.ReadBool();
                DefaultVoxelSize = s.ReadDouble();
                VoxelizeNewClouds = s.ReadBool();
                FilterMeltaRio = s.ReadBool();
                StripeMaxDeviation = s.ReadDouble();
                StripeMaxPointSpacing = s.ReadDouble();
                StripeHoleSize = s.ReadDouble();
                StripeAngleFilter = s.ReadDouble();
            }
            // The colorizer conversion runs after the whole list is read, because it only rewrites
            // entries already in settingsList.
            if (savedSchema < 3)
            {
                ConvertLegacyColorizerTypes();
            }
            // CreateQuickMesh exists only from schema 4 on. Older data also has FilterMeltaRio
            // forced off, overriding the value read or set just above.
            if (savedSchema >= 4)
            {
                CreateQuickMesh = s.ReadBool();
            }
            else
            {
                CreateQuickMesh = true;
                FilterMeltaRio = false;
            }
        }

        private bool autoExtractNominalGeometryForMeasuredFeatures = true;
        private double gdtCrossSectionCriteriaTolerance;
        private GDTEvaluationMethods _gdtEvaluationMethod;

        private readonly GarsaliaThreadSafeList<object> settingsList = new GarsaliaThreadSafeList<object>();

        public bool AutoExtractNominalGeometryForMeasuredFeatures
        {
            get { return autoExtractNominalGeometryForMeasuredFeatures; }
            set { autoExtractNominalGeometryForMeasuredFeatures = value; }
        }

        /// <summary>
        /// Stores the custom settings associated with each type
        /// </summary>
        /// <param name="inputSettings"></param>
        public void SetSettings(object inputSettings)
        {
            // At most one entry is kept per exact runtime type; subclasses count as distinct
            // types.
            for (int i = 0; i < settingsList.Count; i++)
            {
                if (settingsList[i].GetType() == inputSettings.GetType())
                {
                    settingsList[i] = inputSettings.MakeCopy();
                    // Returning straight after the replacement avoids any further iteration over
                    // the list once it has been changed.
                    return;//important if collection is modified next
                }
            }
            // A copy is stored so later changes to the caller's object do not reach the
            // repository.
            settingsList.Add(inputSettings.MakeCopy());
        }

        /// <summary>
        /// Gets the settings for the input type, or returns the defaults if this is the first time that particular type is asking for them.
        /// </summary>
        /// <typeparam name="TSettings"></typeparam>
        /// <returns></returns>
        public TSettings GetSettings<TSettings>()
        {
            // Matching is on exact type. A stored copy is returned so callers cannot change the
            // stored entry.
            var settings = settingsList.FirstOrDefault(s => s.GetType() == typeof(TSettings));
            if (settings != null){
                return (TSettings)settings.MakeCopy();
            } else { 
                // When nothing is stored, a new default instance is returned but not added, so
                // repeated calls give independent defaults until SetSettings is called. The true
                // argument allows non-public parameterless constructors.
                return (TSettings)Activator.CreateInstance(typeof(TSettings), true);
            }
        }

        /// <summary>
        /// An active profile is always a profile being used by a repo.  If it can't be found, it's created and automatically saved when needed as a new profile,
        /// IE, this is the mechanism that ensures new copies of defaults get created on first use
        /// </summary>
        /// <typeparam name="TSettings"></typeparam>
        /// <returns></returns>
        public TSettings GetActiveProfile<TSettings>() where TSettings : class, ISettingsProfile
        {
            // Unlike GetSettings, this returns the stored instance itself, so changes made by
            // callers show up in later calls and in what gets saved.
            TSettings profile = settingsList.FirstOrDefault(s => s.GetType() == typeof(TSettings)) as TSettings;
            if (profile == null)
            {
                // A missing profile is created and stored through SetSettings, which stores a
                // copy. The instance returned on this first call is therefore not the stored one,
                // while later calls return the stored copy.
                profile = (TSettings)Activator.CreateInstance(typeof(TSettings), true);
                SetSettings(profile);
            }
            return profile;
        }

        /// <summary>
        /// Gets and Sets the current evaluation method for GDT
        /// </summary>
        public GDTEvaluationMethods GDTEvaluationMethod
        {
            get { return _gdtEvaluationMethod; }
            set { _gdtEvaluationMethod = value; }
        }

        /// <summary>
        /// This is the height of the "empty" cylinder within which points are allowed to intersect in order to be
        /// considered part of the cross section
        /// </summary>
        public double GDTCrossSectionCriteriaTolerance
        {
            get { return gdtCrossSectionCriteriaTolerance; }
            set { gdtCrossSectionCriteriaTolerance = value; }
        }

        public IDefaultTolerances DefaultTolerances
        {
            get { return defaultTolerances; }
            set { defaultTolerances = value; }
        }

        /// <summary>
        /// This variable defines whether or not clouds are voxelized when they are loaded
        /// </summary>
        public bool VoxelizeNewClouds { get; set; }

        /// <summary>
        /// Determines whether or not we save the raw data along with any cloud that we save.  This often can make a large file, but will allow us
        /// to apply new voxel sizes down to that raw data later
        /// </summary>
        public bool PreserveRawDataOnSave { get; set; }

        /// <summary>
        /// The voxel size that is applied to clouds that are voxelized in the future
        /// </summary>
        public double DefaultVoxelSize { get; set; }

        /// <summary>
        /// Automatically filter meltario
        /// </summary>
        public bool FilterMeltaRio { get; set; }

        public double StripeMaxDeviation { get; set; }

        public double StripeMaxPointSpacing { get; set; }

        public double StripeHoleSize { get; set; }

        public double StripeAngleFilter { get; set; }

        public bool CreateQuickMesh { get; set; }


        /// <summary>
        /// These values apply to new repositories. Deserialization overwrites them, apart from the
        /// paths noted in the constructor.
        /// </summary>
        private void SetDefaults()
        {
            VoxelizeNewClouds = true;
            DefaultVoxelSize = 0.004;
            CreateQuickMesh = true;
            FilterMeltaRio = false;
        }

        private IDefaultTolerances defaultTolerances = GARSALIA.Data.Metrology.Tolerance.DefaultTolerances.CreateUsingDefaults(0.005);
    }
}
