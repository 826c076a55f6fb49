/*
 * Presents several CoordinateValue editors as one x/y/z editor. The data source combines the
 * children's vectors component by component and raises RepresentsDifferentValuesX/Y/Z where they
 * disagree. Each BindableText setter parses a length, writes that one component into this editor
 * and every child, then runs the combined command from OnUserChanged. That command is a
 * MultiPropertyPanelCommand created after the panel is told to suppress multi-edit refreshes. With
 * no children, the constructor stops after storing Panel and the list.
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
/// Widget for editing a list of coordinates as vectors
/// </summary>
public class MultiCoordinateValue : CoordinateValue, IMultiValue
{
    /// <summary>
    /// Child editors; every combined read and write is fanned out over this list.
    /// </summary>
    private IList<CoordinateValue> _values;

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiCoordinateValue"/> class.
    /// </summary>
    public MultiCoordinateValue(IFacade facade, IEnumerable<CoordinateValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
        : base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None)
    {
        this.Panel = panel;
        this._values = valuesIn as IList<CoordinateValue> ?? valuesIn.ToList();

        var first = this._values.FirstOrDefault();
        // Empty input leaves the data source, OnUserChanged, CommandWhenChanged and the enabled
        // and visibility checks as the base class set them.
        if (first == null)
        {
            return;
        }

        this._labelFunc = () => first.Label;
        // Read-only if any single child is read-only.
        this.IsReadOnly = this._values.Any(d => d._isReadOnly);

        Func<NVector3> dataSource = () =>
        {
            // The flags are reset on each evaluation, since this lambda runs on every refresh and
            // must not keep stale differences.
            this.RepresentsDifferentValuesY = this.RepresentsDifferentValuesZ = this.RepresentsDifferentValuesX = false;
            var values = this._values.Select(v => v.DataSource());
            // A mix of valid and invalid children marks all three components as differing.
            if (values.Any(v => !v.IsValid()) && values.Any(v => v.IsValid()))
            {
                this.RepresentsDifferentValuesY = this.RepresentsDifferentValuesZ = this.RepresentsDifferentValuesX = true;
            }

            var firstValue = first.DataSource();
            // An invalid first child makes the whole value invalid even when others are valid. For
            // example, children (invalid, (1,2,3)) set all flags true and return Invalid.
            if (!firstValue.IsValid())
            {
                return NVector3.Invalid;
            }

            var x = firstValue.x;
            var y = firstValue.y;
            var z = firstValue.z;

            var xValues = new HashSet<double>();
            var yValues = new HashSet<double>();
            var zValues = new HashSet<double>();

            // Only valid vectors count, and each is compared with the first child within
            // tolerance; once a flag is true it stays true. For example, (1,2,3) and (1,5,3) leave
            // X false, set Y true and leave Z false.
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
                    if (!this.RepresentsDifferentValuesX)
                    {
                        this.RepresentsDifferentValuesX = !valX.IsEqualWithinTolerance(x);
                    }

                    if (!this.RepresentsDifferentValuesY)
                    {
                        this.RepresentsDifferentValuesY = !valY.IsEqualWithinTolerance(y);
                    }

                    if (!this.RepresentsDifferentValuesZ)
                    {
                        this.RepresentsDifferentValuesZ = !valZ.IsEqualWithinTolerance(z);
                    }
                }
            }

            // The sets hold the distinct component values, which Define reduces per axis.
            if (xValues.Any())
            {
                var newX = xValues.Define(x => x);
                var newY = yValues.Define(y => y);
                var newZ = zValues.Define(z => z);
                return new NVector3(newX, newY, newZ);
            }

            return NVector3.Invalid;
        };

        this.OnUserChanged = () =>
        {
            var commands = new List<ICommandBase>();
            foreach (var d in this._values)
            {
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

            // Refreshes are suppressed before the panel command is built, so the multi-edit does
            // not refresh the panel midway.
            this.Panel().SuppressMultiEditRefreshes();
            return new MultiPropertyPanelCommand(commands[0].Facade, commands, this.Panel());
        };

        var commandFuncs = this._values.Select(v => v.CommandWhenChanged).ToList();
        // A combined CommandWhenChanged exists only if every child supplies one.
        if (commandFuncs.All(c => c != null))
        {
            this.CommandWhenChanged = CreateMultiCommand(facade, panel, commandFuncs);
        }

        // MultiHelperMethods builds these from lazy queries, so each invocation re-evaluates every
        // child's check, and a null check counts as true.
        this.EnabledCheck = this._values.IsEnabled();
        this.VisibilityCheck = this._values.IsVisible();
        this.DataSource = dataSource;
    }

    /// <inheritdoc />
    public Func<IMultiPanel> Panel { get; }

    /// <inheritdoc />
    public override string BindableText
    {
        get
        {
            return base.BindableText;
        }

        set
        {
            // Parses a length expression in the current units profile. On failure, the raw text
            // and error are kept for display and no child changes.
            var newLength = ArithmeticParser.ParseExpression(value, out var errorText, UnitType.Length, DisplayFormatter.UnitsProfile);
            if (!newLength.HasValue)
            {
                this._proposedValue1 = value;
                this.DisplayValueIsInvalid = true;
                this.InvalidValueText = errorText;
                return;
            }

            // A null result from CheckForValidEntry abandons the edit.
            if (this.CheckForValidEntry(newLength.Value, NVector3.Component.x) is not { } dsp)
            {
                return;
            }

            // Only x is replaced, and each child keeps its own y and z. For example, with children
            // (1,2,3) and (4,5,6), typing 7 gives (7,2,3) and (7,5,6).
            this.DisplayValue.Value = this.DisplayValue.Value.SetComponent(NVector3.Component.x, dsp.Value.x);
            foreach (var d in this._values)
            {
                d.DisplayValue.Value = d.DisplayValue.Value.SetComponent(NVector3.Component.x, dsp.Value.x);
            }

            // All children now share x, so the difference flag is cleared before the command is
            // built.
            this.RepresentsDifferentValuesX = false;

            var command = this.OnUserChanged.Invoke();
            if (command == null)
            {
                return;
            }

            // The command description is updated before the command runs immediately.
            this.UpdateCommandDescriptionIfNeeded(command);

            command.Run();
        }
    }

    /// <inheritdoc />
    public override string BindableText2
    {
        get
        {
            return base.BindableText2;
        }

        set
        {
            // Same flow as BindableText, applied to the y component and its own invalid-text
            // state.
            var newLength = ArithmeticParser.ParseExpression(value, out var errorText, UnitType.Length, DisplayFormatter.UnitsProfile);
            if (!newLength.HasValue)
            {
                this._proposedValue2 = value;
                this.DisplayValueIsInvalid2 = true;
                this.InvalidValueText = errorText;
                return;
            }

            if (this.CheckForValidEntry(newLength.Value, NVector3.Component.y) is not { } dsp)
            {
                return;
            }

            // Only y is replaced; x and z stay per child.
            this.DisplayValue.Value = this.DisplayValue.Value.SetComponent(NVector3.Component.y, dsp.Value.y);
            foreach (var d in this._values)
            {
                d.DisplayValue.Value = d.DisplayValue.Value.SetComponent(NVector3.Component.y, dsp.Value.y);
            }

            this.RepresentsDifferentValuesY = false;

            var command = this.OnUserChanged.Invoke();
            if (command == null)
            {
                return;
            }

            this.UpdateCommandDescriptionIfNeeded(command);

            command.Run();
        }
    }

    /// <inheritdoc />
    public override string BindableText3
    {
        get
        {
            return base.BindableText3;
        }

        set
        {
            // Same flow as BindableText, applied to the z component.
            var newLength = ArithmeticParser.ParseExpression(value, out var errorText, UnitType.Length, DisplayFormatter.UnitsProfile);
            if (!newLength.HasValue)
            {
                this._proposedValue3 = value;
                this.DisplayValueIsInvalid3 = true;
                this.InvalidValueText = errorText;
                return;
            }

            if (this.CheckForValidEntry(newLength.Value, NVector3.Component.z) is not { } dsp)
            {
                return;
            }

            // Only z is replaced; x and y stay per child.
            this.DisplayValue.Value = this.DisplayValue.Value.SetComponent(NVector3.Component.z, dsp.Value.z);
            foreach (var d in this._values)
            {
                d.DisplayValue.Value = d.DisplayValue.Value.SetComponent(NVector3.Component.z, dsp.Value.z);
            }

            this.RepresentsDifferentValuesZ = false;

            var command = this.OnUserChanged.Invoke();
            if (command == null)
            {
                return;
            }

            this.UpdateCommandDescriptionIfNeeded(command);

            command.Run();
        }
    }

    /// <inheritdoc />
    protected override void HandlePaste(double[] vals)
    {
        // Converts the pasted values once, then gives every child the full display vector before
        // this editor applies the update.
        var displayCoordinate = this.GetDisplayAndBuilding(vals, out var buildingVector);
        foreach (var v in this._values)
        {
            v.DisplayValue.Value = displayCoordinate.Value;
        }

        this.UpdateValue(displayCoordinate, buildingVector);
    }
}
