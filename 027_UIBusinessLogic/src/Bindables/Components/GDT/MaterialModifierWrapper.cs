/*
 * Presents the material-modifier choice for a set of GD&T checks as a combo box, alongside a
 * per-item wrapper that turns one modifier value into a symbol and a localized name. The wrapper
 * reads the modifier from each applicable check, or the lower-tier modifier of composite checks
 * when built for that tier. While the checks disagree, it puts a placeholder entry with no
 * modifier into the shared option list and removes it once they agree. Picking an entry that has a
 * modifier produces a command that writes it to all current checks.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components.GDT
{
    using GARSALIA.GDT;
    using UI.Localization;

    public class MaterialModifierWrapper : NonDimensionRefreshableGDTBase
    {
        /// <summary>
        /// When true, composite true-position checks are read and written through their lower-tier
        /// modifier instead of the main one.
        /// </summary>
        private readonly bool _usedForCompositeLowerTier;

        public MaterialModifierWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks, bool usedForCompositeLowerTier = false) : base(facade, getChecks)
        {
            _usedForCompositeLowerTier = usedForCompositeLowerTier;
            _wrappedMatMods = DatumAndMaterialModifierGDTWrapper.GetMatModifiers();
        }

        public static GDTMatMod GetMatModToy(GDTCheckToy checkToy, bool usedForLowerTier)
        {
            // A null check or one of an unsupported type yields None. A type matching both tests
            // below takes the composite result, because that test runs second.
            var result = GDTMatMod.None;

            if (checkToy is GDTCheckBasicTolWithMatModToy basicTolWithMatModToy)
            {
                result = basicTolWithMatModToy.Mod;
            }

            if (checkToy is GDTCheckCompositeTruePositionToy compositeCheck)
            {
                result = usedForLowerTier ? compositeCheck.ModLowerTier : compositeCheck.Mod;
            }

            return result;
        }
        public MaterialModifierWrapperObject MatModToy
        {
            get
            {
                // A null first check (empty set) gives None, so an empty set resolves to the entry
                // whose modifier is None, if the list has one.
                var firstResult = GetMatModToy(CheckToys.FirstOrDefault(), _usedForCompositeLowerTier);
                // The entry with a null modifier is the "multiple values" placeholder; at most one
                // is kept because one is added only when none is found.
                var multipleValues = _wrappedMatMods.FirstOrDefault(w => !w.MatMod.HasValue);
                // Example: modifiers MMC, MMC, LMC differ from the first value MMC, so the
                // placeholder is returned and appears in the combo options, since they read this
                // same list.
                if (CheckToys.Any(c => GetMatModToy(c, _usedForCompositeLowerTier) != firstResult))
                {
                    if (multipleValues == null)
                    {
                        multipleValues = new(null);
                        _wrappedMatMods.Add(multipleValues);
                    }

                    return multipleValues;
                }

                // Once all checks agree again, the placeholder leaves the option list, so it is
                // never offered as a real choice.
                if (multipleValues != null)
                {
                    _wrappedMatMods.Remove(multipleValues);
                }

                // This is null if no entry in the list matches the shared modifier.
                return _wrappedMatMods.FirstOrDefault(w => w.MatMod == firstResult);
            }
        }

        private readonly List<MaterialModifierWrapperObject> _wrappedMatMods;
        private ComboBoxSource<MaterialModifierWrapperObject> _gdtMatModOptions;

        [Refreshable]
        public ComboBoxSource<MaterialModifierWrapperObject> GDTMatModOptions => _gdtMatModOptions ??=
            new(Facade, () => _wrappedMatMods, () => MatModToy,
                mod => mod.MatMod.HasValue ? new SetGDTCheckMaterialModifierCommand(Facade, mod.MatMod.Value, new(CheckToys), _usedForCompositeLowerTier) : null)
            {
                // An empty set hides the combo, and one check of any other type hides it as well.
                VisibilityCheck = () =>
                    CheckToys.Any() &&
                    CheckToys.All(c => c is GDTCheckBasicTolWithMatModToy or GDTCheckCompositeTruePositionToy)
            };
    }

    /// <summary>
    /// An option in the material-modifier combo; a null modifier marks the mixed-values
    /// placeholder.
    /// </summary>
    public class MaterialModifierWrapperObject : RefreshableVmBase
    {
        public MaterialModifierWrapperObject(GDTMatMod? matMod)
        {
            MatMod = matMod;
        }

        public GDTMatMod? MatMod { get; }

        public char GDTLabel => MatMod.HasValue
            ? GDTStringFormatHelper.GetMaterialModifierChar(MatMod.Value)
            : DisplayProperty.MultipleWatermarkChar;

        /// <summary>
        /// A null modifier, or any enum value not listed, falls to the multiple-values watermark
        /// text.
        /// </summary>
        public string Name => MatMod switch
        {
            GDTMatMod.None => PropertyStrings.None_Regardless_of_Feature_Size,
            GDTMatMod.LMC => PropertyStrings.Least_Material_Condition,
            GDTMatMod.MMC => PropertyStrings.Maximum_Material_Condition,
            _ => DisplayProperty.MultipleWatermark
        };
    }
}
