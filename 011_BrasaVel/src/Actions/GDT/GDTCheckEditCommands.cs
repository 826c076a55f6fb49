/*
 * Script commands that edit GD&T checks under a feature. Each one finds the checks of a named type
 * among the feature's child cubbies, narrows them by tolerance or count, and builds a facade
 * command that adds direction features, sets a material modifier or sets dimension limits.
 * OnSetThisFromCommand fills the script inputs back from an executed facade command, converting
 * stored lengths to display units. OnGetCommandFromThis turns the inputs into a command,
 * converting display values to building units. A hidden variant maps add-check commands onto other
 * script commands or marks them ignored.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.GDT;
using UI.BusinessLogic.Bindables.Components;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace BrasaVel.Actions.GDT
{
    /// <summary>
    /// GDT Check command with IgnoreCommand set to True.
    /// Allow command, but do not actually try to translate to facade command.  Should not say cannot translate.
    /// </summary>
    [ExposeToScripting(
        HideFromUI = true,
        Description = "AddGDTCheck command. IgnoreCommand set to True. Should not say 'Cannot translate' since it is only called from Feature Control Wrapper")]
    public class IN_AddGDTCheck_Ignore : ScriptingCommandWithFacade<AddGDTCheckCommand>
    {
        /// <summary>
        /// GdtBucketHolder must be a MetrologyBuildingToy, because the direct cast runs before any
        /// type test and throws otherwise. Basic-tolerance checks map to an IN_AddGDTCheck and
        /// dimension checks map to an IN_AddGDTDimensionCheck, each stored in MappedSetCommand. Any
        /// other check kind only sets IgnoreCommand.
        /// </summary>
        protected override void OnSetThisFromCommand(AddGDTCheckCommand cmd)
        {
            var bucketHolder = (MetrologyBuildingToy)cmd.GdtBucketHolder;
            if (cmd.CheckToy is GDTCheckBasicTolToy)
            {
                var t= new IN_AddGDTCheck(
                    bucketHolder.GetPath(), 
                    cmd.CheckToy.DescriptiveName, 
                    null, 
                    true,
                    0.005);
                MappedSetCommand = t;
            }
            else if (cmd.CheckToy is GDTCheckDimensionToy gdtCheckDimensionToy) //Dimension checks
            {
                // The check's Tolerance must be a GDTDimensionTolLimit; its Low and High are
                // passed straight through without unit conversion.
                var dimCheck = new IN_AddGDTDimensionCheck(
                    bucketHolder.GetPath(),
                    cmd.CheckToy.DescriptiveName,
                    ((GDTDimensionTolLimit)gdtCheckDimensionToy.Tolerance).Low,
                    ((GDTDimensionTolLimit)gdtCheckDimensionToy.Tolerance).High);
                MappedSetCommand = dimCheck;
            }
            else
            {
                IgnoreCommand = true;
            }
        }

        /// <summary>
        /// Always returns null, so this variant never produces a facade command of its own.
        /// </summary>
        protected override AddGDTCheckCommand OnGetCommandFromThis()
        {
            return null;
        }
    }


    [ExposeToScripting(Description = "Set GD&T Direction Feature." )]
    [Category("GDT")]
    public class IN_AddGDTDirectionFeature :
        ScriptingCommandWithFacade<AddGDTDirectionFeaturesCommand>
    {
        public IN_AddGDTDirectionFeature()
        { }

        /// <summary>
        /// applyToAll defaults to true, so tolToMatch is only consulted when a caller passes false.
        /// </summary>
        public IN_AddGDTDirectionFeature(
            string featureName,
            string checkType,
            List<string> featuresForDirection,
            bool applyToAll = true,
            double tolToMatch = 0)
        {
            FeatureName = featureName;
            CheckType = checkType;
            DirectionFeatures = featuresForDirection;
            ApplyToAll = applyToAll;
            ToleranceToMatch = tolToMatch;
        }

        [ToyInput(
            "Feature parent for check(s)",
            typeof(IGDTBucket),
            null,
            0,
            true,
            "",
            ExcludeFromValidation = true)]
        public string FeatureName { get; set; }

        [Input(
            "Datum Check type",
            1,
            true,
            "",
            ExcludeFromValidation = true)]
        public string CheckType { get; set; }

        [ListInput(
            "List of direction features for GDT check.",
            typeof(string),
            typeof(Cubby),
            null,
            2,
            true,
            "None"
            ,MappedArgument = "CubbiesToCopy")]
        public List<string> DirectionFeatures { get; set; }

        [Input(
            "Apply Datum Label to all checks of matching type.",
            3,
            false,
            "True",
            ExcludeFromValidation = true)]
        public bool ApplyToAll { get; set; } = true;

        [Input(
        "Check Tolerances to Match if multiples found and ApplyToAll is False.",
        4,
        false,
        "0.0",
        ExcludeFromValidation = true)]
        public double ToleranceToMatch { get; set; }
        

        protected override void OnSetThisFromCommand(AddGDTDirectionFeaturesCommand cmd)
        {
            
            // FeatureName becomes null when there are no checks or when the first check's holder
            // is not a MetrologyBuildingToy. CheckType uses First(), which throws on an empty
            // CheckToys list.
            FeatureName = (cmd.CheckToys.FirstOrDefault()?.GetFirstGDTBucketHolder() as MetrologyBuildingToy)?.GetPath();
            CheckType = cmd.CheckToys.First().DescriptiveName;
            base.OnSetThisFromCommand(cmd);
        }

        protected override AddGDTDirectionFeaturesCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => FeatureName, out IGDTBucket cmdGDTBucketParent);

            List<Cubby> cubbies = null;
            InputValidator.Parse(() => DirectionFeatures, out cubbies);

            // Only direct children of the feature's GDT bucket are searched, and the type name
            // comparison is an exact, case-sensitive string equality.
            List<GDTCheckToy> gdtCheckToyForFeature = cmdGDTBucketParent.GetGDTBucket().Children
                .OfType<Cubby>()
                .Where(c => c.GetToy() is GDTCheckToy && CheckType == (c.GetToy() as GDTCheckToy).DescriptiveName)
                .Select(cub => cub.GetToy() as GDTCheckToy)
                .ToList();

            // Example: of three matching checks, if two lie within ToleranceToMatch, a warning is
            // added and those two are kept; if none lie within it, the whole command fails.
            if (ApplyToAll == false)
            {
                var gdtCheckToyfilteredByTolerance = ScriptableObject.MatchCheckToTolerance(CurrentFacade, gdtCheckToyForFeature, ToleranceToMatch, LengthUnit, AngleUnit);
                if (!gdtCheckToyfilteredByTolerance.Any())
                {
                    throw new ScriptCommandException($"No GDT checks matching {CheckType} type found matching Tolerance {ToleranceToMatch} for feature {FeatureName}", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                else if (gdtCheckToyfilteredByTolerance.Count != gdtCheckToyForFeature.Count)
                {
                    AddWarning($"Some GDT checks were not modified because their tolerances did not match Tolerance {ToleranceToMatch}");
                }

                // The filtered checks replace the list's contents, so the direction-support pass
                // below sees only them.
                gdtCheckToyForFeature.Clear();
                gdtCheckToyForFeature.AddRange(gdtCheckToyfilteredByTolerance);

            }
            // Unsupported checks are collected first and removed afterwards, because removing from
            // gdtCheckToyForFeature while the foreach enumerates it would throw.
            List<GDTCheckToy> unSupportedFeatures = new List<GDTCheckToy>(); //List of checks not supporting direction feature attribute (e.g. external size checks)
            foreach (GDTCheckToy toy in gdtCheckToyForFeature)
            {
                if (toy.SupportsDirection == false)
                {
                    AddWarning(("GDT check type " + toy.DescriptiveName + " does not support direction features."));
                    unSupportedFeatures.Add(toy);
                }
            }
            if (unSupportedFeatures.Any())
            {
                foreach (GDTCheckToy remove in unSupportedFeatures)
                {
                    gdtCheckToyForFeature.Remove(remove);
                }
            }
            // Reached when no checks of CheckType exist and ApplyToAll is true, or when every
            // remaining check lacks direction support.
            if (!gdtCheckToyForFeature.Any())
            {
                throw new ScriptCommandException($"No GD&T checks available for direction feature(s).", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            return new AddGDTDirectionFeaturesCommand(CurrentFacade, gdtCheckToyForFeature, cubbies);
        }
    }


    [ExposeToScripting(Description = "Set Material Modifier.")]
    [Category("GDT")]
    public class IN_AddMaterialModifier : ScriptingCommandWithFacade<SetGDTCheckMaterialModifierCommand>
    {
        public IN_AddMaterialModifier()
        { }

        /// <summary>
        /// checkTolerance feeds ToleranceToMatch, which only matters when applyToAll is false.
        /// </summary>
        public IN_AddMaterialModifier(
            string featureName,
            string checkType,
            string materialModifier,
            bool applyToAll = true,
            double checkTolerance = 0)
        {
            FeatureName = featureName;
            CheckType = checkType;
            MaterialModifier = materialModifier;
            ToleranceToMatch = checkTolerance;
            ApplyToAll = applyToAll;
        }

        [ToyInput(
            "Feature parent for check(s)",
            typeof(IGDTBucket),
            null,
            0,
            true,
            "",
            ExcludeFromValidation = true)]
        public string FeatureName { get; set; }

        [Input(
            "Datum Check type",
            1,
            true,
            "",
            ExcludeFromValidation = true)]
        public string CheckType { get; set; }

        [EnumInput("Material Modifier."
            , typeof(GDTMatMod)
            , 2
            , false  //allow blank(default)
            , "None"
            , ExcludeFromValidation = true)]
        public string MaterialModifier { get; set; }

        [Input(
        "Apply Material Modifier to all checks of matching type.",
        3,
        false,
        "True",
        ExcludeFromValidation = true)]
        public bool ApplyToAll { get; set; } = true;

        [Input(
        "Check Tolerances to Match if multiples found and ApplyToAll is False.",
        4,
        false,
        "0.0",
        ExcludeFromValidation = true)]
        public double ToleranceToMatch { get; set; }

        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            switch (propertyName)
            {
                case "MaterialModifier":
                    {
                        var values = Enum.GetValues(typeof(GDTMatMod));
                        var materialModifierAutoComplete = new AutoCompleteItem(typeof(string));
                        foreach (GDTMatMod value in values)
                        {
                            var v = new MaterialModifierWrapperObject(value);
                            if (!v.Name.ToLower().Contains("*"))
                            {
                                if(v.Name.ToLower().Contains("none"))
                                {
                                    materialModifierAutoComplete.Add(new ValueDetail { Value = "None", Description = v.Name, Source = value });
                                }
                                materialModifierAutoComplete.Add(new ValueDetail { Value = v.Name, Description = v.Name, Source = value });
                            }
                            
                        }
                        return new AutoCompleteItems { materialModifierAutoComplete };
                    }
            }
            return null;
        }

        protected override void OnSetThisFromCommand(SetGDTCheckMaterialModifierCommand cmd)
        {
            FeatureName = (cmd.CheckToys.FirstOrDefault()?.GetFirstGDTBucketHolder() as MetrologyBuildingToy)?.GetPath();
            // As in the direction command, CheckType uses First(), so CheckToys must not be empty.
            CheckType = cmd.CheckToys.First().DescriptiveName;
            var wrapper = new MaterialModifierWrapperObject(cmd.NewMatMod);
            // MaterialModifier takes the wrapper's display name of the command's modifier, the
            // same text Helper offers and OnGetCommandFromThis matches against.
            MaterialModifier = wrapper.Name;

            // -1 marks that no tolerance has been found yet, and the first matching
            // basic-tolerance check sets it. With ApplyToAll false, a later differing tolerance
            // resets it to -1 and ends the scan. ApplyToAll is this object's current value, since
            // this method does not assign it. Example: zones 0.02 and 0.02 keep 0.02; zones 0.02
            // then 0.05 give -1; with ApplyToAll true, zones 0.02 then 0.05 keep 0.02.
            double tol = -1;
            foreach (var gdtCheckToy in cmd.CheckToys)
            {
                if (gdtCheckToy is GDTCheckBasicTolToy gdtCheck)
                {
                    if (CheckType == gdtCheckToy.DescriptiveName)
                    {
                        double newTol = gdtCheck.ToleranceZone;
                        if (tol < 0)
                        {
                            tol = newTol;
                        }
                        else if ((tol >= 0) && (tol.Equals(newTol) == false) && !ApplyToAll)
                        {
                            tol = -1;
                            break;
                        }
                    }
                }
            }

            // Only a found tolerance is converted to display units; the -1 marker is stored
            // unchanged so it is not scaled.
            if (tol >= 0)
            {
                ToleranceToMatch = ScriptableObject.ConvertFromBuildingToDisplayLength(cmd.Facade, LengthUnit, AngleUnit, tol);
            }
            else
            {
                ToleranceToMatch = tol;
            }
            base.OnSetThisFromCommand(cmd);
        }

        protected override SetGDTCheckMaterialModifierCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => FeatureName, out IGDTBucket cmdGDTBucketParent);

            List<GDTCheckToy> gdtCheckToyForFeature = cmdGDTBucketParent.GetGDTBucket().Children
                .OfType<Cubby>()
                .Where(c => c.GetToy() is GDTCheckToy && CheckType == (c.GetToy() as GDTCheckToy).DescriptiveName)
                .Select(cub => cub.GetToy() as GDTCheckToy)
                .ToList();

            if (ApplyToAll == false)
            {
                // This is the same tolerance narrowing as in the direction-feature command: no
                // match fails, a partial match warns, and the list is refilled with the matches.
                var gdtCheckToyfilteredByTolerance = ScriptableObject.MatchCheckToTolerance(CurrentFacade, gdtCheckToyForFeature, ToleranceToMatch, LengthUnit, AngleUnit);
                if (!gdtCheckToyfilteredByTolerance.Any())
                {
                    throw new ScriptCommandException($"No GDT checks matching CheckNames list found matching Tolerance {ToleranceToMatch}", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                else if (gdtCheckToyfilteredByTolerance.Count != gdtCheckToyForFeature.Count)
                {
                    AddWarning($"Some GDT checks were not modified because their tolerances did not match Tolerance {ToleranceToMatch}");
                }

                gdtCheckToyForFeature.Clear();
                gdtCheckToyForFeature.AddRange(gdtCheckToyfilteredByTolerance);
            }
            // The text is compared with each value's wrapper Name. materialModifierEnum starts at
            // 0, so text that matches no name yields the enum's zero value. If several values
            // share a name, the last one wins because the loop does not stop early.
            var values = Enum.GetValues(typeof(GDTMatMod));
            GDTMatMod materialModifierEnum = 0;
            foreach (var value in values)
            {
                if ((new MaterialModifierWrapperObject((GDTMatMod)value)).Name.Equals(MaterialModifier))
                {
                    materialModifierEnum = (GDTMatMod)value; 
                }
            }
            return new SetGDTCheckMaterialModifierCommand(CurrentFacade, materialModifierEnum, gdtCheckToyForFeature, false);
        }

        /// <summary>
        /// Runs only when a command was built. FeatureName is parsed again to find the feature,
        /// which must resolve to a MetrologyBuildingToy. Its first holder is marked dirty in the
        /// building's compute engine before a sweep is requested on the current facade.
        /// </summary>
        protected override void HarvestResults()
        {
            if (_command == null)
            {
                return;
            }

            InputValidator.Parse(() => FeatureName,
                out IGDTBucket targetHolder);

            _command.Facade.Building.ComputeEngine.MarkDirty(((MetrologyBuildingToy)targetHolder).GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep(default);
        }
    }

    [ExposeToScripting(Description = "Set Dimension GDT Check Lower/Upper Limit.  Use only with Limit Diameter/Radius/Width checks.")]
    [Category("GDT")]
    public class IN_SetGDTDimensionLimits : ScriptingCommandWithFacade<SetDimensionChecksToleranceCommand>
    {
        public IN_SetGDTDimensionLimits()
        {
            
        }

        /// <summary>
        /// Unlike the other commands here, applyToAll defaults to false, which matches the
        /// property's own default.
        /// </summary>
        public IN_SetGDTDimensionLimits(string featureName, string checkType, double lowLimit, double highLimit, bool applyToAll = true)
        {

            FeatureName = featureName;
            CheckType = checkType;
            ToleranceLowerLimit = lowLimit;
            ToleranceUpperLimit = highLimit;
            ApplyToAll = applyToAll;
        }

        [ToyInput(
            "Feature parent for check(s)",
            typeof(IGDTBucket),
            null,
            0,
            true,
            "",
            ExcludeFromValidation = true)]
        public string FeatureName { get; set; }

        [Input(
            "Check Type",
            1,
            true,
            "",
            ExcludeFromValidation = true)]
        public string CheckType { get; set; }


        /// <summary>
        /// The initial value comes from a fresh GDTDimensionTolLimit's Low, not from the
        /// attribute's default text; the same holds for the upper limit below.
        /// </summary>
        [Input(
            "Check tolerance lower limit.  Defaults to 0.",
            2,
            false,
            "0",
            ExcludeFromValidation = true)]
        public double ToleranceLowerLimit { get; set; } = new GDTDimensionTolLimit().Low;

        [Input(
          "Check tolerance upper limit.  Defaults to 0.",
          3,
          false,
          "0",
          ExcludeFromValidation = true)]
        public double ToleranceUpperLimit { get; set; } = new GDTDimensionTolLimit().High;

        [Input(
        "Apply Limit value(s) to all checks of matching type.",
        4,
        false,
        "False",
        ExcludeFromValidation = true)]
        public bool ApplyToAll { get; set; }


        /// <summary>
        /// SetFacade adopts the command's facade before the conversions run. If CheckToys holds
        /// several dimension checks, each iteration overwrites both limits, so the last check's Low
        /// and High are the ones kept.
        /// </summary>
        protected override void OnSetThisFromCommand(SetDimensionChecksToleranceCommand cmd)
        {
            FeatureName = (cmd.CheckToys.FirstOrDefault()?.GetFirstGDTBucketHolder() as MetrologyBuildingToy)?.GetPath();
            CheckType = cmd.CheckToys.First().DescriptiveName;
            //Convert from building to display length/angle unit
            foreach (var gdtCheckToy in cmd.CheckToys)
            {
                if (gdtCheckToy is GDTCheckDimensionToy checkDimensionToy)
                {
                    SetFacade(cmd.Facade);
                    ToleranceLowerLimit = ConvertFromBuildingToDisplayLength(((GDTDimensionTolLimit)checkDimensionToy.Tolerance).Low);
                    ToleranceUpperLimit = ConvertFromBuildingToDisplayLength(((GDTDimensionTolLimit)checkDimensionToy.Tolerance).High);
                }
            }
            base.OnSetThisFromCommand(cmd);
        }

        protected override SetDimensionChecksToleranceCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => FeatureName, out IGDTBucket cmdGDTBucketParent);

            // Only GDTCheckDimensionToy children whose name equals CheckType are taken; other
            // check kinds with the same name are ignored.
            List<GDTCheckDimensionToy> gdtCheckToysForFeature = cmdGDTBucketParent.GetGDTBucket().Children
                .OfType<Cubby>()
                .Where(c => c.GetToy() is GDTCheckDimensionToy && CheckType.Equals((c.GetToy() as GDTCheckDimensionToy).DescriptiveName))
                .Select(cub => cub.GetToy() as GDTCheckDimensionToy)
                .ToList();

            // An unknown CheckType, or a feature without dimension checks of that name, ends here.
            if (!gdtCheckToysForFeature.Any())
            {
                throw new ScriptCommandException($"No {CheckType} dimension checks found", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            // With ApplyToAll false, exactly one check must match. Example: two Limit Diameter
            // checks under the feature fail here unless ApplyToAll is true, in which case both get
            // the same limits.
            if (gdtCheckToysForFeature.Count > 1 && !ApplyToAll)
            {
                throw new ScriptCommandException($"Multiple {CheckType} dimension checks found.  Changes ApplyToAll to True to apply lower/upper limit value(s) for all checks.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            // Both limits are converted from display to building units, and this single limit
            // object is passed for every selected check.
            GDTDimensionTolLimit gdtDimensionTolLimit = new GDTDimensionTolLimit();
            gdtDimensionTolLimit.Low = ConvertToBuildingLength(ToleranceLowerLimit);
            gdtDimensionTolLimit.High = ConvertToBuildingLength(ToleranceUpperLimit);
            return new SetDimensionChecksToleranceCommand(CurrentFacade, gdtCheckToysForFeature, gdtDimensionTolLimit);
        }
    }
}
