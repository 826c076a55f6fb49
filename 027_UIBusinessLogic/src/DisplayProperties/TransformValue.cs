/*
 * Edits a transform as six text fields: BindableText to BindableText3 are X/Y/Z translation in
 * length units, and BindableText4 to 6 are rotations about X/Y/Z in angle units. Each field has
 * its own focus flag, rejected text, invalid flag and mixed-values flag. Field one uses the base
 * HasFocus, DisplayValueIsInvalid and RepresentsDifferentValues, and all six share one
 * InvalidValueText. A setter parses its text, CheckForValidEntry builds a copy of the current
 * transform with that one component replaced, the copy is converted to building form and checked
 * by ValidChange, and then UpdateValue commits it. Copy and paste move three or six numbers
 * through GetCurrentRawValues and HandlePaste.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    public class TransformValue : VectorValue<NTransform, DisplayTransform>
    {
        #region Constructors ----------------------------------
        public TransformValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool showRotation, bool readOnly = false)
            : base(facade, label, tooltip, readOnly)
        {
            ShowRotation = showRotation;
        }
        #endregion

        #region Variables ---------------------------------------
        /// <summary>
        /// Rejected text for each of the six fields, numbered like BindableText through
        /// BindableText6. Each is shown only while that field's invalid flag is set.
        /// </summary>
        protected string _proposedValue1  = null;
        protected string _proposedValue2 = null;
        protected string _proposedValue3 = null;
        protected string _proposedValue4 = null;
        protected string _proposedValue5 = null;
        protected string _proposedValue6 = null;

        /// <summary>
        /// Focus flags for the six fields; _hasFocus1 backs the overridden HasFocus.
        /// </summary>
        private bool _hasFocus1;
        private bool _hasFocus2;
        private bool _hasFocus3;
        private bool _hasFocus4;
        private bool _hasFocus5;
        private bool _hasFocus6;
        /// <summary>
        /// Invalid flags for fields two to six; field one uses the base DisplayValueIsInvalid.
        /// </summary>
        private bool _isInvalidValue2;
        private bool _isInvalidValue3;
        private bool _isInvalidValue4;
        private bool _isInvalidValue5;
        private bool _isInvalidValue6;
        #endregion

        #region Properties ------------------------------------

        #region Focus Properties ------------------------------
        /// <summary>
        /// Focus for field one (X translation). As in the other fields, a focus change drops
        /// rejected text and refreshes the text binding.
        /// </summary>
        public override bool HasFocus
        {
            get => _hasFocus1;
            set
            {
                if (_hasFocus1 == value) { return; }

                _hasFocus1 = value;
                _proposedValue1 = null;
                DisplayValueIsInvalid = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus));
                RaisePropertyChanged(nameof(BindableText));
            }
        }
        /// <summary>
        /// Each remaining focus setter resets only its own field. However, every one clears the
        /// shared InvalidValueText, so focusing any field removes the message even if another field
        /// is still flagged invalid.
        /// </summary>
        public bool HasFocus2
        {
            get => _hasFocus2;
            set
            {
                if (_hasFocus2 == value) { return; }

                _hasFocus2 = value;
                _proposedValue2 = null;
                DisplayValueIsInvalid2 = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus2));
                RaisePropertyChanged(nameof(BindableText2));
            }
        }
        public bool HasFocus3
        {
            get => _hasFocus3;
            set
            {
                if (_hasFocus3 == value) { return; }

                _hasFocus3 = value;
                _proposedValue3 = null;
                DisplayValueIsInvalid3 = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus3));
                RaisePropertyChanged(nameof(BindableText3));
            }
        }
        public bool HasFocus4
        {
            get => _hasFocus4;
            set
            {
                if (value == _hasFocus4)
                {
                    return;
                }

                _hasFocus4 = value;
                _proposedValue4 = null;
                DisplayValueIsInvalid4 = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus4));
                RaisePropertyChanged(nameof(BindableText4));
            }
        }
        public bool HasFocus5
        {
            get => _hasFocus5;
            set
            {
                if (value == _hasFocus5)
                {
                    return;
                }

                _hasFocus5 = value;
                _proposedValue5 = null;
                DisplayValueIsInvalid5 = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus5));
                RaisePropertyChanged(nameof(BindableText5));
            }
        }
        public bool HasFocus6
        {
            get => _hasFocus6;
            set
            {
                if (value == _hasFocus6)
                {
                    return;
                }

                _hasFocus6 = value;
                _proposedValue6 = null;
                DisplayValueIsInvalid6 = false;
                InvalidValueText = null;

                // Tell binding to refresh text
                RaisePropertyChanged(nameof(HasFocus6));
                RaisePropertyChanged(nameof(BindableText6));
            }
        }
        #endregion

        #region Invalid Value Properties -----------------------
        /// <summary>
        /// Raises a notification only when the flag actually changes; the same pattern holds for
        /// fields three to six.
        /// </summary>
        public bool DisplayValueIsInvalid2
        {
            get => _isInvalidValue2;
            set
            {
                if (value != _isInvalidValue2)
                {
                    _isInvalidValue2 = value;

                    // Tell binding to refresh displaytext
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid2));
                }
            }
        }
        public bool DisplayValueIsInvalid3
        {
            get => _isInvalidValue3;
            set
            {
                if (value != _isInvalidValue3)
                {
                    _isInvalidValue3 = value;

                    // Tell binding to refresh displaytext
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid3));
                }
            }
        }
        public bool DisplayValueIsInvalid4
        {
            get => _isInvalidValue4;
            set
            {
                if (value != _isInvalidValue4)
                {
                    _isInvalidValue4 = value;

                    // Tell binding to refresh displaytext
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid4));
                }
            }
        }
        public bool DisplayValueIsInvalid5
        {
            get => _isInvalidValue5;
            set
            {
                if (value != _isInvalidValue5)
                {
                    _isInvalidValue5 = value;

                    // Tell binding to refresh displaytext
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid5));
                }
            }
        }
        public bool DisplayValueIsInvalid6
        {
            get => _isInvalidValue6;
            set
            {
                if (value != _isInvalidValue6)
                {
                    _isInvalidValue6 = value;

                    // Tell binding to refresh displaytext
                    RaisePropertyChanged(nameof(DisplayValueIsInvalid6));
                }
            }
        }
        #endregion

        #region public properties -----------------------------
        /// <summary>
        /// Yields null when the display transform holds no value; otherwise it converts the whole
        /// display transform through Converter.
        /// </summary>
        public override NTransform BuildingValue => DisplayValue.Value == null ? null : Converter.ToBuilding(DisplayValue);

        /// <summary>
        /// All six texts read from this one transform, so every text binding is refreshed whenever
        /// it is replaced.
        /// </summary>
        public override DisplayTransform DisplayValue
        {
            get => _displayValue;
            protected set
            {
                _displayValue = value;
                // Tell binding to refresh displaytext
                RaisePropertyChanged(nameof(BindableText));
                RaisePropertyChanged(nameof(BindableText2));
                RaisePropertyChanged(nameof(BindableText3));
                RaisePropertyChanged(nameof(BindableText4));
                RaisePropertyChanged(nameof(BindableText5));
                RaisePropertyChanged(nameof(BindableText6));
            }
        }

        /// <summary>
        /// Mixed-selection flags for fields two to six. CheckForValidEntry and GetCurrentRawValues
        /// read them, and the watermark switches to the multiple-values text while one is set.
        /// </summary>
        public bool RepresentsDifferentValues2 { get; set; }

        public virtual string WatermarkText2 => RepresentsDifferentValues2 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

        public bool RepresentsDifferentValues3 { get; set; }

        public virtual string WatermarkText3 => RepresentsDifferentValues3 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

        public bool RepresentsDifferentValues4 { get; set; }

        public virtual string WatermarkText4 => RepresentsDifferentValues4 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

        public bool RepresentsDifferentValues5 { get; set; }
        public virtual string WatermarkText5 => RepresentsDifferentValues5 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

        public bool RepresentsDifferentValues6 { get; set; }
        public virtual string WatermarkText6 => RepresentsDifferentValues6 ? DisplayProperty.MultipleWatermark : DisplayTypeBase.NullText;

        public override string BindableText
        {
            // Same order as the other fields. While focused, the raw X translation is shown as
            // stored; otherwise the formatted DisplayValueX is shown.
            get => RepresentsDifferentValues ?
                (HasFocus ? DataValue<NTransform>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
                (DisplayValueIsInvalid ? _proposedValue1 :
                (HasFocus ? RawValueString(DisplayValue.Value?.GetTranslationX()) : DisplayValue.DisplayValueX));
            set
            {
                // Translation fields parse with length units; a null result means the expression
                // failed, and partialParseError carries the reason.
                var val = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Length, DisplayFormatter.UnitsProfile);

                if (val == null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    InvalidValueText = partialParseError;
                    return;
                }

                // A null result means the entry equals the current value with nothing pending. The
                // setter then leaves without touching any flag or error text.
                var displayTransform = CheckForValidEntry(val.Value, true, NVector3.Component.X, NAngleVector.Component.None);

                if (displayTransform == null)
                {
                    return;
                }

                // The full candidate transform, not just the edited number, is converted and
                // passed to ValidChange.
                var buildingTransform = Converter.ToBuilding(displayTransform);

                InvalidValueText = ValidChange?.Invoke(buildingTransform);

                if (InvalidValueText != null)
                {
                    _proposedValue1 = value;
                    DisplayValueIsInvalid = true;
                    return;
                }

                DisplayValueIsInvalid = false;
                UpdateValue(displayTransform, buildingTransform);
            }
        }

        public override string BindableText2
        {
            get => RepresentsDifferentValues2 ?
                (HasFocus2 ? DataValue<NTransform>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
                (DisplayValueIsInvalid2 ? _proposedValue2 :
                (HasFocus2 ? RawValueString(DisplayValue.Value?.GetTranslationY()) : DisplayValue.DisplayValueY));
            set
            {
                var val = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (val == null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    InvalidValueText = partialParseError;
                    return;
                }

                var displayTransform = CheckForValidEntry(val.Value, true, NVector3.Component.Y, NAngleVector.Component.None);

                if (displayTransform == null)
                {
                    return;
                }

                var buildingTransform = Converter.ToBuilding(displayTransform);

                InvalidValueText = ValidChange?.Invoke(buildingTransform);
                if (InvalidValueText != null)
                {
                    _proposedValue2 = value;
                    DisplayValueIsInvalid2 = true;
                    return;
                }

                DisplayValueIsInvalid2 = false;
                UpdateValue(displayTransform, buildingTransform);
            }
        }

        public override string BindableText3
        {
            get => RepresentsDifferentValues3 ?
            (HasFocus3 ? DataValue<NTransform>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
            (DisplayValueIsInvalid3 ? _proposedValue3 :
            (HasFocus3 ? RawValueString(DisplayValue.Value?.GetTranslationZ()) : DisplayValue.DisplayValueZ));
            set
            {
                var val = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Length, DisplayFormatter.UnitsProfile);
                if (val == null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    InvalidValueText = partialParseError;
                    return;
                }

                var displayTransform = CheckForValidEntry(val.Value, true, NVector3.Component.Z, NAngleVector.Component.None);

                if (displayTransform == null)
                {
                    return;
                }

                var buildingTransform = Converter.ToBuilding(displayTransform);

                InvalidValueText = ValidChange?.Invoke(buildingTransform);
                if (InvalidValueText != null)
                {
                    _proposedValue3 = value;
                    DisplayValueIsInvalid3 = true;
                    return;
                }

                DisplayValueIsInvalid3 = false;
                UpdateValue(displayTransform, buildingTransform);
            }
        }

        public virtual string BindableText4
        {
            // Rotations are stored in building angle units. While focused, the stored angle is
            // converted to display units for raw editing; unfocused, DisplayValueFixedAngleRx
            // formats it through Converter.
            get => RepresentsDifferentValues4 ?
                (HasFocus4 ? DataValue<NTransform>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
                (DisplayValueIsInvalid4 ? _proposedValue4 :
                (HasFocus4 ? RawValueString(Converter.ToDisplayAngle(DisplayValue.Value?.GetRotation().rX).Value) : DisplayValue.DisplayValueFixedAngleRx(Converter)));
            set
            {
                // Rotation fields parse with angle units instead of length units.
                var angParse = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (angParse == null)
                {
                    _proposedValue4 = value;
                    DisplayValueIsInvalid4 = true;
                    InvalidValueText = partialParseError;
                    return;
                }


                // The getters show translations as stored but convert rotations, so translations
                // sit in display units and rotations in building units. The parsed angle is
                // therefore converted to building units before it is written into the candidate.
                double val = Converter.ToBuilding(new DisplayAngle(angParse.Value, DisplayFormatter));

                var displayTransform = CheckForValidEntry(val, false, NVector3.Component.None, NAngleVector.Component.RX);
                if (displayTransform == null)
                {
                    return;
                }

                var buildingTransform = Converter.ToBuilding(displayTransform);

                InvalidValueText = ValidChange?.Invoke(buildingTransform);
                if (InvalidValueText != null)
                {
                    _proposedValue4 = value;
                    DisplayValueIsInvalid4 = true;
                    return;
                }

                DisplayValueIsInvalid4 = false;
                UpdateValue(displayTransform, buildingTransform);
            }
        }

        public virtual string BindableText5
        {
            get => RepresentsDifferentValues5 ?
                (HasFocus5 ? DataValue<NTransform>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
                (DisplayValueIsInvalid5 ? _proposedValue5 : 
                (HasFocus5 ? RawValueString(Converter.ToDisplayAngle(DisplayValue.Value?.GetRotation().rY).Value) : DisplayValue.DisplayValueFixedAngleRy(Converter)));
            set
            {
                var angParse = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (angParse == null)
                {
                    _proposedValue5 = value;
                    DisplayValueIsInvalid5 = true;
                    InvalidValueText = partialParseError;
                    return;
                }

                var val = Converter.ToBuilding(new DisplayAngle(angParse.Value, DisplayFormatter));

                var displayTransform = CheckForValidEntry(val, false, NVector3.Component.None, NAngleVector.Component.RY);
                if (displayTransform == null)
                {
                    return;
                }

                var buildingTransform = Converter.ToBuilding(displayTransform);

                InvalidValueText = ValidChange?.Invoke(buildingTransform);
                if (InvalidValueText != null)
                {
                    _proposedValue5 = value;
                    DisplayValueIsInvalid5 = true;
                    return;
                }

                DisplayValueIsInvalid5 = false;
                UpdateValue(displayTransform, buildingTransform);
            }
        }

        public virtual string BindableText6
        {
            get => RepresentsDifferentValues6 ?
                (HasFocus6 ? DataValue<NTransform>.MultipleValuesText : DisplayProperty.MultipleWatermark) :
                (DisplayValueIsInvalid6 ? _proposedValue6 :
                (HasFocus6 ? RawValueString(Converter.ToDisplayAngle(DisplayValue.Value?.GetRotation().rZ).Value) : DisplayValue.DisplayValueFixedAngleRz(Converter)));
            set
            {
                var angParse = ArithmeticParser.ParseExpression(value, out var partialParseError, UnitType.Angle, DisplayFormatter.UnitsProfile);
                if (angParse == null)
                {
                    _proposedValue6 = value;
                    DisplayValueIsInvalid6 = true;
                    InvalidValueText = partialParseError;
                    return;
                }

                var val = Converter.ToBuilding(new DisplayAngle(angParse.Value, DisplayFormatter));

                var displayTransform = CheckForValidEntry(val, false, NVector3.Component.None, NAngleVector.Component.RZ);
                if (displayTransform == null)
                {
                    return;
                }

                var buildingTransform = Converter.ToBuilding(displayTransform);

                InvalidValueText = ValidChange?.Invoke(buildingTransform);
                if (InvalidValueText != null)
                {
                    _proposedValue6 = value;
                    DisplayValueIsInvalid6 = true;
                    return;
                }

                DisplayValueIsInvalid6 = false;
                UpdateValue(displayTransform, buildingTransform);
            }
        }

        #endregion

        #region Datafields ------------------------------------
        /// <summary>
        /// Decides whether copying yields six values and whether a six-value paste sets the
        /// rotation; this class sets it only in the constructor.
        /// </summary>
        public bool ShowRotation { get; protected set; }
        #endregion

        #endregion

        #region Methods ---------------------------------------
        /// <summary>
        /// The converted data-source value goes through the DisplayValue setter, which refreshes
        /// all six texts at once.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();
            var val = DataSource();
            DisplayValue = Converter.ToDisplay(val);
        }

        /// <summary>
        /// After the base handling, the three rotation texts are re-raised, since their formatting
        /// depends on the angle conversion.
        /// </summary>
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(BindableText4));
            RaisePropertyChanged(nameof(BindableText5));
            RaisePropertyChanged(nameof(BindableText6));
        }

        /// <summary>
        /// Builds a candidate transform from the current one with a single component replaced.
        /// isTranslationChange picks whether transComponent or angComponent is used, and a
        /// component outside X/Y/Z or RX/RY/RZ makes the switch throw ArgumentException. Example:
        /// translation (1,2,3) with X entered as 5 gives translation (5,2,3) and the same rotation.
        /// Entering X as 1, with no mixed or invalid flags, returns null.
        /// </summary>
        public DisplayTransform CheckForValidEntry(double parsedValue, bool isTranslationChange, NVector3.Component transComponent = NVector3.Component.X, NAngleVector.Component angComponent = NAngleVector.Component.None)
        {
            double oldValue;
            bool differentValues;

            NTransform bldg;

            if (isTranslationChange)
            {
                // Translation path: a fresh transform is made from the current rotation angles,
                // then given the edited translation vector.
                var vector =  DisplayValue.Value.GetTranslation();
                vector = vector.SetComponent(transComponent, parsedValue);
                var k = DisplayValue.Value.GetRotation();
                bldg = new NTransform(k.rX, k.rY, k.rZ);
                bldg.SetTranslation(ref vector);
                switch (transComponent)
                {
                    case NVector3.Component.X:
                        differentValues = RepresentsDifferentValues;
                        // When the field is mixed, oldValue is NaN, which never compares equal, so
                        // a mixed field is never treated as unchanged.
                        oldValue = RepresentsDifferentValues ? double.NaN : DisplayValue.Value.GetTranslationX();
                        break;
                    case NVector3.Component.Y:
                        differentValues = RepresentsDifferentValues2;
                        oldValue = RepresentsDifferentValues2 ? double.NaN : DisplayValue.Value.GetTranslationY();
                        break;
                    case NVector3.Component.Z:
                        differentValues = RepresentsDifferentValues3;
                        oldValue = RepresentsDifferentValues3 ? double.NaN : DisplayValue.Value.GetTranslationZ();
                        break;
                    default:
                        throw new ArgumentException();
                }
            }
            else
            {
                var vector = DisplayValue.Value.GetRotation();
                vector.SetComponent(angComponent, parsedValue);
                bldg = new NTransform(vector.rX, vector.rY, vector.rZ);
                // NTransform is a reference type (BuildingValue returns null for it), so t is the
                // same object as bldg. Setting the translation through t also sets it on the
                // returned candidate.
                NTransform t = bldg;
                var vector2 = DisplayValue.Value.GetTranslation();
                t.SetTranslation(ref vector2);
                switch (angComponent)
                {
                    case NAngleVector.Component.RX:
                        differentValues = RepresentsDifferentValues4;
                        oldValue = RepresentsDifferentValues4 ? double.NaN : DisplayValue.Value.GetRotation().rX;
                        break;
                    case NAngleVector.Component.RY:
                        differentValues = RepresentsDifferentValues5;
                        oldValue = RepresentsDifferentValues5 ? double.NaN : DisplayValue.Value.GetRotation().rY;
                        break;
                    case NAngleVector.Component.RZ:
                        differentValues = RepresentsDifferentValues6;
                        oldValue = RepresentsDifferentValues6 ? double.NaN : DisplayValue.Value.GetRotation().rZ;
                        break;
                    default:
                        throw new ArgumentException();
                }
            }

            // Returns null only when this field is not mixed, none of the six fields is flagged
            // invalid, and the number equals the old one. Any pending invalid flag forces a
            // candidate, so re-entering a value still clears the error.
            if (!differentValues && !DisplayValueIsInvalid && !DisplayValueIsInvalid2 && !DisplayValueIsInvalid3 && !DisplayValueIsInvalid4 && !DisplayValueIsInvalid5 && !DisplayValueIsInvalid6 && parsedValue == oldValue)
            {
                return null;
            }

            return new DisplayTransform(bldg, DisplayFormatter);
        }
        /// <summary>
        /// A paste must hold exactly three numbers (translation) or six (translation then
        /// rotation).
        /// </summary>
        protected override int[] AcceptableNumberOfClipboardElementsForPaste => new int[] { 3, 6 };

        /// <summary>
        /// Returns null if any field is mixed or no transform exists. Otherwise it returns the
        /// translation as stored, plus, when ShowRotation is set, the three angles converted to
        /// display units; for example, {x, y, z} or {x, y, z, rx, ry, rz}.
        /// </summary>
        protected override double[] GetCurrentRawValues()
        {
            if (RepresentsDifferentValues || RepresentsDifferentValues2 || RepresentsDifferentValues3 || RepresentsDifferentValues4 || RepresentsDifferentValues5 || RepresentsDifferentValues6)
            {
                return null;
            }

            var nTransform = DisplayValue.Value;
            if (nTransform == null)
            {
                return null;
            }

            var trans = nTransform.GetTranslation();
            if (!ShowRotation)
            {
                return new double[] { trans.x, trans.y, trans.z };
            }
            var rot = nTransform.GetRotation();
            var rx = Converter.ToDisplayAngle(rot.rX).Value.Value;
            var ry = Converter.ToDisplayAngle(rot.rY).Value.Value;
            var rz = Converter.ToDisplayAngle(rot.rZ).Value.Value;
            return new double[] { trans.x, trans.y, trans.z, rx, ry, rz };
        }

        /// <summary>
        /// Pasted values skip ValidChange and CheckForValidEntry and go straight to UpdateValue.
        /// </summary>
        protected override void HandlePaste(double[] vals)
        {
            var displayTransform = GetBuildingAndDisplay(vals, out var bldg);

            UpdateValue(displayTransform, bldg);
        }

        /// <summary>
        /// The first three values are always the translation. With rotation hidden or fewer than
        /// six values, the current transform is copied and only its translation replaced, so the
        /// existing rotation is kept. Otherwise a new transform is built, and values four to six
        /// are read as display angles and converted to building units. Example: {1,2,3} keeps the
        /// current rotation with translation (1,2,3).
        /// </summary>
        protected DisplayTransform GetBuildingAndDisplay(double[] vals, out NTransform bldg)
        {
            var trans = new NVector3(vals[0], vals[1], vals[2]);
            NTransform newValue;
            if (!ShowRotation || vals.Length < 6)
            {
                newValue = new NTransform(DisplayValue.Value);
                newValue.SetTranslation(ref trans);
            }
            else
            {
                newValue = new NTransform(trans);
                var rx = new DisplayAngle(vals[3], Converter.DisplayFormatter);
                var ry = new DisplayAngle(vals[4], Converter.DisplayFormatter);
                var rz = new DisplayAngle(vals[5], Converter.DisplayFormatter);
                var rxD = Converter.ToBuilding(rx);
                var ryD = Converter.ToBuilding(ry);
                var rzD = Converter.ToBuilding(rz);
                newValue.SetRotation(new NAngleVector(rxD, ryD, rzD));
            }

            // The building value is derived from the same display transform that is returned, so
            // both sides describe one value.
            var displayTransform = new DisplayTransform(newValue, Converter.DisplayFormatter);
            bldg = Converter.ToBuilding(displayTransform);
            return displayTransform;
        }
        #endregion
    }
}
