/*
 * Three thin subclasses of ActionParamRangedDouble that add no state. They differ only in runtime
 * type, marker interface and Blur tag, and because the base Equals compares exact types, that
 * alone keeps equal numbers of different kinds unequal.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments;

[Blur("UnitlessParamRangedDouble")]
public class UnitlessParamRangedDouble : ActionParamRangedDouble, IUnitlessParamDoubleWithRange
{
    public UnitlessParamRangedDouble(string name, double value, double minRange, double maxRange, double? defaultValue) : base(name, value, minRange, maxRange, defaultValue)
    {
    }

    /// <summary>
    /// Without a default argument, the default becomes the initial value.
    /// </summary>
    public UnitlessParamRangedDouble(string name, double value, double minRange, double maxRange) : base(name, value, minRange, maxRange)
    {
    }

    protected UnitlessParamRangedDouble(BlurSerializer s) : base(s)
    {
    }

    /// <summary>
    /// Copies value, range and default from any IActionParamDoubleWithRange into a new object.
    /// </summary>
    public UnitlessParamRangedDouble(IActionParamDoubleWithRange actionParam) : base(actionParam)
    {
    }
}

[Blur("PercentParamRangedDouble")]
public class PercentParamRangedDouble : ActionParamRangedDouble, IPercentageParamDoubleWithRange
{
    public PercentParamRangedDouble(string name, double value, double minRange, double maxRange, double? defaultValue) : base(name, value, minRange, maxRange, defaultValue)
    {
    }

    public PercentParamRangedDouble(string name, double value, double minRange, double maxRange) : base(name, value, minRange, maxRange)
    {
    }

    protected PercentParamRangedDouble(BlurSerializer s) : base(s)
    {
    }

    /// <summary>
    /// The legacy converter calls this to re-type a plain ranged double as a percent parameter;
    /// value, range and default are copied.
    /// </summary>
    public PercentParamRangedDouble(IActionParamDoubleWithRange actionParam) : base(actionParam)
    {
    }
}

[Blur("FrequencyParamRangedDouble")]
public class FrequencyParamRangedDouble : ActionParamRangedDouble, IFrequencyParamDoubleWithRange
{
    public FrequencyParamRangedDouble(string name, double value, double minRange, double maxRange, double? defaultValue) : base(name, value, minRange, maxRange, defaultValue)
    {
    }

    public FrequencyParamRangedDouble(string name, double value, double minRange, double maxRange) : base(name, value, minRange, maxRange)
    {
    }

    protected FrequencyParamRangedDouble(BlurSerializer s) : base(s)
    {
    }

    /// <summary>
    /// This works like the percent constructor, and the legacy converter uses it for the frequency
    /// tag.
    /// </summary>
    public FrequencyParamRangedDouble(IActionParamDoubleWithRange actionParam) : base(actionParam)
    {
    }
}
