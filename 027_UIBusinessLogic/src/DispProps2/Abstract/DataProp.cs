/*
 * Holds a UI-editable value that is read through the DataSource delegate and turned into commands
 * through OnUserChanged. TBldg is the edited type, and TBldgNullable is the displayed type, which
 * can also express mixed values. SetUpDataPropForMulti makes a prop stand for several source
 * props. It copies settings from the first source and replaces DataSource with a comparison across
 * all sources, and that comparison updates RepresentsDifferentValues on every read.
 */
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DispProps2.Abstract;

public abstract class DataProp<TBldg, TBldgNullable> : DisplayProp
{
    private bool _representsDifferentValues;

    public Func<TBldg, IEnumerable<object>, ICommandBase> OnUserChanged { get; set; }

    public TBldg DefaultValue { get; set; }

    public bool IsReadOnly { get; set; }

    public Func<TBldgNullable> DataSource { get; private set; }

    public bool ContinuouslyUpdateTargets { get; private set; }

    protected DataProp(Func<object> target, Func<TBldgNullable> dataSource, bool continuouslyUpdateTargets = false) : base(target)
    {
        DataSource = dataSource;
        ContinuouslyUpdateTargets = continuouslyUpdateTargets;
    }

    /// <summary>
    /// Single-target form: hands OnUserChanged the result of Yield on the one target, while
    /// multi-select subclasses override this to pass their whole target list.
    /// </summary>
    protected virtual ICommandBase GetCommand(TBldg value)
    {
        return OnUserChanged(value, Target().Yield());
    }
    public bool RepresentsDifferentValues
    {
        get => _representsDifferentValues;
        set
        {
            // PropertyChanged is raised only on a real change, because the multi DataSource writes
            // this flag on every read.
            if (value == _representsDifferentValues)
                return;

            _representsDifferentValues = value;
            RaisePropertyChanged(nameof(RepresentsDifferentValues));
        }
    }
    
    protected abstract TBldgNullable ValueToReturnIfRepresentsDifferentValues { get; }

    protected static void SetUpDataPropForMulti(IReadOnlyList<DataProp<TBldg, TBldgNullable>> sourceProps, DataProp<TBldg, TBldgNullable> targetMultiProp)
    {
        SetUpDisplayPropForMulti(sourceProps, targetMultiProp);
        var firstProp = sourceProps.First();

        targetMultiProp.OnUserChanged = firstProp.OnUserChanged;
        targetMultiProp.DefaultValue = firstProp.DefaultValue;
        targetMultiProp.IsReadOnly = firstProp.IsReadOnly;
        targetMultiProp.DataSource = () =>
        {
            // Example with BoolProps reading true, true, false: index 1 matches, index 2 differs
            // and the loop stops there, so the flag becomes true and the first prop's fallback
            // (null for BoolProp) is returned. A single source skips the loop and returns its own
            // value, and static Equals treats two nulls as equal.
            var range = sourceProps[0].DataSource();
            var representsDifferentValues = false;
            for (var i = 1; i < sourceProps.Count; i++)
            {
                if (!Equals(sourceProps[i].DataSource(), range))
                {
                    representsDifferentValues = true;
                    break;
                }
            }

            targetMultiProp.RepresentsDifferentValues = representsDifferentValues;
            if (!representsDifferentValues)
            {
                return range;
            }

            return firstProp.ValueToReturnIfRepresentsDifferentValues;
        };
        targetMultiProp.ContinuouslyUpdateTargets = firstProp.ContinuouslyUpdateTargets;
    }
}
