/*
 * Presents several ColorValue editors as one color editor. Each ARGB channel is combined across
 * the children's BuildingValue through Define. Drag, edit and palette state are forwarded to every
 * child, and the children's non-null commands are wrapped in one MultiCommand that runs on the
 * first command's Runner. At least one child is required, because First() throws on an empty
 * sequence.
 */
namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

/// <summary>
/// Widget for editing a list of colors as color with alpha
/// </summary>
public sealed class MultiColorValue : ColorValue, IMultiValue
{
    private readonly IList<ColorValue> _values;

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiColorValue"/> class.
    /// </summary>
    public MultiColorValue(IFacade facade, IEnumerable<ColorValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
        : base(false, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None)
    {
        this.Panel = panel;
        // Reuses the caller's list when it already is one; otherwise it enumerates once, so every
        // lambda below sees the same children.
        this._values = valuesIn as IList<ColorValue> ?? valuesIn.ToList();
        // Throws InvalidOperationException when valuesIn is empty.
        var first = this._values.First();

        this._labelFunc = () => first.Label;
        this.Tooltip = first.Tooltip;
        // Alpha is shown only if every child shows it.
        this.ShowAlpha = this._values.All(v => v.ShowAlpha);
        this.EnabledCheck = () => this._values.All(v =>
        {
            // A child without an EnabledCheck counts as enabled, so only an explicit false
            // disables the combined editor.
            return v.EnabledCheck?.Invoke() ?? true;
        });
        this.DataSource = () => Color.FromArgb(
            this._values.Define(v => v.BuildingValue.A),
            this._values.Define(v => v.BuildingValue.R),
            this._values.Define(v => v.BuildingValue.G),
            this._values.Define(v => v.BuildingValue.B));

        this.DragStarted = () =>
        {
            foreach (var v in this._values)
            {
                v.DragStarted?.Invoke();
            }
        };
        this.DragCompleted = () =>
        {
            // Null child commands are dropped; with none left the method returns null, so there is
            // nothing to run.
            var commands = new List<ICommandBase>(this._values.Select(v => v.DragCompleted.Invoke()).Where(c => c != null));
            if (!commands.Any())
            {
                return null;
            }

            var multiCommand = MultiCommand.CreateForUnexecutedCommands(commands);
            multiCommand.Runner = commands.First().Runner;
            return multiCommand;
        };

        this.OnUserChanged = () =>
        {
            var commands = new List<ICommandBase>();
            foreach (var v in this._values)
            {
                // The shared display value is pushed into each child before its OnUserChanged, so
                // each child's command reflects the edit.
                v.DisplayValue = this.DisplayValue;
                var command = v.OnUserChanged.Invoke();
                if (command != null)
                {
                    commands.Add(command);
                }
            }

            if (!commands.Any())
            {
                return null;
            }

            var multiCommand = MultiCommand.CreateForUnexecutedCommands(commands);
            multiCommand.Runner = commands.First().Runner;
            return multiCommand;
        };
        // This goes through the overriding setter below, so the combined state is also written
        // back to every child.
        this.IsPaletteOpen = this._values.Define(v => v.IsPaletteOpen, avoidNull: false);
    }

    /// <inheritdoc />
    public Func<IMultiPanel> Panel { get; }

    /// <inheritdoc/>
    public override bool IsPaletteOpen
    {
        get
        {
            return this._isPaletteOpen;
        }

        set
        {
            // An unchanged value returns early, which skips both the notification and the
            // re-propagation to the children.
            if (value == this._isPaletteOpen)
            {
                return;
            }

            this._isPaletteOpen = value;
            this.RaisePropertyChanged("IsPaletteOpen");
            this._values.ForEach(v => v.IsPaletteOpen = value);
        }
    }
}
