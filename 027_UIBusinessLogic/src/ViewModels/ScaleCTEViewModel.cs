/*
 * Drives a dialog that computes an instrument scale factor from thermal expansion: 1 minus the
 * material's CTE times the gap between the measurement and reference temperatures. The material,
 * the two temperatures and the custom CTE live in private fields. The display values read these
 * fields, and edits change them through SetPropertyOrFieldCommand by field name. An
 * OperationGrouper refreshes the computed scale and CTE displays. Apply runs a scale command on
 * the instrument, copies the inputs into the instrument view model's CalculatorSetting and accepts
 * the group as one operation. Cancel puts back the earlier setting object and cancels the grouped
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
    public class ScaleCTEViewModel : ViewBoss
    {
        /// <summary>
        /// Instrument view model whose toy receives the scale and whose CalculatorSetting stores
        /// the inputs; set to null when the window closes.
        /// </summary>
        private InstrumentToyViewModel _vm;
        /// <summary>
        /// Defaults apply only when the instrument has no saved CalculatorSetting; otherwise the
        /// constructor overwrites all four fields.
        /// </summary>
        private Materials _selectedMaterial = Materials.SteelAlloyA36;
        private double _referenceTemperature = 68;
        private double _actualTemperature = 68;
        /// <summary>
        /// Read only while the selected material is Custom.
        /// </summary>
        private double _customCte = 0.000001;
        /// <summary>
        /// Setting object the instrument held when the dialog opened, possibly null; Cancel
        /// restores this same reference, so a setting created by the constructor is dropped again.
        /// </summary>
        private readonly ScaleCalculatorSetting _previousScaleSetting;
        private readonly OperationGrouper _operationGrouper;
        private SelectableValue<Materials> _materialsDisplay;
        private TemperatureValue _referenceTemperatureDisplay;
        private TemperatureValue _actualTemperatureDisplay;
        private UnitlessValue _scaleFactorDisplay;
        private UnitlessValue _selectedMaterialCTE;

        public override string Title => PropertyStrings.Scale_Factor_Calculator;

        /// <summary>
        /// CTE per material, read by both the scale calculation and the CTE display. Custom maps to
        /// 0 but is never looked up, since both readers take _customCte for Custom. A Materials
        /// value missing here would make those lookups throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Materials, double> MaterialsCTE = new()
        {
            {Materials.Custom, 0},
            {Materials.AluminumAlloy356Pt0, 11.9E-6},
            {Materials.AluminumAlloy1100, 13.1E-6},
            {Materials.AluminumAlloy2011, 12.8E-6},
            {Materials.AluminumAlloy2024, 12.7E-6},
            {Materials.AluminumAlloy5086, 13.2E-6},
            {Materials.AluminumAlloy6061, 13.1E-6},
            {Materials.AluminumAlloy7075, 13E-6},
            {Materials.CastAluminum, 13.3E-6},
            {Materials.CastIron, 6.7E-6},
            {Materials.Concrete, 5.5E-6},
            {Materials.CopperC11000, 9.4E-6},
            {Materials.CopperC17200, 9.3E-6},
            {Materials.CopperC22000, 10.2E-6},
            {Materials.CopperC23000, 10.4E-6},
            {Materials.CopperC26000, 11.1E-6},
            {Materials.CopperC27000, 11.3E-6},
            {Materials.CopperC36000, 11.4E-6},
            {Materials.CopperC51000, 9.9E-6},
            {Materials.CopperC62300, 9.0E-6},
            {Materials.CopperC71500, 9.0E-6},
            {Materials.CopperC93200, 10E-6},
            {Materials.Fiberglass, 7E-6},
            {Materials.Glass, 44E-6},
            {Materials.Granite, 4E-6},
            {Materials.GraphiteAeroCarbonFiber, 0.5E-6},
            {Materials.GraphiteCommCarbonFiber, 1.5E-6},
            {Materials.Inconel625, 7.1E-6},
            {Materials.Inconel718, 7.2E-6},
            {Materials.Invar, 1.0E-6},
            {Materials.Kirksite, 15.4E-6},
            {Materials.Kovar, 2.8E-6},
            {Materials.MagnesiumAlloyAz31B, 14.4E-6},
            {Materials.MonelAlloy, 7.7E-6},
            {Materials.Nickel200, 7.4E-6},
            {Materials.Nylon, 45E-6},
            {Materials.PhosphorBronzeColdRolled, 9.9E-6},
            {Materials.PhosphorBronzeSpringTemper, 10.2E-6},
            {Materials.Polystyrene, 40E-6},
            {Materials.Ren350Blue, 41.7E-6},
            {Materials.Ren450Brown, 36E-6},
            {Materials.Ren460Brown, 29.9E-6},
            {Materials.Ren470LtGray, 22.7E-6},
            {Materials.Ren540LtGray, 23E-6},
            {Materials.Ren550Cream, 27.5E-6},
            {Materials.Ren560White, 15.9E-6},
            {Materials.Rubber, 90E-6},
            {Materials.StainlessAlloy304, 9.6E-6},
            {Materials.StainlessAlloy316, 8.8E-6},
            {Materials.StainlessAlloy405, 6.0E-6},
            {Materials.StainlessAlloy440A, 5.7E-6},
            {Materials.StainlessAlloy177Ph, 6.1E-6},
            {Materials.SteelAlloyA36, 6.5E-6},
            {Materials.SteelAlloy1020, 6.5E-6},
            {Materials.SteelAlloy1040, 6.3E-6},
            {Materials.SteelAlloy4140, 6.8E-6},
            {Materials.SteelAlloy4340, 6.8E-6},
            {Materials.Timber, 2.1E-6},
            {Materials.TitaniumAlloyPure, 4.8E-6},
            {Materials.TitaniumAlloyTi5Al25Sn, 5.2E-6},
            {Materials.TitaniumAlloyTi6Al4V, 4.8E-6},
            {Materials.TitaniumAlloyTi8Mn, 6.0E-6},
            {Materials.YellowBrass, 11.3E-6},
            {Materials.ZerodurEc2, 0.05E-6},
            {Materials.Zinc, 15E-6}
        };

        public ScaleCTEViewModel(IFacade facade, InstrumentToyViewModel vm) : base(new WindowParameters(null, true, null, true, true), null, true, true, true, false, facade)
        {
            _vm = vm;
            _previousScaleSetting = vm.CalculatorSetting;
            // The callback refreshes the two computed displays, scale factor and CTE, which have
            // no data of their own and must be re-read after any input field changes.
            _operationGrouper = OperationGrouper.CaptureAllCommands(Facade, () =>
            {
                Facade.RequestRefresh(ScaleFactorDisplay);
                Facade.RequestRefresh(SelectedMaterialCTE);
            });

            // Copy the saved inputs so reopening the dialog shows the last applied values;
            // otherwise give the instrument an empty setting for Apply to fill in.
            if (vm.CalculatorSetting is not null)
            {
                _selectedMaterial = vm.CalculatorSetting.CTEMaterial;
                _referenceTemperature = vm.CalculatorSetting.ReferenceTemperature;
                _actualTemperature = vm.CalculatorSetting.ActualTemperature;
                _customCte = vm.CalculatorSetting.CustomCte;
            }
            else
            {
                // Apply writes into _vm.CalculatorSetting without a null check, so a setting has
                // to exist from here on.
                vm.CalculatorSetting = new ScaleCalculatorSetting();
            }
        }

        public SelectableValue<Materials> MaterialsDisplayDisplay
        {
            get
            {
                if (_materialsDisplay == null)
                {
                    // Every Materials value is offered, Custom included, in enum order; the list
                    // is built once and returned by the items callback each time.
                    var materialTypes = Enum.GetValues(typeof(Materials)).OfType<Materials>().ToList();
                    _materialsDisplay = new SelectableValue<Materials>(false, () =>
                        {
                            return materialTypes;
                        }, () => _selectedMaterial, () => PropertyStrings.Material, DisplayPropertyTooltip.None)
                    {
                        OnUserChanged = () =>
                        {
                            // The choice is applied as a command that sets _selectedMaterial by
                            // name through the Facade rather than by direct assignment.
                            return new SetPropertyOrFieldCommand(Facade, this, nameof(_selectedMaterial), _materialsDisplay.BuildingValue);
                        },
                        NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
                    };
                }
                return _materialsDisplay;
            }
        }

        public TemperatureValue ReferenceTemperatureDisplay
        {
            get
            {
                // Built lazily once; DataSource reads the field, and each user edit becomes a
                // command that sets _referenceTemperature from the display's BuildingValue.
                _referenceTemperatureDisplay ??= new TemperatureValue(() => Facade, () => PropertyStrings.Reference_Temperature, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _referenceTemperature,
                    CommandWhenChanged = (double value) =>
                    {
                        return new SetPropertyOrFieldCommand(Facade, this, nameof(_referenceTemperature), _referenceTemperatureDisplay.BuildingValue);
                    }
                };
                return _referenceTemperatureDisplay;
            }
        }

        public TemperatureValue ActualTemperatureDisplay
        {
            get
            {
                // Same lazy pattern as ReferenceTemperatureDisplay, feeding _actualTemperature.
                _actualTemperatureDisplay ??= new TemperatureValue(() => Facade, () => Strings.Measurement_Temperature, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _actualTemperature,
                    CommandWhenChanged = (double value) =>
                    {
                        return new SetPropertyOrFieldCommand(Facade, this, nameof(_actualTemperature), _actualTemperatureDisplay.BuildingValue);
                    }
                };
                return _actualTemperatureDisplay;
            }
        }

        public UnitlessValue ScaleFactorDisplay
        {
            get
            {
                // Read-only: the value is recomputed by CalculateScaleFactor on every read. Apply
                // reads _scaleFactorDisplay directly, so this getter must have run, through the
                // view binding or the grouper refresh, before Apply.
                _scaleFactorDisplay ??= new UnitlessValue(() => Facade, () => PropertyStrings.Calculated_Scale)
                {
                    DataSource = CalculateScaleFactor,
                };
                return _scaleFactorDisplay;
            }
        }

        public UnitlessValue SelectedMaterialCTE
        {
            get
            {
                // Editable only when Custom is selected; otherwise it shows the table value. The
                // stored CTE is per building temperature degree and is shown per display degree.
                _selectedMaterialCTE ??= new UnitlessValue(() => Facade, () => Strings.Cte_, lengthPrecision: 8)
                {
                    EnabledCheck = () => _selectedMaterial == Materials.Custom,
                    DataSource = () =>
                    {
                        var selectedMaterialCTE = _selectedMaterial == Materials.Custom ? _customCte : MaterialsCTE[_selectedMaterial];
                        var buildingConverter = Facade.Building.Converter.BuildingUnits.TemperatureUnits;
                        var displayConverter = Facade.Building.Converter.DisplayFormatter.TemperatureUnits;
                        var temperatureMultiple = UnitOfTemperature.Convert(1, displayConverter, buildingConverter) - UnitOfTemperature.Convert(0, displayConverter, buildingConverter); // This is to get the correct multiple for CTE based on the temperature unit

                        // Example: if building units were Fahrenheit and display Celsius, the
                        // multiple is 33.8 - 32 = 1.8, so 6.5E-6 per degree F shows as 1.17E-5 per
                        // degree C. Subtracting Convert(0) removes the scale offset so only the
                        // size of a degree remains.
                        return selectedMaterialCTE * temperatureMultiple;
                    },
                    MinValue = 1e-9,
                    MaxValue = 1e-2,
                    OnUserChanged = () =>
                    {
                        var buildingConverter = Facade.Building.Converter.BuildingUnits.TemperatureUnits;
                        var displayConverter = Facade.Building.Converter.DisplayFormatter.TemperatureUnits;
                        // The reverse multiple turns the entered per-display-degree value back
                        // into per-building-degree before it is stored in _customCte; with the
                        // example units above it is 1/1.8.
                        var temperatureMultiple = UnitOfTemperature.Convert(1, buildingConverter, displayConverter) - UnitOfTemperature.Convert(0, buildingConverter, displayConverter);

                        return new SetPropertyOrFieldCommand(Facade, this, nameof(_customCte), _selectedMaterialCTE.BuildingValue * temperatureMultiple);
                    }
                };
                return _selectedMaterialCTE;
            }
        }

        /// <summary>
        /// Unit label for the CTE field, "1/°" followed by the translated display temperature unit,
        /// so it depends on the current culture.
        /// </summary>
        public string TemperatureUnit => "1/°" + Facade.Building.Converter.DisplayFormatter
            .TemperatureUnits.GetLocalizationKey(true).Translate();

        /// <summary>
        /// A new command object is created on every read.
        /// </summary>
        public ICommand OnApply =>
            new DelegateCommand(async () =>
            {
                // The scale is applied to the one instrument toy as a single-item list and run
                // through the grouper, so it joins the same operation as the field edits.
                var instrumentScaleCommand = new SetInstrumentScaleCommand(Facade, _vm.Toy.YieldList(), _scaleFactorDisplay.BuildingValue);
                await _operationGrouper.Do(instrumentScaleCommand);
                // Inputs are saved only after the scale command has been awaited. CustomCte is
                // written only for Custom, so an earlier custom value survives when a table
                // material is chosen.
                _vm.CalculatorSetting.CTEMaterial = _selectedMaterial;
                _vm.CalculatorSetting.ReferenceTemperature = _referenceTemperature;
                _vm.CalculatorSetting.ActualTemperature = _actualTemperature;
                if (_selectedMaterial == Materials.Custom)
                    _vm.CalculatorSetting.CustomCte = _customCte;
                // Wraps every grouped command into one operation labelled with the Set Instrument
                // Scale string before the window closes.
                await _operationGrouper.Accept(AcceptAction.WrapCommands(Strings.Set_Instrument_Scale));
                ForceClose();
            });

        private double? CalculateScaleFactor()
        {
            // Example: SteelAlloyA36 at 6.5E-6 with reference 68 and actual 78 gives 1 - 6.5E-6 *
            // 10 = 0.999935. An actual below the reference gives a factor above 1, and equal
            // temperatures give exactly 1.
            var cte = _selectedMaterial == Materials.Custom ? _customCte : MaterialsCTE[_selectedMaterial];
            return 1.0 - cte * (_actualTemperature - _referenceTemperature);
        }

        public ICommand OnCancel =>
            new DelegateCommand(async () =>
            {
                // Restores the reference captured in the constructor, which is null if the
                // instrument had none, and then cancels the grouped changes.
                _vm.CalculatorSetting = _previousScaleSetting;
                await _operationGrouper.CancelChanges();
                ForceClose();
            });

        public override bool Closing()
        {
            // Releases the instrument view model when the window closes.
            _vm = null;
            return base.Closing();
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            // TemperatureUnit is a computed string with no change notice of its own, so a culture
            // change has to announce it explicitly.
            RaisePropertyChanged(nameof(TemperatureUnit));
        }
    }
}
