/*
 * Presents several length vectors as one editable vector. Reading merges the items' vectors into
 * one value and sets a "different values" flag for each axis. Writing pushes the edited component
 * to every item, then builds one combined command and runs it. The constructor keeps the items in
 * _values and builds DataSource, OnUserChanged, CommandWhenChanged and the enabled and visibility
 * checks from them. The BindableText, BindableText2 and BindableText3 setters each parse one
 * component. HandlePaste applies a whole pasted vector the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Commands.Base;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.DisplayProperties
{
public class MultiLengthVectorValue : LengthVectorValue, IMultiValue
    {
        /// <summary>
        /// The items edited together. The constructor fills this list once, so every later read and
        /// write walks the same item instances.
        /// </summary>
        private IList<LengthVectorValue> _values;

        public Func<IMultiPanel> Panel { get; }

        public override string BindableText
        {
            get
            {
                return base.BindableText;
            }
            set
            {
                // Evaluates the typed expression as a length in the current units profile. A null
                // result means the text could not be evaluated.
                double? num = ArithmeticParser.ParseExpression(value, out string message, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (!num.HasValue)
                {
                    // Keeps the rejected text and the parser's message, then stops before any item
                    // or flag is touched.
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = message;
                    return;
                }
                DisplayLengthVector displayLengthVector = CheckForValidEntry(num.Value, NVector3.Component.X);
                // A null from CheckForValidEntry cancels the edit, leaving all values and flags
                // unchanged.
                if (displayLengthVector == null)
                {
                    return;
                }
                DisplayValue.Value = DisplayValue.Value.SetComponent(NVector3.Component.X, displayLengthVector.Value.x);
                // Only the X component of each item is replaced, so items keep their own Y and Z.
                // The items are updated before OnUserChanged runs, and OnUserChanged calls each
                // item's own OnUserChanged.
                foreach (LengthVectorValue itemValue in _values)
                {
                    itemValue.DisplayValue.Value = itemValue.DisplayValue.Value.SetComponent(NVector3.Component.X, displayLengthVector.Value.x);
                }
                // Every item now shares this X, so the mixed marker for X is cleared before the
                // command is built.
                RepresentsDifferentValuesX = false;
                // OnUserChanged is the aggregate set in the constructor. It returns null when no
                // item produced a command, and then nothing runs.
                ICommandBase commandBase = OnUserChanged();
                if (commandBase != null)
                {
                    UpdateCommandDescriptionIfNeeded(commandBase);
                    commandBase.Run();
                }
            }
        }

        public override string BindableText2
        {
            get
            {
                return base.BindableText2;
            }
            set
            {
                // Same flow as BindableText, but for the Y component, the second proposed text and
                // the second invalid flag.
                double? num = ArithmeticParser.ParseExpression(value, out string message, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (!num.HasValue)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = message;
                    return;
                }
                DisplayLengthVector displayLengthVector = CheckForValidEntry(num.Value, NVector3.Component.Y);
                if (displayLengthVector == null)
                {
                    return;
                }
                DisplayValue.Value = DisplayValue.Value.SetComponent(NVector3.Component.Y, displayLengthVector.Value.y);
                foreach (LengthVectorValue itemValue in _values)
                {
                    itemValue.DisplayValue.Value = itemValue.DisplayValue.Value.SetComponent(NVector3.Component.Y, displayLengthVector.Value.y);
                }
                RepresentsDifferentValuesY = false;
                ICommandBase commandBase = OnUserChanged();
                if (commandBase != null)
                {
                    UpdateCommandDescriptionIfNeeded(commandBase);
                    commandBase.Run();
                }
            }
        }

        public override string BindableText3
        {
            get
            {
                return base.BindableText3;
            }
            set
            {
                // Same flow as BindableText, but for the Z component, the third proposed text and
                // the third invalid flag.
                double? num = ArithmeticParser.ParseExpression(value, out string message, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (!num.HasValue)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = message;
                    return;
                }
                DisplayLengthVector displayLengthVector = CheckForValidEntry(num.Value, NVector3.Component.Z);
                if (displayLengthVector == null)
                {
                    return;
                }
                DisplayValue.Value = DisplayValue.Value.SetComponent(NVector3.Component.Z, displayLengthVector.Value.z);
                foreach (LengthVectorValue itemValue in _values)
                {
                    itemValue.DisplayValue.Value = itemValue.DisplayValue.Value.SetComponent(NVector3.Component.Z, displayLengthVector.Value.z);
                }
                RepresentsDifferentValuesZ = false;
                ICommandBase commandBase = OnUserChanged();
                if (commandBase != null)
                {
                    UpdateCommandDescriptionIfNeeded(commandBase);
                    commandBase.Run();
                }
            }
        }

        public MultiLengthVectorValue(IFacade facade, IEnumerable<LengthVectorValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false)
        {
            Panel = panel;
            // Reuses the input when it already is a list and copies it otherwise, so the lambdas
            // below don't re-enumerate the source.
            _values = valuesIn as IList<LengthVectorValue> ?? valuesIn.ToList();
            LengthVectorValue first = _values.FirstOrDefault();
            // With no items the constructor stops here, and this class assigns no DataSource,
            // OnUserChanged, CommandWhenChanged or checks.
            if (first == null)
            {
                return;
            }
            _labelFunc = () => first.Label;
            // The combined value is read-only if any single item is read-only.
            IsReadOnly = _values.Any((LengthVectorValue d) => d._isReadOnly);
            Func<NVector3> function = delegate
            {
                RepresentsDifferentValuesY = (RepresentsDifferentValuesZ = false);
                RepresentsDifferentValuesX = false;
                IEnumerable<NVector3> vectors = _values.Select((LengthVectorValue v) => v.DataSource());
                // If some item vectors are valid and others are invalid, all three axes are marked
                // as different before any comparison.
                if (vectors.Any((NVector3 v) => !v.IsValid()) && vectors.Any((NVector3 v) => v.IsValid()))
                {
                    RepresentsDifferentValuesY = (RepresentsDifferentValuesZ = true);
                    RepresentsDifferentValuesX = true;
                }
                NVector3 firstVector = first.DataSource();
                // The first item's vector is the reference. If it is invalid, the merged value is
                // invalid whatever the others hold.
                if (!firstVector.IsValid())
                {
                    return NVector3.Invalid;
                }
                double x = firstVector.x;
                double y = firstVector.y;
                double z = firstVector.z;
                HashSet<double> xValues = new HashSet<double>();
                HashSet<double> yValues = new HashSet<double>();
                HashSet<double> zValues = new HashSet<double>();
                // Invalid item vectors are skipped, and each axis flag stays true once set.
                // Example: items (1,2,3) and (1,5,3) leave X false, set Y true and leave Z false.
                foreach (LengthVectorValue value in _values)
                {
                    NVector3 itemVector = value.DataSource();
                    if (itemVector.IsValid())
                    {
                        double x2 = itemVector.x;
                        double y2 = itemVector.y;
                        double z2 = itemVector.z;
                        xValues.Add(x2);
                        yValues.Add(y2);
                        zValues.Add(z2);
                        if (!RepresentsDifferentValuesX)
                        {
                            RepresentsDifferentValuesX = !x2.IsEqualWithinTolerance(x);
                        }
                        if (!RepresentsDifferentValuesY)
                        {
                            RepresentsDifferentValuesY = !y2.IsEqualWithinTolerance(y);
                        }
                        if (!RepresentsDifferentValuesZ)
                        {
                            RepresentsDifferentValuesZ = !z2.IsEqualWithinTolerance(z);
                        }
                    }
                }
                // The sets hold each axis's distinct component values, and Define reduces each set
                // to the component that is shown.
                if (xValues.Any())
                {
                    double x3 = xValues.Define((double x1) => x1);
                    double y3 = yValues.Define((double y1) => y1);
                    double z3 = zValues.Define((double z1) => z1);
                    return new NVector3(x3, y3, z3);
                }
                return NVector3.Invalid;
            };
            // Gathers each item's own change command and drops the nulls.
            OnUserChanged = () => {
                List<ICommandBase> commands = new List<ICommandBase>();
                foreach (LengthVectorValue value in _values)
                {
                    ICommandBase commandBase = value.OnUserChanged();
                    if (commandBase != null)
                    {
                        commands.Add(commandBase);
                    }
                }
                if (!commands.Any()) return null;
                // Multi-edit refreshes are suppressed before the wrapper is returned, and the
                // wrapper takes its Facade from the first command.
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel());
            };
            List<Func<NVector3, ICommandBase>> list = _values.Select((LengthVectorValue v) => v.CommandWhenChanged).ToList();
            // A combined CommandWhenChanged is built only when every item supplies one; otherwise
            // this class does not set it.
            if (list.All((Func<NVector3, ICommandBase> c) => c != null))
            {
                CommandWhenChanged = CreateMultiCommand(facade, panel, list);
            }
            EnabledCheck = MultiHelperMethods.IsEnabled(_values);
            VisibilityCheck = MultiHelperMethods.IsVisible(_values);
            DataSource = function;
        }

        /// <summary>
        /// Builds the display vector from the pasted numbers, copies it to every item, and then
        /// lets UpdateValue apply it.
        /// </summary>
        protected override void HandlePaste(double[] vals)
        {
            DisplayLengthVector displayAndBuilding = GetDisplayAndBuilding(vals, out NVector3 vec);
            foreach(LengthVectorValue v in _values)
            {
                v.DisplayValue.Value = displayAndBuilding.Value;
            }
            UpdateValue(displayAndBuilding, vec);
        }
    }
}
