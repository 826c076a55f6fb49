/*
 * Merges several angle-vector display properties into one editor for a multi-selection. The
 * constructor sets up delegates that each act on every wrapped value. The data source compares
 * each child's X, Y and Z with the first child and sets one "different values" flag per component.
 * The change handler gathers the children's commands into one panel command. Each text setter
 * parses the typed expression, writes the accepted component into this value and every child, then
 * builds and runs that command.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;


namespace UI.BusinessLogic.DisplayProperties
{
    public class MultiAngleVectorValue : AngleVectorValue, IMultiValue
    {
        #region Private Fields

        /// <summary>
        /// Holds the children that are edited together. If the caller already passed a list it is
        /// used as is; otherwise the input is copied once, so later reads do not re-run a query.
        /// </summary>
        private IList<AngleVectorValue> _values;

        #endregion


        #region Public Properties

        public Func<IMultiPanel> Panel { get; }

        #endregion


        #region Public Methods

        public MultiAngleVectorValue(IFacade facade, IEnumerable<AngleVectorValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel) : base(() => facade, null, DisplayPropertyTooltip.None)
        {
            Panel = panel;
            _values = valuesIn as IList<AngleVectorValue> ?? valuesIn.ToList();

            var first = _values.FirstOrDefault();
            // With no children the constructor stops here, so no data source, change handler,
            // checks or combined command are assigned.
            if (first == null)
                return;

            _labelFunc = () => first.Label;
            IsReadOnly = _values.Any(d => d._isReadOnly);

            Func<NAngleVector> dataSource = () =>
            {
                // The flags are reset on every read. If some children have no vector and others
                // do, all three components are marked different before any comparison. Each
                // child's DataSource may be invoked several times per read.
                RepresentsDifferentValuesX = RepresentsDifferentValuesY = RepresentsDifferentValuesZ = false;
                if (_values.Any(v => v.DataSource() == null))
                    if (_values.Any(v => v.DataSource() != null))
                        RepresentsDifferentValuesX = RepresentsDifferentValuesY = RepresentsDifferentValuesZ = true;

                var ret = first.DataSource();
                // The first child's vector is the reference; when it is null the merged value is
                // the default.
                if (ret == null)
                    return default;
                var one = ret.rX;
                var two = ret.rY;
                var thr = ret.rZ;

                var oneList = new HashSet<double>();
                var twoList = new HashSet<double>();
                var thrList = new HashSet<double>();

                foreach (var ds in _values)
                {
                    var test = ds.DataSource();
                    if (test == null)
                        continue;

                    var testOne = test.rX;
                    var testTwo = test.rY;
                    var testThr = test.rZ;

                    oneList.Add(testOne);
                    twoList.Add(testTwo);
                    thrList.Add(testThr);

                    // Once a flag is set it stays set. Example: rX values of 10, 10 and 20 give a
                    // reference of 10, so the third child sets the X flag and oneList holds {10,
                    // 20}. Comparison is within tolerance, but the sets hold exact values.
                    if (!RepresentsDifferentValuesX)
                        RepresentsDifferentValuesX = !testOne.IsEqualWithinTolerance(one);

                    if (!RepresentsDifferentValuesY)
                        RepresentsDifferentValuesY = !testTwo.IsEqualWithinTolerance(two);

                    if (!RepresentsDifferentValuesZ)
                        RepresentsDifferentValuesZ = !testThr.IsEqualWithinTolerance(thr);
                }

                if (oneList.Any())
                {
                    // Works on a copy of the reference vector so the first child's data is left
                    // alone; each component is then set from its set through Define.
                    var first = ret.MakeCopy();
                    first.rX = oneList.Define(x => x);
                    first.rY = twoList.Define(y => y);
                    first.rZ = thrList.Define(z => z);

                    return first;
                }

                return null;
            };

            // Asks each child for its command and drops nulls, returning null when none remain.
            // Otherwise panel refreshes are suppressed and one MultiPropertyPanelCommand is built
            // with the first command's facade.
            OnUserChanged = () =>
            {
                var commands = new List<ICommandBase>();

                foreach (var v in _values)
                {
                    var command = v.OnUserChanged();
                    if (command != null)
                        commands.Add(command);
                }

                if (!commands.Any())
                    return null;

                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel());
            };

            // A combined change command is made only when every child has one; otherwise
            // CommandWhenChanged stays unassigned.
            var allCommands = _values.Select(v => v.CommandWhenChanged).ToList();
            if (allCommands.All(c => c != null))
                CommandWhenChanged = CreateMultiCommand(facade, panel, allCommands);

            EnabledCheck = MultiHelperMethods.IsEnabled(_values);
            VisibilityCheck = MultiHelperMethods.IsVisible(_values);
            DataSource = dataSource;
        }

        #endregion




        #region DisplayProperty SetterGetter Overrides

        public override string BindableText
        {
            get => base.BindableText;
            set
            {
                // Parses the text as an angle expression in the current units profile. On failure
                // the raw text is kept, the first component is flagged invalid with the parser's
                // message, and no child changes.
                var expParsed = ArithmeticParser.ParseExpression(value, out var err, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (expParsed == null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = err;
                    return;
                }

                // A null result from the X check ends the edit without touching the children.
                var displayAngleVector = CheckForValidEntry(expParsed.Value, NAngleVector.Component.X);
                if (displayAngleVector == null)
                    return;
                DisplayValue.Value.rX = displayAngleVector.Value.rX;
                // Only rX is written to each child, so their Y and Z stay as they were. The X flag
                // is cleared because all children now agree.
                _values.ForEach(p => { p.DisplayValue.Value.rX = displayAngleVector.Value.rX;});
                RepresentsDifferentValuesX = false;
                var command = OnUserChanged();
                if (command != null)
                {
                    UpdateCommandDescriptionIfNeeded(command);
                    command.Run();
                }
            }
        }

        public override string BindableText2
        {
            get => base.BindableText2;
            set
            {
                // Follows the same flow as the X setter, for Y, with its own proposed text and
                // invalid flag.
                var expParsed = ArithmeticParser.ParseExpression(value, out var err, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (expParsed == null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = err;
                    return;
                }

                var displayAngleVector = CheckForValidEntry(expParsed.Value, NAngleVector.Component.Y);
                if (displayAngleVector == null)
                    return;
                DisplayValue.Value.rY = displayAngleVector.Value.rY;
                _values.ForEach(p => { p.DisplayValue.Value.rY = displayAngleVector.Value.rY;});
                RepresentsDifferentValuesY = false;
                var command = OnUserChanged();
                if (command != null)
                {
                    UpdateCommandDescriptionIfNeeded(command);
                    command.Run();
                }
            }
        }

        public override string BindableText3
        {
            get => base.BindableText3;
            set
            {
                // Follows the same flow as the X setter, for Z.
                var expParsed = ArithmeticParser.ParseExpression(value, out var err, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (expParsed == null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = err;
                    return;
                }

                var displayAngleVector = CheckForValidEntry(expParsed.Value, NAngleVector.Component.Z);
                if (displayAngleVector == null)
                    return;
                DisplayValue.Value.rZ = displayAngleVector.Value.rZ;
                _values.ForEach(p => { p.DisplayValue.Value.rZ = displayAngleVector.Value.rZ;});
                RepresentsDifferentValuesZ = false;
                var command = OnUserChanged();
                if (command != null)
                {
                    UpdateCommandDescriptionIfNeeded(command);
                    command.Run();
                }
            }
        }


        #endregion

        #region Protected Methods

        protected override void HandlePaste(double[] vals)
        {
            // The pasted numbers become one display value, which is assigned to every child before
            // UpdateValue applies it.
            var disp = GetDisplayAndBuilding(vals, out var building);
            foreach (var i in _values)
            {
                i.DisplayValue.Value = disp.Value;
            }
            UpdateValue(disp, building);
        }
        #endregion
    }
}
