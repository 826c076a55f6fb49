/*
 * Presents several FreeVectorValue editors as one vector editor with a single
 * RepresentsDifferentValues flag. OnUserChanged copies the whole display vector into every child
 * and wraps their non-null commands in a MultiPropertyPanelCommand after suppressing panel
 * refreshes. The data source combines the valid children's components and raises the flag on mixed
 * validity or any component difference. CommandWhenChanged and OnUserChanged are set before the
 * empty check, so an empty list still gets them; OnUserChanged then returns null.
 */
namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

/// <summary>
/// Widget for editing a list of vectors
/// </summary>
public class MultiFreeVectorValue : FreeVectorValue, IMultiValue
{
    /// <summary>
    /// Child editors that every read, edit and paste is fanned out to.
    /// </summary>
    private IList<FreeVectorValue> _values;

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiFreeVectorValue"/> class.
    /// </summary>
    public MultiFreeVectorValue(IFacade facade, IEnumerable<FreeVectorValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
        : base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None)
    {
        this.Panel = panel;
        this._values = valuesIn as IList<FreeVectorValue> ?? valuesIn.ToList();

        var commandFuncs = this._values.Select(v => v.CommandWhenChanged).ToList();
        if (commandFuncs.All(c => c != null))
        {
            this.CommandWhenChanged = CreateMultiCommand(facade, panel, commandFuncs);
        }

        this.OnUserChanged = () =>
        {
            // Every child receives the same vector, so the combined value no longer differs.
            this.RepresentsDifferentValues = false;
            var commands = new List<ICommandBase>();
            foreach (var d in this._values)
            {
                d.DisplayValue.Value = this.DisplayValue.Value;
                var command = d.OnUserChanged.Invoke();
                if (command != null)
                {
                    commands.Add(command);
                }
            }

            if (!commands.Any())
            {
                return null;
            }

            this.Panel().SuppressMultiEditRefreshes();
            return new MultiPropertyPanelCommand(commands[0].Facade, commands, panel());
        };

        var firstValue = this._values.FirstOrDefault();
        if (firstValue == null)
        {
            return;
        }

        // Validation is delegated to the first child only.
        this.ValidChange = newValue => firstValue.ValidChange?.Invoke(newValue);

        Func<NVector3> dataSource = () =>
        {
            var values = this._values.Select(v => v.DataSource()).ToList();
            // A mix of valid and invalid children starts the flag as true.
            this.RepresentsDifferentValues = values.Any(v => !v.IsValid()) && values.Any(v => v.IsValid());

            // A null DataSource on the first child falls back to Invalid; there is no early exit,
            // so valid children are still compared with its components.
            var firstVector = firstValue.DataSource?.Invoke() ?? NVector3.Invalid;
            var x = firstVector.x;
            var y = firstVector.y;
            var z = firstVector.z;

            var xValues = new HashSet<double>();
            var yValues = new HashSet<double>();
            var zValues = new HashSet<double>();

            foreach (var d in this._values)
            {
                var v = d.DataSource();
                if (v.IsValid())
                {
                    var valX = v.x;
                    var valY = v.y;
                    var valZ = v.z;
                    xValues.Add(valX);
                    yValues.Add(valY);
                    zValues.Add(valZ);
                    // A difference in any one component beyond tolerance sets the flag, and it is
                    // never cleared within this evaluation.
                    if (!valX.IsEqualWithinTolerance(x) || !valY.IsEqualWithinTolerance(y) || !valZ.IsEqualWithinTolerance(z))
                    {
                        this.RepresentsDifferentValues = true;
                    }
                }
            }

            if (xValues.Any())
            {
                var newX = xValues.Define(x => x);
                var newY = yValues.Define(y => y);
                var newZ = zValues.Define(z => z);
                return new NVector3(newX, newY, newZ);
            }

            return NVector3.Invalid;
        };

        this.EnabledCheck = this._values.IsEnabled();
        this.VisibilityCheck = this._values.IsVisible();
        this.DataSource = dataSource;

        // First() cannot throw here because empty input returned earlier.
        var value = this._values.First();
        this.Tooltip = value.Tooltip;
        this._labelFunc = () => value.Label;
        // Read-only if any child is read-only.
        this.IsReadOnly = this._values.Any(d => d._isReadOnly);
    }

    /// <inheritdoc />
    public Func<IMultiPanel> Panel { get; }

    /// <inheritdoc />
    protected override void HandlePaste(double[] vals)
    {
        // Every child gets the full pasted display vector, then this editor applies the display
        // and building values.
        var displayFreeVector = this.GetDisplayAndBuilding(vals, out var buildingVector);
        foreach (var v in this._values)
        {
            v.DisplayValue.Value = displayFreeVector.Value;
        }

        this.UpdateValue(displayFreeVector, buildingVector);
    }
}
