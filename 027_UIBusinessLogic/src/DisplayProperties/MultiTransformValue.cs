/*
 * Combines several TransformValue instances, one for each selected object, into one transform
 * editor with three translation fields and three rotation fields. The data source reads every
 * source transform and flags each of the six components on its own when it differs, within
 * tolerance, from the first non-null transform. It returns a copy of that transform with its
 * components rebuilt from the collected values. Each field setter parses its text as a length or
 * an angle, checks it, writes the component into this value and into the sources' display values,
 * and then runs either the combined command or the bundled OnUserChanged commands. A paste is
 * applied to every source in the same way.
 */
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

namespace UI.BusinessLogic.DisplayProperties
{
    public class MultiTransformValue : TransformValue, IMultiValue
    {
        /// <summary>
        /// Source values, one per selected object; an IList is kept as given and any other sequence
        /// is listed once.
        /// </summary>
        private IList<TransformValue> _values;

        public Func<IMultiPanel> Panel { get; }

        public MultiTransformValue(IFacade facade, IEnumerable<TransformValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false, false)
        {
            Panel = panel;
            _values = valuesIn as IList<TransformValue> ?? valuesIn.ToList();
            var first = _values.FirstOrDefault();

            if (first == null)
                return;

            _labelFunc = () => first.Label;
            // Rotation is shown only if every source shows it; the field is read-only if any
            // source is read-only.
            ShowRotation = _values.All(v => v.ShowRotation);
            IsReadOnly = _values.Any(d => d._isReadOnly);

            Func<NTransform> updateDataSource = () =>
            {
                RepresentsDifferentValues = false;
                RepresentsDifferentValues2 = false;
                RepresentsDifferentValues3 = false;
                RepresentsDifferentValues4 = false;
                RepresentsDifferentValues5 = false;
                RepresentsDifferentValues6 = false;
                // All six flags are reset on each read. If some sources have no transform and
                // others do, all six start true, because the selection mixes set and unset
                // transforms. If every source is null, the flags stay false and null is returned
                // below.
                if (_values.Any(v => v.DataSource() == null))
                {
                    if (_values.Any(v => v.DataSource() != null))
                    {
                        RepresentsDifferentValues = RepresentsDifferentValues2 = RepresentsDifferentValues3 = RepresentsDifferentValues4 = RepresentsDifferentValues5 = RepresentsDifferentValues6 = true;
                    }
                }

                // The first non-null transform is the reference against which each source is
                // compared, component by component.
                var transform = _values.Select(v => v.DataSource?.Invoke()).FirstOrDefault(d => d != null);
                var xComp = transform?.GetTranslationX();
                var yComp = transform?.GetTranslationY();
                var zComp = transform?.GetTranslationZ();
                var rot = transform?.GetRotation();
                var x = rot?.rX;
                var y = rot?.rY;
                var z = rot?.rZ;
                // Hash sets collect only distinct exact values: X translations 1, 1, 2 give {1,
                // 2}. The flags below use a tolerance instead.
                var xValues = new HashSet<double>();
                var yValues = new HashSet<double>();
                var zValues = new HashSet<double>();
                var rotXValues = new HashSet<double>();
                var rotYValues = new HashSet<double>();
                var rotZValues = new HashSet<double>();
                foreach (var v in _values)
                {
                    // Null sources are skipped here; their effect on the flags was already applied
                    // above.
                    var val = v.DataSource();
                    if (val == null)
                        continue;

                    var valX = val.GetTranslationX();
                    var valY = val.GetTranslationY();
                    var valZ = val.GetTranslationZ();
                    var valRotX = val.GetRotation().rX;
                    var valRotY = val.GetRotation().rY;
                    var valRotZ = val.GetRotation().rZ;

                    xValues.Add(valX);
                    yValues.Add(valY);
                    zValues.Add(valZ);
                    rotXValues.Add(valRotX);
                    rotYValues.Add(valRotY);
                    rotZValues.Add(valRotZ);

                    // Once a flag turns true it stays true for the rest of the loop, so one
                    // differing source is enough.
                    if (!RepresentsDifferentValues)
                        RepresentsDifferentValues = !((double?)valX).IsEqualWithinTolerance(xComp);
                    if (!RepresentsDifferentValues2)
                        RepresentsDifferentValues2 = !((double?)valY).IsEqualWithinTolerance(yComp);
                    if (!RepresentsDifferentValues3)
                        RepresentsDifferentValues3 = !((double?)valZ).IsEqualWithinTolerance(zComp);
                    if (!RepresentsDifferentValues4)
                        RepresentsDifferentValues4 = !((double?)valRotX).IsEqualWithinTolerance(x);
                    if (!RepresentsDifferentValues5)
                        RepresentsDifferentValues5 = !((double?)valRotY).IsEqualWithinTolerance(y);
                    if (!RepresentsDifferentValues6)
                        RepresentsDifferentValues6 = !((double?)valRotZ).IsEqualWithinTolerance(z);
                }

                // A non-empty set means some source had a transform, so transform is non-null here
                // and MakeCopy can be called.
                if (xValues.Any())
                {
                    var t = transform.MakeCopy();
                    t.SetTranslationX(xValues.Define(dList => dList));
                    t.SetTranslationY(yValues.Define(dList => dList));
                    t.SetTranslationZ(zValues.Define(dList => dList));

                    // The rotation is read, its three parts are replaced, and it is written back
                    // as a whole.
                    var r = t.GetRotation();
                    r.rX = rotXValues.Define(dList => dList);
                    r.rY = rotYValues.Define(dList => dList);
                    r.rZ = rotZValues.Define(dList => dList);
                    t.SetRotation(r);
                    return t;
                }

                return null;
            };
            OnUserChanged = () =>
            {
                // Each source's own handler is called; sources with no handler, or whose handler
                // returns null, add nothing. The bundle uses the first command's Facade.
                var cmds = new List<ICommandBase>();
                foreach (var val in _values)
                {
                    var c = val.OnUserChanged?.Invoke();
                    if (c == null) continue;
                    cmds.Add(c);
                }

                if (!cmds.Any()) return null;
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(cmds[0].Facade, cmds, Panel(), null);
            };

            var cmdWhenChanged = _values.Select(v => v.CommandWhenChanged).ToList();
            // The combined command exists only when every source has a CommandWhenChanged.
            if (cmdWhenChanged.All(c => c != null))
                CommandWhenChanged = CreateMultiCommand(facade, panel, cmdWhenChanged);

            EnabledCheck = MultiHelperMethods.IsEnabled(_values);

            VisibilityCheck = MultiHelperMethods.IsVisible(_values);

            DataSource = updateDataSource;

            // DataSource must be assigned on the line above, because the initial display value is
            // computed from it here.
            DisplayValue = Converter.ToDisplay(DataSource());
        }

