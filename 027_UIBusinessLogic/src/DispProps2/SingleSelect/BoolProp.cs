/*
 * Binds a nullable bool to a bool data source, where null shows mixed values in a multi-select.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.DispProps2.Abstract;

namespace UI.BusinessLogic.DispProps2.SingleSelect;

public class BoolProp : DataProp<bool, bool?>
{
    public BoolProp(Func<object> target, Func<bool?> dataSource) : base(target, dataSource)
    {
    }

    public bool? DisplayValue
    {
        // Nothing is stored, so the shown value is reread from DataSource on each get.
        get => DataSource();
        set
        {
            // A null write, such as a three-state box cycling to indeterminate, is sent as false.
            if (value == null)
                value = false;

            Task.Run(async () =>
            {
                var command = GetCommand(value.Value);
                if (command != null)
                    await command.Run();

                // Raised after the command has run, so bindings reread the updated source.
                RaisePropertyChanged(nameof(DisplayValue));
                Validator?.Revalidate();
            });
        }
    }

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(DisplayValue));
    }
    protected override bool? ValueToReturnIfRepresentsDifferentValues => null;
}
