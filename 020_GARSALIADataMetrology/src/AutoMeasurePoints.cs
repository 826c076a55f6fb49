/*
 * Point group measurement variant that adds two persisted settings, a number of passes and a delay
 * between passes, on top of the shared point group behaviour.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("AutoMeasurePoints", 1)]
public class AutoMeasurePoints : PointGroupMeasurement
{
    public AutoMeasurePoints()
        : base()
    {
    }

    public override string DescriptiveName
    {
        get
        {
            return Strings.Automeasure;
        }
    }

    #region Serialization

    protected AutoMeasurePoints(BlurSerializer s) : base(s)
    {
        // Files saved before schema 1 hold neither setting, so the defaults of 2 passes and 1.0
        // are restored and nothing more is read.
        int schema = s.GetSavedSchema<AutoMeasurePoints>(this);
        if (schema < 1)
        {
            _numberOfPasses = 2;
            _delayBetweenPasses = 1.0;
            return;
        }

        _numberOfPasses = s.ReadInt();
        _delayBetweenPasses = s.ReadDouble();
    }


    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Written after the base data, in the same order the constructor reads them back.
        s.Write(_numberOfPasses);
        s.Write(_delayBetweenPasses);
    }
    #endregion

    #region Auto Measure Settings

    int _numberOfPasses = 2;
    double _delayBetweenPasses = 1;
    public int NumberOfPasses { get { return _numberOfPasses; } set { _numberOfPasses = value; } }
    public double DelayBetweenPasses { get { return _delayBetweenPasses; } set { _delayBetweenPasses = value; } }
    #endregion 
}