        private ICommandBase GetCommand()
        {
            // Uses the combined command when it exists and returns non-null; otherwise falls back
            // to OnUserChanged.
            return CommandWhenChanged?.Invoke(BuildingValue) ?? OnUserChanged();
        }

        public override string BindableText
        {
            get => base.BindableText;
            set
            {
                // Text is parsed as a length in the display units profile. On failure, the raw
                // text and the error are kept, the field is marked invalid, and nothing reaches
                // the sources.
                var parse = ArithmeticParser.ParseExpression(value, out var err, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (!parse.HasValue)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = err;
                    return;
                }

                // A null result from the entry check ends the edit without a command; otherwise
                // its X translation is the value written.
                var tr = CheckForValidEntry(parse.Value, true);
                if (tr == null)
                    return;

                double newVal = tr.Value.GetTranslationX();
                DisplayValue.Value.SetTranslationX(newVal);

                // Every source's display value receives the same X before the command is built.
                // The X flag is cleared because the objects now agree on it.
                _values.ForEach(p => p.DisplayValue?.Value.SetTranslationX(newVal));
                RepresentsDifferentValues = false;
                var cmd = GetCommand();
                if (cmd == null) return;
                // The description is updated before Run, so the command carries it when executed.
                UpdateCommandDescriptionIfNeeded(cmd);
                cmd.Run();
            }
        }

        public override string BindableText2
        {
            get => base.BindableText2;
            set
            {
                var parse = ArithmeticParser.ParseExpression(value, out var err, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (!parse.HasValue)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = err;
                    return;
                }

                // Same steps as the X field, for the Y translation and its flag.
                var tr = CheckForValidEntry(parse.Value, true, NVector3.Component._y);
                if (tr == null)
                    return;

                var newVal = tr.Value.GetTranslationY();
                DisplayValue.Value.SetTranslationY(newVal);

                _values.ForEach(p => p.DisplayValue?.Value.SetTranslationY(newVal));


                RepresentsDifferentValues2 = false;
                var cmd = GetCommand();
                if (cmd == null) return;
                UpdateCommandDescriptionIfNeeded(cmd);
                cmd.Run();
            }
        }

