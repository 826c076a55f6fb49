/*
 * ProbeMeasurement holds one probed point, either a 3D position or a full 6D pose, with optional
 * time, environment and RMS values; ScanInfo holds optional scan metadata. Measurement groups
 * probe measurements with an optional scan chunk, scan info and mesh. Its 6D helper also derives
 * the 3D point and probing direction from the pose. The serializable classes pair a Serialize
 * method with a protected reading constructor that must use the same field order.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    [BlurAttribute("ProbeMeasurement", 0)]
    public class ProbeMeasurement : IBlurSerializable
    {
        public NVector3 point3d { get; private set; }
        public NTransform point6d { get; private set; }
        public NVector3 probingDirection { get; private set; }

        public NVector3 approachVector { get; private set; }
        public double? rms { get; private set; }
        public double? rms6dRotation { get; private set; }

        public DateTime? timeStamp { get; private set; }
        public double? temperature { get; private set; }

        public double? pressure { get; private set; }
        public double? humidity { get; private set; }

        /// <summary>
        /// Field order here must match the protected constructor exactly; the nullable values are
        /// written with their null state.
        /// </summary>
        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.Write(approachVector);
            s.Write(humidity);
            s.Write(point3d);
            s.Write(point6d);
            s.Write(pressure);
            s.Write(probingDirection);
            s.Write(rms);
            s.Write(rms6dRotation);
            s.Write(temperature);
            s.Write(timeStamp);
        }

        protected ProbeMeasurement(GARSALIA.Core.BlurSerializer s)
        {
            approachVector = s.Read<NVector3>();
            humidity = s.ReadNullable<double>();
            point3d = s.Read<NVector3>();
            // The pose is read as a general object and cast, unlike the vectors, which are read as
            // NVector3 values.
            point6d = (GARSALIA.Core.NTransform)s.ReadObject();
            pressure = s.ReadNullable<double>();
            probingDirection = s.Read<NVector3>();
            rms = s.ReadNullable<double>();
            rms6dRotation = s.ReadNullable<double>();
            temperature = s.ReadNullable<double>();
            timeStamp = s.ReadNullable<DateTime>();
        }

        /// <summary>
        /// Defaults: origin point, approach along +Z, probing direction marked Invalid until set,
        /// no pose and no optional readings.
        /// </summary>
        public ProbeMeasurement()
        {
            point3d = new NVector3();
            approachVector = new NVector3(0, 0, 1);
            probingDirection = NVector3.Invalid;
            point6d = null;
            rms = null;
            rms6dRotation = null;
            timeStamp = null;
            temperature = null;
            pressure = null;
            humidity = null;
        }

        /// <summary>
        /// The point is always replaced, but each optional value overwrites its field only when
        /// non-null, so values set earlier are kept.
        /// </summary>
        public void SetPoint3d(NVector3 p, DateTime? dateTime = null, double? temp = null, double? press = null, double? humid = null, double? _rms = null)
        {
            point3d = p;

            if (dateTime != null)
            {
                timeStamp = dateTime;
            }
            if (temp != null)
            {
                temperature = temp;
            }
            if (press != null)
            {
                pressure = press;
            }
            if (humid != null)
            {
                humidity = humid;
            }
            if (_rms != null)
            {
                rms = _rms;
            }
        }

        public void SetPoint6d(NTransform t, DateTime? dateTime = null, double? temp = null, double? press = null, double? humid = null, double? _rms = null, double? _rms6dRotation = null)
        {
            point6d = new NTransform(t);

            if (dateTime != null)
            {
                timeStamp = dateTime;
            }
            if (temp != null)
            {
                temperature = temp;
            }
            if (press != null)
            {
                pressure = press;
            }
            if (humid != null)
            {
                humidity = humid;
            }
            if (_rms != null)
            {
                rms = _rms;
            }
            if (_rms6dRotation != null)
            {
                rms6dRotation = _rms6dRotation;
            }
        }

        public void SetProbingDirection(NVector3 pd)
        {
            probingDirection = pd;
        }

        public void SetApproachVector(NVector3 av)
        {
            approachVector = av;
        }


        /// <summary>
        /// Prefers the 6D pose text when a pose has been set; otherwise the 3D point is shown.
        /// </summary>
        public override string ToString()
        {
            string str;
            if (point6d != null)
            {
                str = point6d.ToString();
            }
            else
            {
                str = point3d.ToString();
            }
            return str;
        }
    }

    /// <summary>
    /// Every field is nullable, and null means the value was not provided.
    /// </summary>
    [BlurAttribute("ScanInfo", 0)]
    public class ScanInfo : IBlurSerializable
    {
        public double? range { get; set; }
        public double? pctCoverage { get; set; }
        public DateTime? timeStamp { get; set; } //Date and time of data update (data age)

        public int? id { get; set; } //unique data id (for tagging the data)

        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.Write(range);
            s.Write(pctCoverage);
            s.Write(timeStamp);
            s.Write(id);
        }

        /// <summary>
        /// Reads in the same order Serialize writes: range, coverage, time stamp, id.
        /// </summary>
        protected ScanInfo(GARSALIA.Core.BlurSerializer s)
        {
            range = s.ReadNullable<double>();
            pctCoverage = s.ReadNullable<double>();
            timeStamp = s.ReadNullable<DateTime>();
            id = s.ReadNullable<int>();
        }

        public ScanInfo()
        {
            range = null;
            pctCoverage = null;
            timeStamp = null;
            id = null;
        }
    }

    //Holds a group of points representing a (before or after) cut or whole(s) or edge(s) series
    public class Measurement
    {
        public List<String> info;                   //Special note or comment attached to this batch

        public List<ProbeMeasurement> pointData;    //list of point (& working info) generated by the zero span (& original xyz's if any)
        public ScanChunk ScanChunk;

        public ScanInfo scanInfo;

        /// <summary>
        /// Set only in the constructor, so it cannot change after creation.
        /// </summary>
        public bool Simulated { get; }

        public NMesh meshData;

        /// <summary>
        /// Constructor for a single Measurement unit
        /// </summary>
        public Measurement(bool isSimulated)
        {
            pointData = new List<ProbeMeasurement>();
            info = new List<string>();
            ScanChunk = null;
            scanInfo = null;
            meshData = null;
            Simulated = isSimulated;
        }

        /// <summary>
        /// The probing direction is left at its Invalid default, because a 3D point carries no
        /// orientation.
        /// </summary>
        public void Add3dProbeMeas(NVector3 p3d, NVector3 approach,
                                   DateTime? dateTime = null, double? temp = null, double? press = null, double? humid = null,
                                   double? rms = null)
        {
            var probeMeas = new ProbeMeasurement();
            probeMeas.SetPoint3d(p3d, dateTime, temp, press, humid, rms);
            probeMeas.SetApproachVector(approach);
            pointData.Add(probeMeas);
        }

        /// <summary>
        /// SetPoint6d stores the pose and readings first. SetPoint3d then passes only the
        /// translation, and because null arguments are skipped, the readings just stored survive.
        /// The probing direction becomes the pose's Z axis.
        /// </summary>
        public void Add6dProbeMeas(NTransform p6d, NVector3 approach,
                                   DateTime? dateTime = null, double? temp = null, double? press = null, double? humid = null,
                                   double? rms = null, double? rms6dRotation = null)
        {
            var probeMeas = new ProbeMeasurement();
            probeMeas.SetPoint6d(p6d, dateTime, temp, press, humid, rms, rms6dRotation);
            probeMeas.SetPoint3d(p6d.GetTranslation());
            probeMeas.SetApproachVector(approach);
            probeMeas.SetProbingDirection(p6d.GetZAxis());
            pointData.Add(probeMeas);
        }

        /// <summary>
        /// Starts from null, which C# concatenation treats as empty, so the result always begins
        /// with "Info:". Points are appended without separators, and the data header appears only
        /// when at least one point exists.
        /// </summary>
        public override string ToString()
        {
            string text = null;

            text += "Info:\n";
            if (info != null)
            {
                foreach (var infoString in info)
                {
                    text += infoString + "\n";
                }
            }

            if (pointData != null)
            {
                if (pointData.Count > 0)
                {
                    text += "Meas Data:\n";
                }

                foreach (var probeMeas in pointData)
                {
                    text += probeMeas.ToString();
                }
            }

            return text;
        }
    }
}
