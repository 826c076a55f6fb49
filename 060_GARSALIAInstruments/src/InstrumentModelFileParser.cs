/*
 * Loads instrument model descriptions from a plain-text list file into the shared static Model
 * dictionary, keyed by model name. Blank lines are skipped, and the remaining trimmed lines are
 * read in a fixed order: a name, four resolution values, a sub-model count, then four lines per
 * sub-model (a model file name, a shift transform, an initial transform and a joint line). A
 * counter of non-empty lines decides what each line means, and two flags track which sub-model
 * line comes next. After the last sub-model the counter restarts, so one file can hold several
 * models in a row.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace GARSALIA.Instruments
{
    public static class InstrumentModelFileParser
    {
        /// <summary>
        /// Place where the kinmodel files for the instrument can be found.
        /// </summary>
        public static String ModelingDirectory
        {
            // The path is built on the first read from the executing assembly's folder plus
            // InstrumentModels, then served from the cached field.
            get
            {
                return _modelingDir ?? (_modelingDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "InstrumentModels"));
            }
        }

        private static String _modelingDir;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentModelFileParser");

        /// <summary>
        /// Main model structure containing descriptive and transformation
        /// data for the entire simulated target
        /// </summary>
        public static GarsaliaThreadSafeDictionary<String, InstrumentModel> Model { get; }

        /// <summary>
        /// The dictionary is created before any import can run, so Model is never null.
        /// </summary>
        static InstrumentModelFileParser()
        {
            Model = new GarsaliaThreadSafeDictionary<string, InstrumentModel>();
        }

        /// <summary>
        /// This function takes a kinematic model file and fills the associated
        /// model structures with the required information. This method is used to
        /// fill the robot model structure for transformation purposes.
        /// </summary>
        /// <param name="path">File name of the kinematic model</param>
        /// <returns>True on success, False otherwise</returns>
        public static bool ImportLstFile(string path)
        {
            bool result = true;
            try
            {
                string lstFileDirectory = Path.GetDirectoryName(path);
                // Set by the name line. Every later case writes into this model, so a file must
                // begin with a name.
                InstrumentModel sensorModel = null;
                // Null between sub-models; a non-null value means a sub-model has been only partly
                // read.
                InstrumentModelData modelData = null;
                // False until the current sub-model's shift line has been read. Together with the
                // next flag it decides which of the four sub-model lines a row is.
                bool needShiftTransform = false;
                bool needInitialTransform = false;

                // Open file
                using (StreamReader reader = new StreamReader(path))
                {
                    int numberOfSubModels = 0;
                    // Only non-empty lines are counted, because blank lines skip the increment.
                    int lineIndex = 0; // first line counts as zero
                    string line;
                    char[] whiteSpace = { ' ' };

                    // get the complete kin structure
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();

                        // skip empty lines
                        if (line.Length == 0) continue;

                        switch (lineIndex)
                        {
                            case 0: // this is the model name
                                sensorModel = new InstrumentModel();
                                sensorModel.ModelId = line;
                                // The model is stored as soon as its name is read, before the rest
                                // is parsed. A later failure therefore leaves a partly filled
                                // model in the dictionary.
                                lock (Model)
                                {
                                    Model[sensorModel.ModelId] = sensorModel;
                                }
                                break;

                            case 1: // this is the resolution line
                                // Empty entries are not removed here, so values must be separated
                                // by exactly one space. A double space yields an empty string that
                                // fails double.Parse and ends the import with false. Fewer than
                                // four values also fail; extra values are ignored.
                                string[] resolutionStrings = line.Split(' ');

                                double value = double.Parse(resolutionStrings[0], CultureInfo.InvariantCulture);
                                sensorModel.Resolution.Add(value);

                                value = double.Parse(resolutionStrings[1], CultureInfo.InvariantCulture);
                                sensorModel.Resolution.Add(value);

                                value = double.Parse(resolutionStrings[2], CultureInfo.InvariantCulture);
                                sensorModel.Resolution.Add(value);

                                value = double.Parse(resolutionStrings[3], CultureInfo.InvariantCulture);
                                sensorModel.Resolution.Add(value);
                                break;

                            case 2: // this is the number of sub models
                                // With a count of zero or less, the default branch ignores every
                                // later line in the file.
                                numberOfSubModels = int.Parse(line);
                                break;

                            default: // process each sub model
                                if (lineIndex > 0 && numberOfSubModels > 0)
                                {
                                    if (modelData == null) // first part of submodel
                                    {
                                        // The extension test ignores case: base.nbx and BASE.NBX
                                        // both give NBX data, and any other extension gives CAD
                                        // data.
                                        modelData =
                                            Path.GetExtension(line).ToUpper() == ".NBX" ? new NbxInstrumentModelData() : new CADInstrumentModelData();

                                        // The name is joined to the list file's folder with a
                                        // backslash, so it is read as relative to that folder.
                                        var modelFile = lstFileDirectory + @"\" + line;
                                        modelData.ModelFile = modelFile;

                                    }
                                    else if (needShiftTransform == false)
                                    {
                                        // Six numbers: translation x, y, z, then rotation x, y, z.
                                        // Repeated spaces are allowed because empty entries are
                                        // removed.
                                        string[] shift = line.Split(whiteSpace, StringSplitOptions.RemoveEmptyEntries);
                                        double x = Double.Parse(shift[0], CultureInfo.InvariantCulture);
                                        double y = Double.Parse(shift[1], CultureInfo.InvariantCulture);
                                        double z = Double.Parse(shift[2], CultureInfo.InvariantCulture);
                                        NVector3 shiftTranslation = new NVector3(x, y, z);
                                        x = Double.Parse(shift[3], CultureInfo.InvariantCulture);
                                        y = Double.Parse(shift[4], CultureInfo.InvariantCulture);
                                        z = Double.Parse(shift[5], CultureInfo.InvariantCulture);
                                        NAngleVector shiftRotation = new NAngleVector(x, y, z);
                                        modelData.ShiftTransform.SetTranslation(ref shiftTranslation);
                                        modelData.ShiftTransform.SetRotation(shiftRotation);
                                        needShiftTransform = true;
                                    }
                                    else if (needInitialTransform == false)
                                    {
                                        string[] initial = line.Split(whiteSpace, StringSplitOptions.RemoveEmptyEntries);
                                        double x = Double.Parse(initial[0], CultureInfo.InvariantCulture);
                                        double y = Double.Parse(initial[1], CultureInfo.InvariantCulture);
                                        double z = Double.Parse(initial[2], CultureInfo.InvariantCulture);
                                        NVector3 initialPosition = new NVector3(x, y, z);
                                        x = Double.Parse(initial[3], CultureInfo.InvariantCulture);
                                        y = Double.Parse(initial[4], CultureInfo.InvariantCulture);
                                        z = Double.Parse(initial[5], CultureInfo.InvariantCulture);
                                        NAngleVector initialPose = new NAngleVector(x, y, z);
                                        modelData.InitialTransform.SetTranslation(ref initialPosition);
                                        modelData.InitialTransform.SetRotation(initialPose);
                                        needInitialTransform = true;
                                    }
                                    else // last part of submodel declaration
                                    {
                                        // The fourth line is stored as written. The finished
                                        // sub-model is then added, and the state is reset for the
                                        // next one.
                                        modelData.JointVarLine = line;
                                        sensorModel.Models.Add(modelData);
                                        numberOfSubModels--;
                                        modelData = null;
                                        needShiftTransform = false;
                                        needInitialTransform = false;
                                        // Setting -1 lets the increment below bring the counter
                                        // back to 0, so the next non-empty line starts a new
                                        // model. Example: name, resolution, count 1, base.nbx,
                                        // shift, initial and joint lines take counters 0 to 6;
                                        // after the joint line the counter is 0 again.
                                        if (numberOfSubModels == 0) lineIndex = -1; // ready to process the joint line
                                    }
                                }

                                break;
                        }
                        lineIndex++;
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                // A missing file, a bad number or too few values all end here. The exception is
                // logged at debug level and not rethrown.
                logger.Debug("Import Instrument Model Failure: ", ex);
                result = false;
            }
            return result;
        }
    }
}