        public override string BindableText3
        {
            get => base.BindableText3;
            set
            {
                var parse = ArithmeticParser.ParseExpression(value, out var err, UnitType.Length,
                    DisplayFormatter.UnitsProfile);
                if (!parse.HasValue)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = err;
                    return;
                }

                // Same steps as the X field, for the Z translation and its flag.
                var tr = CheckForValidEntry(parse.Value, true, NVector3.Component._z);
                if (tr == null)
                    return;

                var newVal = tr.Value.GetTranslationZ();
                DisplayValue.Value.SetTranslationZ(newVal);

                _values.ForEach(p => p.DisplayValue?.Value.SetTranslationZ(newVal));

                RepresentsDifferentValues3 = false;
                var cmd = GetCommand();
                if (cmd == null) return;
                UpdateCommandDescriptionIfNeeded(cmd);
                cmd.Run();
            }
        }

        public override string BindableText4
        {
            get => base.BindableText4;
            set
            {
                var parse = ArithmeticParser.ParseExpression(value, out var err, UnitType.Angle,
                    DisplayFormatter.UnitsProfile);
                if (!parse.HasValue)
                {
                    _proposedValue4 = value;
                    DisplayValueIsInvalid4 = true;
                    InvalidValueText = err;
                    return;
                }

                // Rotation text parses as an angle, is wrapped in a DisplayAngle, and is converted
                // to building units before any check.
                var d = Converter.ToBuilding(new DisplayAngle((double)parse.Value, DisplayFormatter));

                foreach (var val in _values)
                {
                    // Each source checks the angle against its own transform for rX and takes the
                    // result. A null from any source ends the edit before this value is updated.
                    var v = val.CheckForValidEntry(d, false, NVector3.Component._none, NAngleVector.Component.rX);
                    if (v == null)
                        return;
                    val.DisplayValue.Value = v.Value;
                }

                // After the sources, the angle is checked against this value's own transform, the
                // rX flag is cleared, and UpdateValue receives both the display and building
                // forms.
                var tr = CheckForValidEntry(d, false, NVector3.Component._none, NAngleVector.Component.rX);
                RepresentsDifferentValues4 = false;
                UpdateValue(tr, Converter.ToBuilding(tr));
            }
        }

        public override string BindableText5
        {
            get => base.BindableText5;
            set
            {
                var parse = ArithmeticParser.ParseExpression(value, out var err, UnitType.Angle,
                    DisplayFormatter.UnitsProfile);
                if (!parse.HasValue)
                {
                    _proposedValue5 = value;
                    DisplayValueIsInvalid5 = true;
                    InvalidValueText = err;
                    return;
                }

                // Same steps as the rX field, for rY and its flag.
                var d = Converter.ToBuilding(new DisplayAngle((double)parse.Value, DisplayFormatter));
                foreach (var val in _values)
                {
                    var v = val.CheckForValidEntry(d, false, NVector3.Component._none, NAngleVector.Component.rY);
                    if (v == null)
                        return;
                    val.DisplayValue.Value = v.Value;
                }

                var tr = CheckForValidEntry(d, false, NVector3.Component._none, NAngleVector.Component.rY);
                RepresentsDifferentValues5 = false;
                UpdateValue(tr, Converter.ToBuilding(tr));
            }
        }

        public override string BindableText6
        {
            get => base.BindableText6;
            set
            {
                var parse = ArithmeticParser.ParseExpression(value, out var err, UnitType.Angle,
                    DisplayFormatter.UnitsProfile);
                if (!parse.HasValue)
                {
                    _proposedValue6 = value;
                    DisplayValueIsInvalid6 = true;
                    InvalidValueText = err;
                    return;
                }

                // Same steps as the rX field, for rZ and its flag.
                var d = Converter.ToBuilding(new DisplayAngle((double)parse.Value, DisplayFormatter));
                foreach (var val in _values)
                {
                    var v = val.CheckForValidEntry(d, false, NVector3.Component._none, NAngleVector.Component.rZ);
                    if (v == null)
                        return;
                    val.DisplayValue.Value = v.Value;
                }

                var tr = CheckForValidEntry(d, false, NVector3.Component._none, NAngleVector.Component.rZ);
                RepresentsDifferentValues6 = false;
                UpdateValue(tr, Converter.ToBuilding(tr));
            }
        }

        protected override void HandlePaste(double[] vals)
        {
            // The pasted numbers become one display transform plus its building form. Every source
            // takes the display transform before UpdateValue runs on this value.
            var output = GetBuildingAndDisplay(vals, out var building);

            foreach (var val in _values)
                val.DisplayValue.Value = output.Value;
            UpdateValue(output, building);
        }
    }
}
