/*
 * A scripting action that creates a comparison and then fills it in. The base class runs its steps
 * in order: OnGetCommandFromThis builds an AddComparisonCommand from Name and Parent, that command
 * runs, and HarvestResults then works on the new comparison toy. HarvestResults applies the output
 * mode, copies the reference and measurement cubbies into the comparison's two buckets, and sends
 * a command that sets the desired output mode. It finally wraps the toy's view model in
 * NewComparison. HarvestResults relies on _command still being set, and the base clears it only
 * afterwards.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

#pragma warning disable IDE1006 // Naming Styles

namespace BrasaVel.Actions.Analysis;

[ExposeToScripting(Description = "Adds a comparison.")]
[Category("Analysis")]
public class IN_AddComparison:
    ScriptingCommandWithFacade<AddComparisonCommand>
{
    #region Constructors

    /// <summary>
    /// GetScriptTypeFromString builds commands by name through Activator.CreateInstance, and that
    /// call needs this public parameterless constructor.
    /// </summary>
    public IN_AddComparison()
    {
    }

    /// <summary>
    /// Null reference or measurement lists mean that nothing is copied into that bucket. The output
    /// mode is given as the enum member's name, for example "VectorGroup".
    /// </summary>
    public IN_AddComparison(string comparisonName,
        string? parent,
        string outputMode = nameof(ComparisonSettings.OutputMode.VectorGroup),
        List<string>? references = null,
        List<string>? measurements = null)
    {
        Name = comparisonName;
        Parent = parent;
        OutputMode = outputMode;
        References = references;
        Measurements = measurements;
    }

    #endregion

    #region Public Properties

    [Input("The name for the comparison.  None creates a system-defined name.")]
    public string? Name { get; set; }

    /// <summary>
    ///     Parent path for the new comparison.
    /// </summary>
    [CubbyInput("Parent path for the new comparison.  None puts it at the root. ",
        "Unable to find Parent \"{0}\"", 1, false, "None", "ParentCubby")]
    [CanBeNull]
    public string? Parent { get; set; }

    [BucketInput("List of reference objects", PrescribedChild.ReferenceBucket, null, 3)]
    [CanBeNull]
    public List<string>? References { get; set; }

    [BucketInput("List of input objects", PrescribedChild.Measurement, null, 4)]
    [CanBeNull]
    public List<string>? Measurements { get; set; }

    [EnumInput("Output Mode for the new comparison -- Vector_Group, Cloud or Mesh.", typeof(ComparisonSettings.OutputMode),
         2, false, nameof(ComparisonSettings.OutputMode.VectorGroup), ExcludeFromValidation = true)]
    public string OutputMode { get; set; } = nameof(ComparisonSettings.OutputMode.VectorGroup);

    #endregion

    #region Protected Methods

    protected override AddComparisonCommand OnGetCommandFromThis()
    {
        var cmd = new AddComparisonCommand(CurrentFacade);
        InputValidator.Parse(() => Parent, out Cubby parentCby);
        cmd.ParentCubby = parentCby;
        // Name is passed on unchanged, so a null name is left for the command to resolve.
        cmd.Name = Name;

        return cmd;
    }

    protected override void HarvestResults()
    {
        WaitForChanges();
        // The rest runs only when the command created a cubby that has a toy, so NewComparison
        // stays null otherwise.
        if(_command?.FirstNewCubbyCreated?.GetToy() is { } toy)
        {
            IFacade facade = _command.Facade;
            InputValidator.Parse<ComparisonSettings.OutputMode>(()=> OutputMode, out Enum outputEnum);
            // VectorGroup is the property's default, so only other modes are written straight into
            // the settings, flagged as user-set, and followed by a sweep.
            if (!outputEnum.Equals(ComparisonSettings.OutputMode.VectorGroup))
            {
                (toy as ComparisonToy).Settings.DesiredOutput = (ComparisonSettings.OutputMode)outputEnum;
                (toy as ComparisonToy).Settings.DesiredOutputSetByUser = true;
                this.CurrentFacade.DemandSweep();
            }

            // The path lists are resolved to cubbies here, after the comparison exists, so the
            // copies have target buckets.
            InputValidator.Parse(() => References, out List<Cubby> referenceLinks);
            InputValidator.Parse(() => Measurements, out List<Cubby> measurementLinks);
            if(referenceLinks.HasElements())
            {
                RunSync(new CopyCommand(facade, referenceLinks, (toy as ComparisonToy).GetReferenceBucket(), false));
            }
            if(measurementLinks.HasElements())
            {
                RunSync(new CopyCommand(facade, measurementLinks, (toy as ComparisonToy).GetInputBucket(), false));
            }

            // The mode is parsed again from the name. If parsing fails, output keeps the enum's
            // zero value. This command runs for every mode, VectorGroup included.
            Enum.TryParse<ComparisonSettings.OutputMode>(OutputMode, out ComparisonSettings.OutputMode output);
            SetComparisonDesiredOutputModeCommand cmd = new SetComparisonDesiredOutputModeCommand(facade, (toy as ComparisonToy).YieldList(), output);
            this.RunSync(cmd);

            // NewComparison is created only here, so scripts see it only after a successful run.
            var cVm = toy.GetViewModel(facade) as ComparisonToyViewModel;
            NewComparison = new IN_Comparison(cVm);

        }
    }

    [Output("Created Comparison - set after Run().")]
    public IN_Comparison? NewComparison { get; private set; } = null;

    /// <summary>
    /// Auto-completion is offered only for OutputMode, which supplies the enum type and no explicit
    /// values. Every other property gets (null, null).
    /// </summary>
    [AutoCompleteEnum]
    public static (Type? enumType, List<string>? values) AutoCompleteSource(IFacade _, string propertyName)
    {
        if (propertyName == nameof(OutputMode))
        {
            return (typeof(ComparisonSettings.OutputMode), null);
        }
        return (null, null);
    }

    #endregion
}
