/*
 * Builds one combined display object that edits a single property across several selected items at
 * once. Factory reads the property's runtime type from the first item, falling back to the
 * declared type, and tests it against known display-value types in a fixed order. On a match, it
 * wraps every item's value in the paired Multi class, created through reflection. Selectable and
 * collection values are matched by type-name substring, while buttons and other bindables go to
 * dedicated helpers. A null result means empty data, a missing or mismatched value on some item,
 * or no matching case.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Settings;
using static GARSALIA.Data.Metrology.MetrologyBuilding_Toys.DimensionFeatureToy;

namespace UI.BusinessLogic.Bindables
{
    [Export(typeof(IMultiWrapper))]
    [Shared]
    public class MultiWrapper : RefreshableVmBase, IMultiWrapper
    {
        /// <summary>
        /// The order of checks matters: ComboBoolSelectableValue is tested before the
        /// "SelectableValue" substring test, because its name contains that text and would
        /// otherwise get a MultiSelectableValue instead of its own wrapper.
        /// </summary>
        public static IRefreshable Factory(IFacade facade, PropertyInfo prop, GarsaliaThreadSafeList<object> data, Func<IMultiPanel> panel)
        {
            IRefreshable refreshable = null;
            Type propertyType = null;
            if (data.Any())
            {
                // Uses the runtime type of the first item's value, so a value of a derived type
                // picks that type's wrapper; a null value there falls back to the declared
                // property type.
                var firstType = prop.GetValue(data[0])?.GetType();
                if (firstType != null)
                {
                    propertyType = firstType;
                }
            }

            if (propertyType == null)
            {
                propertyType = prop.PropertyType;
            }

            if (propertyType == typeof(BoolValue))
                return GetInstance<BoolValue, MultiBoolValue>(facade, prop, data, panel);
            if (propertyType == typeof(ColorValue))
                return GetInstance<ColorValue, MultiColorValue>(facade, prop, data, panel);
            if (propertyType == typeof(LengthValue))
                return GetInstance<LengthValue, MultiLengthValue>(facade, prop, data, panel);
            if (propertyType == typeof(IntValue))
                return GetInstance<IntValue, MultiIntValue>(facade, prop, data, panel);
            // Any type implementing ITextValue also lands here, but GetInstance still casts each
            // value to TextValue, so values of another ITextValue type become null and the result
            // is null.
            if (propertyType == typeof(TextValue) || typeof(ITextValue).IsAssignableFrom(propertyType))
                return GetInstance<TextValue, MultiTextValue>(facade, prop, data, panel);

            if (propertyType == typeof(CoordinateValue))
                return GetInstance<CoordinateValue, MultiCoordinateValue>(facade, prop, data, panel);
            if (propertyType == typeof(TransformValue))
                return GetInstance<TransformValue, MultiTransformValue>(facade, prop, data, panel);
            if (propertyType == typeof(ProjectedAnglesValue))
                return GetInstance<ProjectedAnglesValue, MultiProjectedAnglesValue>(facade, prop, data, panel);
            if (propertyType == typeof(UnitVectorValue))
                return GetInstance<UnitVectorValue, MultiUnitVectorValue>(facade, prop, data, panel);
            if (propertyType == typeof(ComboBoolSelectableValue))
                return GetInstance<ComboBoolSelectableValue, DisplayProperties.Multi.MultiComboBoolSelectableValue>(facade, prop, data, panel);

            // Matched by name, so any type whose name contains this text and was not caught above
            // gets the generic selectable wrapper; an empty Values list yields null.
            if (propertyType.Name.Contains("SelectableValue"))
            {
                var multiProp = new MultiSelectableValue(prop, data, panel);
                return multiProp.Values.Any() ? multiProp : null;
            }

            if (propertyType.Name.Contains("CollectionValue"))
            {
                // The enabled delegate is true only if every item implementing IDoubleDisplayValue
                // is enabled; other items are ignored, and with no such items All returns true.
                var multiProp = new MultiCollectionValue(prop, data, panel, () => data.OfType<IDoubleDisplayValue>().All(d => d.IsEnabled));
                return multiProp.Values.Any() ? multiProp : null;
            }

            if (propertyType == typeof(AngleValue))
                return GetInstance<AngleValue, MultiAngleValue>(facade, prop, data, panel);
            if (propertyType == typeof(PercentageValue))
                return GetInstance<PercentageValue, MultiPercentageValue>(facade, prop, data, panel);
            if (propertyType == typeof(UlongValue))
                return GetInstance<UlongValue, MultiUlongValue>(facade, prop, data, panel);
            if (propertyType == typeof(FreeVectorValue))
                return GetInstance<FreeVectorValue, MultiFreeVectorValue>(facade, prop, data, panel);
            if (propertyType == typeof(LengthVectorValue))
                return GetInstance<LengthVectorValue, MultiLengthVectorValue>(facade, prop, data, panel);
            if (propertyType == typeof(AngleVectorValue))
                return GetInstance<AngleVectorValue, MultiAngleVectorValue>(facade, prop, data, panel);
            if (propertyType == typeof(ScaleValue))
                return GetInstance<ScaleValue, MultiScaleValue>(facade, prop, data, panel);
            if (propertyType == typeof(UnitlessValue))
                return GetInstance<UnitlessValue, MultiUnitlessValue>(facade, prop, data, panel);

            if (propertyType == typeof(LengthIterator))
                return GetInstance<LengthIterator, MultiLengthIterator>(facade, prop, data, panel);
            if (propertyType == typeof(ScaleIterator))
                return GetInstance<ScaleIterator, MultiScaleIterator>(facade, prop, data, panel);
            if (propertyType == typeof(UnitlessIterator))
                return GetInstance<UnitlessIterator, MultiUnitlessIterator>(facade, prop, data, panel);
            if (propertyType == typeof(IntIterator))
                return GetInstance<IntIterator, MultiIntIterator>(facade, prop, data, panel);

            if (propertyType == typeof(DisplayProperties.Base.LabelValue))
                return GetInstance<DisplayProperties.Base.LabelValue, DisplayProperties.Multi.MultiLabelValue>(facade, prop, data, panel);

            if (propertyType == typeof(ComboBoolTextValue))
                return GetInstance<ComboBoolTextValue, DisplayProperties.Multi.MultiComboBoolTextValue>(facade, prop, data, panel);

            // ButtonValue and its subclasses go to the button helper; everything unmatched goes to
            // GetMultiBindable, which returns null for kinds it does not know.
            if (typeof(ButtonValue).IsAssignableFrom(propertyType))
                refreshable = GetMultiButton(facade, prop, data, panel);
            else
                refreshable = GetMultiBindable(facade, prop, data, panel);

            return refreshable;
        }

        /// <summary>
        /// Reads the property from each item and casts it to TCastable; one null, whether missing
        /// or of another type, aborts with null. TMultiType needs a public constructor taking the
        /// facade, the value list, the data and the panel delegate, or Activator throws.
        /// </summary>
        private static TMultiType GetInstance<TCastable, TMultiType>(IFacade facade, PropertyInfo prop, IEnumerable<object> data, Func<IMultiPanel> panel)
        where TCastable : class
        where TMultiType : class
        {
            // Reuses the input when it already is an IList<object>, otherwise copies it once so it
            // is not enumerated repeatedly.
            var dataArr = (data as IList<object>) ?? data.ToList();
            if (!dataArr.Any()) return null;
            var values = new List<TCastable>();
            dataArr.ForEach(vmb => values.Add(MultiValueHelper.GetPropertyValue(prop, vmb) as TCastable));
            if (values.Any(v => v == null)) return null;
            // The original data sequence, not the copy, is what the wrapper receives as its item
            // source.
            return Activator.CreateInstance(typeof(TMultiType), facade, values, data, panel) as TMultiType;
        }

        private static ButtonValue GetMultiButton(IFacade facade, PropertyInfo prop, GarsaliaThreadSafeList<object> data, Func<IMultiPanel> panel)
        {
            if (data == null || data.Count() == 0) return null;
            // Every item must hold a ButtonValue in this property, otherwise no combined button is
            // made.
            if (data.Any(v => MultiValueHelper.GetPropertyValue(prop, v) as ButtonValue == null)) return null;

            // Checks the declared property type, not the runtime type used by Factory; every item
            // must be an IToyViewModel or Cast throws when the toys are enumerated.
            if (prop.PropertyType == typeof(MultiCriteriaButtonValue))
            {
                var values = data.Cast<IToyViewModel>().Select(t => t.GetToy());
                return new MultiCriteriaButtonValue(facade, values, null, () => Strings.Criteria, DisplayPropertyTooltip.None, HorizontalAlignment.Center);

            }

            return GetInstance<ButtonValue, MultiButtonValue>(facade, prop, data, panel);
        }

        /// <summary>
        /// The first item's value decides the branch; the other items are assumed to hold the same
        /// kind of bindable.
        /// </summary>
        private static IRefreshable GetMultiBindable(IFacade facade, PropertyInfo prop, GarsaliaThreadSafeList<object> data, Func<IMultiPanel> panel)
        {
            if (data == null || data.Count() == 0) return null;
            object bindable = MultiValueHelper.GetPropertyValue(prop, data[0]);
            if (bindable == null) return null;

            if (bindable is PromptInputsCloudEnabledWrapper cloudWrapper)
            {
                // The direct casts throw if another item holds a different type. multiData is a
                // lazy query, so every item's SourceData delegate runs again each time the new
                // wrapper enumerates it.
                var values = data.Select(d => (PromptInputsCloudEnabledWrapper)MultiValueHelper.GetPropertyValue(prop, d));
                var multiData = values.SelectMany(iw => iw.SourceData.Invoke());
                return new PromptInputsCloudEnabledWrapper(cloudWrapper, () => multiData);
            }

            if (bindable is PromptInputsWrapper inputsWrapper)
            {
                var values = data.Select(d => (PromptInputsWrapper)MultiValueHelper.GetPropertyValue(prop, d));
                var multiData = values.SelectMany(iw => iw.SourceData.Invoke());
                return new PromptInputsWrapper(inputsWrapper, () => multiData);
            }

            if (bindable is WorkingColorizerSettingsViewModel colVmBase)
            {
                // The first item's role is used to request the matching colorizer settings from
                // every item; items lacking the interface or returning null are skipped.
                var role = colVmBase.Role;
                if (data.All(d => d != null))
                {
                    var colVms = data
                                 .OfType<IProvideColorizationSettingsViewModel>()
                                 .ToList()
                                 .Select(toyVm => toyVm.GetColorizerSettingsViewModel(role))
                                 .Where(c => c != null)
                                 .ToList();

                    // If no item yields settings, control falls through to the final null.
                    if (colVms.Any())
                        return new WorkingColorizerSettingsViewModel_Multi(facade, colVms, panel);
                }
            }

            else if (bindable is ColorBindable)
            {
                // Finds the name of the property whose value is the very same instance as
                // bindable, by reference comparison, so each item's ColorBindable can then be
                // looked up by that name.
                var propName = data.SelectMany(d => d.GetProperties().Where(p => p.GetValue(d) == bindable)).FirstOrDefault()?.Name;
                if (propName == null)
                    throw new InvalidOperationException("Error finding prop name! Something is broken..");
                var values = data.Select(d => d.FindValue(propName) as ColorBindable).ToList();

                // The combined ColorBindable pairs a multi-color wrapper over each item's Color
                // with a multi-bool wrapper over each item's UseEmptyColor.
                return new ColorBindable(
                    new MultiColorValue(facade, values.Select(c => c.Color), null, panel),
                    new MultiBoolValue(facade, values.Select(c => c.UseEmptyColor), null, panel));
            }
            else if (bindable is DimensionFrameSelectorBindable)
            {
                // Each item must be an IToyViewModel whose toy is a DimensionFeatureToy; otherwise
                // Cast throws.
                var values = data.Cast<IToyViewModel>().Select(tvm => tvm.GetToy()).Cast<DimensionFeatureToy>().ToList();
                return new DimensionFrameSelectorBindable(facade, values);
            }
            else if(bindable is IManageSettingsProfilesViewModel)
            {
                // First throws if no item implements IBindableWithManageSettingsProfiles.
                IManageSettingsProfilesViewModel[] manageSettingsVMs = data.OfType<IBindableWithManageSettingsProfiles>().ToArray().Select(p => p.ManageProfilesVm).ToArray();
                var firstType = manageSettingsVMs.First().GetType();
                // Only when all collected view models share exactly the first one's concrete type
                // is an instance of that type created, with the array as its single constructor
                // argument; otherwise the result is null.
                if(manageSettingsVMs.All(v => v?.GetType() == firstType))
                {
                    return Activator.CreateInstance(firstType, new object[] { manageSettingsVMs }) as IManageSettingsProfilesViewModel;
                }
            }
            else if(bindable is LoadStripeFilterPresetBindable)
            {
                // Same pattern as the dimension branch: every item must expose a ScanPassToy.
                var values = data.Cast<IToyViewModel>().Select(vm => vm.GetToy()).Cast<ScanPassToy>().ToList();
                return new LoadStripeFilterPresetBindable(facade, values);
            }


            // Unrecognised bindable kinds yield null, so no combined control is produced for them.
            return null;
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the static Factory, so callers that
        /// receive the exported shared IMultiWrapper reach the same logic.
        /// </summary>
        IRefreshable IMultiWrapper.Factory(IFacade facade, PropertyInfo prop, GarsaliaThreadSafeList<object> data, Func<IMultiPanel> panel)
        {
            return Factory(facade, prop, data, panel);
        }
    }
}
