/*
 * Wraps the criteria detail view models of a criteria host as scripting objects. IN_Criteria
 * obtains the host directly, or from an object path, and builds the detail list through
 * CriteriaDetailViewModelBuilder. It wraps each detail and files it in a plain list or a GD&T
 * list. The name lookups filter one of those lists and use HasDuplicates to accept only a single
 * match. IN_CriteriaDetailBase resolves one detail's display factory and toleranced criteria
 * provider. Its getters read values through them, and its setters run commands synchronously
 * against the current facade.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    /// <summary>
    /// Feature criteria object.
    /// </summary>
    [ExposeToScripting("Feature criteria object.", false)]
    public class IN_Criteria : IN_Data
    {
        //Hybrid Scripting definitions
        private readonly List<IN_CriteriaDetail> _critDetailItems = [];
        /// <summary>
        /// Both lists are filled only by the private constructor and are never changed afterwards;
        /// _critDetailItems holds non-GD&amp;T wrappers and this list holds IN_GDTCriteriaDetail
        /// wrappers.
        /// </summary>
        private readonly List<IN_GDTCriteriaDetail> _gdtCritDetailItems = [];

        /// <summary>
        /// Both detail lists stay empty, so every lookup on an instance built this way finds
        /// nothing.
        /// </summary>
        public IN_Criteria()
        {
            //Used for Display
        }

        /// <summary>
        /// Each detail is first wrapped as IN_CriteriaDetail so that its IsGDTCheck can be read;
        /// GD&amp;T details are then wrapped again as IN_GDTCriteriaDetail, and only that second
        /// wrapper is stored.
        /// </summary>
        private IN_Criteria(List<ICriteriaDetail> critDetails)
        {
            foreach (var cd in critDetails)
            {
                var icd = new IN_CriteriaDetail(cd);
                if (!icd.IsGDTCheck) _critDetailItems.Add(icd);
                else _gdtCritDetailItems.Add(new IN_GDTCriteriaDetail(cd));
            }
        }

        /// <summary>
        /// Loads every detail the host offers, GD&amp;T and non-GD&amp;T alike.
        /// </summary>
        public IN_Criteria(ICriteria critHost) : this(GetCriteriaDetails(critHost))
        {
        }

        /// <summary>
        /// Only a host that is also an IToyViewModel can supply details, because the builder needs
        /// that view model's Facade together with the host's CriteriaSetProvider.
        /// </summary>
        private static List<ICriteriaDetail>? GetCriteriaDetails(ICriteria criteriaHost)
        {
            // There may not be anything in the CriteriaHost
            // Return null in that case
            if (criteriaHost is not IToyViewModel toyViewModel)
                return null;
            return CriteriaDetailViewModelBuilder.Create(toyViewModel.Facade, criteriaHost.CriteriaSetProvider);
        }

        /// <summary>
        /// Wraps exactly one detail, chosen by name; GetSpecificCriteriaDetail throws rather than
        /// passing on an empty list.
        /// </summary>
        public IN_Criteria(ICriteria criteriaHost, string critName, bool? isGDT = default) : this([GetSpecificCriteriaDetail(criteriaHost, critName, isGDT)])
        {
        }

        private static ICriteriaDetail GetSpecificCriteriaDetail(ICriteria criteriaHost, string critName, bool? isGDT)
        {
            // The match is exact and case-sensitive against the criterion id's name; every detail
            // is cast to ICriteriaDisplaySingleFactory to reach that name. When isGDT is null or
            // false, all matches are kept.
            var criteriaDetails = GetCriteriaDetails(criteriaHost).Where(i => ((ICriteriaDisplaySingleFactory)i.CriteriaDisplayFactory).TolerancedCriteriaProvider.Value.Criteria.Id.CriteriaName().Equals(critName)).ToList();

            //if isGDT is true, remove non-GDT results
            if (isGDT.GetValueOrDefault())
                criteriaDetails.RemoveAll(c => c is not GDTCriteriaDetailViewModel);

            // If a plain check and a GD&T check share a name, two matches remain and the call
            // throws; passing isGDT true first drops the non-GD&T one, so a single match can
            // succeed.
            if (!criteriaDetails.Any())
                throw new InvalidOperationException($"Criteria \"{critName}\" does not exist!");
            if (criteriaDetails.Count > 1)
                throw new InvalidOperationException(
                    $"Multiple criteria exist for criteria name \"{critName}\". For GD&T criteria, use True for isGDT argument.");

            return criteriaDetails.First();
        }

        /// <summary>
        /// Resolves the path to a scripting data object and uses its underlying object as the
        /// criteria host.
        /// </summary>
        public IN_Criteria(String path) : this(GetCriteriaHost(path))
        {
        }

        private static ICriteria GetCriteriaHost(string path)
        {
            var data = new IN_Data(path);
            // A missing object and an object that is not ICriteria both end in the same exception.
            if (data.Object != null)
                if (data.Object is ICriteria criteria)
                    return criteria;

            throw new InvalidOperationException($"Object \"{path}\" does not exist or has no criteria for display.");
        }

        protected override string GetName()
        {
            // Names are exposed per detail through CriteriaName, so asking the collection for a
            // name always fails.
            throw new ScriptCommandException("'CriteriaName' should be used to retrieve name of criteria",
                                             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        /// <summary>
        /// Get a list of all Active criteria
        /// </summary>
        /// <returns></returns>
        [ScriptableMethod("Get a list of all Active criteria")]
        public List<IN_CriteriaDetail> GetActiveCriteria()
        {
            // A new list is built on each call, filtered by each detail's Active flag at the
            // moment of the call.
            var activeCriteria = new List<IN_CriteriaDetail>();

            foreach (var cd in _critDetailItems)
                if (cd.CriteriaDetail.Active)
                    activeCriteria.Add(cd);

            return activeCriteria;
        }

        /// <summary>
        /// Get a list of all Active GDT criteria
        /// </summary>
        /// <returns></returns>
        [ScriptableMethod("Get a list of all Active GDT criteria")]
        public List<IN_GDTCriteriaDetail> GetActiveGDTCritera()
        {
            var activeCriteria = new List<IN_GDTCriteriaDetail>();

            foreach (var cd in _gdtCritDetailItems)
                if (cd.CriteriaDetail.Active)
                    activeCriteria.Add(cd);

            return activeCriteria;
        }

        /// <summary>
        /// Get all criteria details
        /// </summary>
        /// <returns></returns>
        [ScriptableMethod("Get all criteria details")]
        public List<IN_CriteriaDetail> GetAllCriteriaDetails()
        {
            // Returns the internal list itself, not a copy, so a caller that edits it changes this
            // object's contents.
            return _critDetailItems;
        }

        /// <summary>
        /// Get all GDT criteria details
        /// </summary>
        /// <returns></returns>
        [ScriptableMethod("Get all GDT criteria details")]
        public List<IN_GDTCriteriaDetail> GetAllGdtCriteriaDetails()
        {
            return _gdtCritDetailItems;
        }

        /// <summary>
        /// Get criteria details based on specific criteria name.  critTag is string name of criteria in Criteria Panel.
        /// </summary>
        /// <param name="critTag"></param>
        /// <returns></returns>
        [ScriptableMethod("Get criteria details based on specific criteria name.  critTag is string name of criteria in Criteria Panel.")]
        public IN_CriteriaDetail? CriteriaDetailByName(string critTag, bool? isGDTCheck = default)
        {
            // Blank input returns null without logging, unlike the not-found case below.
            if (string.IsNullOrWhiteSpace(critTag)) return null;

            //Corrects input argument's use of 'theta' with the proper greek letter
            if(critTag.ToLower().Contains("theta"))
                critTag = critTag.Replace("theta", "θ", StringComparison.OrdinalIgnoreCase);

            // Before this point, every "theta" in any letter case has been replaced with θ, so
            // "THETA" becomes "θ". The comparison is then exact and searches only the non-GD&T
            // list, so GD&T checks are never returned here.
            var critRet = new List<IN_CriteriaDetailBase>();
            critRet = _critDetailItems.Where(i => i.CriteriaName.Equals(critTag)).Select(cd => (IN_CriteriaDetailBase)cd).ToList();

            // A missing name is logged and gives null instead of an exception, so scripts must
            // check the result.
            if (!critRet.Any())
            {
                ScriptLogger.Log($"Criteria {critTag} was not found!");
                return null;
            }

            // Two or more matches throw; with exactly one, critItem holds it. When isGDTCheck is
            // true, critItem is a newly built IN_GDTCriteriaDetail instead of the stored wrapper.
            if (HasDuplicates(critRet, isGDTCheck.GetValueOrDefault(), out var critItem))
                throw new ScriptCommandException(
                    $"Criteria {critTag} is not a GD&T check or duplicate checks exist with the same name!",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            return (IN_CriteriaDetail?)critItem;
        }

        /// <summary>
        /// Get criteria details based on specific criteria name.  critTag is string name of GDT criteria, e.g., Flatness or Circularity.
        /// </summary>
        /// <param name="critTag"></param>
        /// <param name="tolValue"></param>
        /// <returns></returns>
        [ScriptableMethod("Get criteria details based on specific criteria name.  critTag is string name of GDT criteria, e.g., Flatness or Circularity.")]
        public IN_GDTCriteriaDetail? GDTCriteriaDetailByName(string critTag, double? tolValue = default)
        {
            // Blank input returns null without logging.
            if (string.IsNullOrWhiteSpace(critTag)) return null;

            List<IN_CriteriaDetailBase> critRet = [];
            // The search is a case-insensitive substring match, so "flat" matches "Flatness", and
            // one tag can match several checks.
            critRet = _gdtCritDetailItems.Where(i => i.CriteriaName.ToLower().Contains(critTag.ToLower())).Select(cd => (IN_CriteriaDetailBase)cd).ToList();

            // Remove criteria checks whose tolerance zone differs from the provided tolerance:
            if (critRet.Count > 1 && tolValue != null)
            {
                // Filtering runs only when there are several matches and a tolerance is given. A
                // check is dropped only if its Check is a GDTCheckBasicTolToy whose zone is not
                // equal to tolValue within 1e-14; checks of other kinds always stay. Example: two
                // Flatness checks with zones 0.05 and 0.1 and tolValue 0.1 leave only the 0.1
                // check.
                var failures = new List<IN_CriteriaDetailBase>();
                foreach (var critDetail in critRet)
                {
                    if (((CriteriaGDT)critDetail.Criteria.Criteria).Check is GDTCheckBasicTolToy gtoltoy &&
                        !gtoltoy.ToleranceZone.IsEqualWithinTolerance((double)tolValue, 1e-14, false))
                        failures.Add(critDetail);
                }

                // Removals are collected first and applied afterwards, because removing items from
                // critRet while the loop above enumerates it would break that enumeration.
                if (failures.Any())
                    foreach (var c in failures)
                        critRet.Remove(c);
            }

            // A filter that removes every match ends here too, and the result is logged as not
            // found.
            if (!critRet.Any())
            {
                ScriptLogger.Log($"GDT Criteria {critTag} was not found or no GDT check with specified tolerance was found!");
                return null;
            }

            // Passing true means the result is a fresh IN_GDTCriteriaDetail built from the match's
            // CriteriaDetail, not the instance held in _gdtCritDetailItems.
            if (HasDuplicates(critRet, true, out var critItem))
                throw new ScriptCommandException(
                    $"Criteria {critTag} is not a GD&T check or duplicate checks exist with the same name. Specify a tolerance for duplicate checks.",
                        ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            return (IN_GDTCriteriaDetail?)critItem;
        }

        /// <summary>
        /// Returns true as soon as a second element is seen, and false for zero or one element.
        /// criteriaDetail receives the first element, either as is or rewrapped as
        /// IN_GDTCriteriaDetail when isGdtCheck is set, and keeps it even when the method returns
        /// true. An empty list gives false and null.
        /// </summary>
        public bool HasDuplicates(List<IN_CriteriaDetailBase> criteriaDetails, bool isGdtCheck, out IN_CriteriaDetailBase? criteriaDetail)
        {
            var ret = false;
            criteriaDetail = null;
            foreach (var cDetail in criteriaDetails)
                if (isGdtCheck)
                {
                    if (criteriaDetail == null)
                        criteriaDetail = new IN_GDTCriteriaDetail(cDetail.CriteriaDetail);

                    else
                    {
                        ret = true;
                        break;
                    }
                }
                else
                {
                    if (criteriaDetail == null)
                        criteriaDetail = cDetail;
                    else
                    {
                        ret = true;
                        break;
                    }
                }

            return ret;
        }

        /// <summary>
        /// Lists the plain details first and the GD&amp;T details after them, one detail's text per
        /// line.
        /// </summary>
        public override string ToString()
        {
            var output = "";

            foreach (var critDetail in _critDetailItems)
            {
                if (!string.IsNullOrWhiteSpace(output)) output += "\n";

                var isActive = critDetail.CriteriaDetail.Active;
                var critName = critDetail.CriteriaName;
                output += $"{critName}  Active: {isActive}  ";
                // The replacement runs over the whole accumulated string, so θ in earlier details'
                // ToOutput text is also rewritten as theta.
                output = output.Replace("θ", "theta");

                output += critDetail.ToOutput();
            }

            foreach (var gdtCritDetail in _gdtCritDetailItems)
            {
                if (!string.IsNullOrWhiteSpace(output)) output += "\n";

                // Pattern details get no name or Active header here; their ToOutput switches to
                // PatternToOutput.
                if (gdtCritDetail.CriteriaDetail is not GDTPatternCriteriaDetailViewModel)
                {
                    var isActive = gdtCritDetail.CriteriaDetail.Active;
                    var critName = gdtCritDetail.CriteriaName;
                    output += $"{critName}  Active: {isActive}  ";
                    output = output.Replace("θ", "theta");
                }

                output += gdtCritDetail.ToOutput();
            }
            return output;
        }
    }

    /// <summary>
    /// Wraps one criteria detail view model for scripting. Values are read through the display
    /// factory and the toleranced criteria provider, and changes are made through commands run on
    /// CurrentFacade.
    /// </summary>
    public class IN_CriteriaDetailBase : IN_Data
    {
        /// <summary>
        /// These fields are assigned only in the detail constructor. Each typed view model field is
        /// set only when the detail is of that type.
        /// </summary>
        protected readonly ICriteriaDisplaySingleFactory _displayFactory;
        protected readonly ITolerancedCriteriaProvider _tolerancedCriteriaProvider;
        protected readonly CriteriaDetailViewModel? _criteriaDetail;
        protected readonly GDTCriteriaDetailViewModel? _gdtCriteriaDetail;
        protected readonly GDTPatternCriteriaDetailViewModel? _gdtPatternCriteriaDetail;

        public ITolerancedCriteriaDouble Criteria { get; }

        public ICriteriaDetail CriteriaDetail { get; }

        /// <summary>
        /// Leaves Criteria, CriteriaDetail and the providers unset, so members that read them will
        /// not work on an instance built this way.
        /// </summary>
        public IN_CriteriaDetailBase()
        {
        }

        /// <summary>
        /// The three type tests are independent; whichever match, CriteriaDetail ends up as the
        /// same detail object.
        /// </summary>
        public IN_CriteriaDetailBase(ICriteriaDetail detail)
        {
            if (detail is GDTPatternCriteriaDetailViewModel gdtpattern)
            {
                _gdtPatternCriteriaDetail = gdtpattern;
                CriteriaDetail = _gdtPatternCriteriaDetail;
            }

            if (detail is GDTCriteriaDetailViewModel gdt)
            {
                _gdtCriteriaDetail = gdt;
                CriteriaDetail = _gdtCriteriaDetail;
            }

            if (detail is CriteriaDetailViewModel crit)
            {
                _criteriaDetail = crit;
                CriteriaDetail = _criteriaDetail;
            }

            // When the detail is of none of the three types, CriteriaDetail stays null, the ?.
            // gives null and the else branch reads the factory from detail directly.
            if (CriteriaDetail?.CriteriaDisplayFactory is IGdtCriteriaDisplaySingleFactory gdtDisplayFactory)
            {
                _displayFactory = gdtDisplayFactory;
                _tolerancedCriteriaProvider = gdtDisplayFactory.TolerancedCriteriaProvider;
                Criteria = _tolerancedCriteriaProvider.Value;
            }
            else
            {
                _displayFactory = (ICriteriaDisplaySingleFactory)detail.CriteriaDisplayFactory;
                _tolerancedCriteriaProvider = _displayFactory.TolerancedCriteriaProvider;
                Criteria = _tolerancedCriteriaProvider.Value;
            }

            // Set from the original detail's type, so it is true for any
            // GDTCriteriaDetailViewModel, derived types included.
            IsGDTCheck = detail is GDTCriteriaDetailViewModel;
        }

        public override string ToString()
        {
            // θ is spelled out as theta in the name, matching the collection's ToString.
            var shortCritName = Criteria.Criteria.Id.CriteriaName().Replace("θ", "theta");

            return $"{shortCritName}  Active: {Active}  " +
                   ToOutput();
        }

        protected override string GetName()
        {
            throw new ScriptCommandException("'CriteriaName' should be used to retrieve name of criteria",
                                             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        /// <summary>
        /// Is criteria a GDT check?
        /// </summary>
        [Output("Is criteria a GDT check?.")]
        public virtual bool IsGDTCheck { get; }

        private bool IsPatternGdt { get; }


        [Output("Criteria Name")]
        public string CriteriaName => Criteria.Criteria.Id.CriteriaName();

        /// <summary>
        /// Criteria active?
        /// </summary>
        [Parameter("Criteria active?")]
        public bool Active
        {
            // The getter reads the view model's flag; the setter runs a SetCriteriaActiveCommand
            // for this criterion's provider synchronously.
            get => CriteriaDetail.Active;
            set
            {
                var cmd = new SetCriteriaActiveCommand(CurrentFacade, [_tolerancedCriteriaProvider], value);
                RunSync(cmd);
            }
        }

        /// <summary>
        /// Actual value.  Will return a null value if length is unconvertible in current facade, e.g., R0 reported in IN Facade mode.
        /// </summary>
        [Output("Criteria Actual")]
        public double? Actual
        {
            get
            {
                // The raw, nullable actual display value and the display factory are passed
                // together to the scripting helper, which produces the double returned to scripts.
                return ScriptingCriteriaExtensionMethods.GetCriteriaFactoryDoubleForType(this, _displayFactory,
                    CriteriaDetail.CriteriaDisplayFactory.CreateActualDisplayProperty().GetNullableRawDisplayValue());
            }
        }

        /// <summary>
        /// Characteristic Id for criteria.
        /// </summary>
        [Parameter("Characteristic Id")]
        public string? CharacteristicId
        {
            // A blank characteristic id is reported as null; the display property is created twice
            // when the id is not blank.
            get => !string.IsNullOrWhiteSpace(CriteriaDetail.CriteriaDisplayFactory.CreateCharacteristicIdDisplayProperty().BuildingValue)
                ? CriteriaDetail.CriteriaDisplayFactory.CreateCharacteristicIdDisplayProperty().BuildingValue
                : null;
            // Writes the id through the provider's characteristic id settings, keyed by the
            // criterion's id.
            set => _tolerancedCriteriaProvider.GetCharacteristicsIdSettings().SetId(Criteria.Id, value);
        }

        /// <summary>
        /// Column visibility for Characteristic Id.
        /// </summary>
        [Parameter("Characteristic Id column visible?")]
        public bool CharacteristicIdVisible
        {
            // The value comes from the toy's characteristic id settings rather than from anything
            // held by this criterion.
            get => _tolerancedCriteriaProvider.Toy.CharacteristicsIdSettings.UsingCharacteristicIds;
            set
            {
                var cmd = new SetCharacteristicsIdColumnVisibilityCommand(CurrentFacade,
                    _tolerancedCriteriaProvider.Toy.CharacteristicsIdSettings.YieldList(), value);
                RunSync(cmd);
            }
        }

        /// <summary>
        /// In tolerance boolean.  Filtered criteria will still report true or false status.
        /// </summary>
        [Output(
            "Is Criteria in tolerance?  GD&T Checks report True if check passed; False if check failed.")]
        public bool? InTolerance
        {
            get
            {
                // In maps to true and Out maps to false; None or any other state gives null.
                switch (CriteriaDetail.CriteriaDeviationState)
                {
                    case CriteriaDeviationState.In:
                        return true;
                    case CriteriaDeviationState.Out:
                        return false;
                    case CriteriaDeviationState.None:
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Deviation value.
        /// </summary>
        [Output("Criteria Deviation")]
        public double? Deviation
        {
            get
            {
                // Uses the criterion's Delta, converted by the same helper that Actual uses.
                return ScriptingCriteriaExtensionMethods.GetCriteriaFactoryDoubleForType(this, _displayFactory, _tolerancedCriteriaProvider.Value.Criteria.Delta);
            }
        }

        /// <summary>
        /// Builds one line: nominal text, actual, characteristic id, the GD&amp;T flag, tolerance,
        /// deviation and tolerance state. Missing values print as None. A pattern detail takes a
        /// different path and is cast to IN_GDTCriteriaDetail for it.
        /// </summary>
        public string ToOutput()
        {
            if (CriteriaDetail is GDTPatternCriteriaDetailViewModel)
                return ((IN_GDTCriteriaDetail)this).PatternToOutput();

            var output = "";
            output += GetNominalOutput();

            var actualToPrint = Actual == null ? "None" : Convert.ToString(Actual);
            output += $"Actual: {actualToPrint}  ";
            output += $"Characteristic ID: {(CharacteristicId == null ? "None" : CharacteristicId)} ";
            output += $"Is GD&T?: {IsGDTCheck}  ";
            output += GetToleranceOutput();
            // For a GD&T dimension check, the criterion's Actual, converted to display length with
            // null treated as 0, is printed as the deviation instead of the Deviation property.
            if (this is IN_GDTCriteriaDetail && ((CriteriaGDT)Criteria.Criteria).Check is GDTCheckDimensionToy)
                output +=
                    $"Deviation: {ConvertFromBuildingToDisplayLength(_tolerancedCriteriaProvider.Value.Criteria.Actual.GetValueOrDefault())}  ";
            else output += $"Deviation: {Deviation}  ";
            // The same state mapping as InTolerance, written as Out, In or None; the trailing
            // newline ends this detail's line.
            output += $"In/Out of Tolerance: {(CriteriaDetail.CriteriaDeviationState == CriteriaDeviationState.Out ? "Out" : CriteriaDetail.CriteriaDeviationState == CriteriaDeviationState.In ? "In" : "None")}\n";
            return output;
        }

        /// <summary>
        /// Empty by default; derived wrappers can override it to put nominal text before Actual in
        /// ToOutput.
        /// </summary>
        protected virtual string GetNominalOutput()
        {
            return string.Empty;
        }

        protected virtual string GetToleranceOutput()
        {
            // Assumes the tolerance display factory is single-valued and that its provider yields
            // an ISetHighTolerance. The resulting label is built with building-to-display length
            // conversion.
            var toleranceProvider = (IToleranceProvider<ISetHighTolerance>)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider;
            var setHighTolerance = toleranceProvider.GetTolerance();
            return
                $"Tolerance: {ToleranceLabelBuilder.GetToleranceString(setHighTolerance, new ConvertToScriptUnits(val => ConvertFromBuildingToDisplayLength(val)))}  ";
        }
    }
}
