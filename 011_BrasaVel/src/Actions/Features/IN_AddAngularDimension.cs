using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DimensionUserActions;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features;

/// <summary>
/// Scripting wrapper around AddAngularDimensionFeatureCommand; the command is built from Parent and
/// Input, and naming happens afterwards in HarvestResults.
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Adds an angular dimension.")]
public class IN_AddAngularDimension : ScriptingCommandWithFacade<AddAngularDimensionFeatureCommand>
{
    public IN_AddAngularDimension() { }

    /// <summary>
    /// All arguments are optional; a null Parent or Input stays null until OnGetCommandFromThis
    /// parses them.
    /// </summary>
    public IN_AddAngularDimension(string parent = null, List<string> inputs = null, string customName = null)
    {
        Parent = parent;
        Input = inputs;
        CustomName = customName;
    }

    [CanBeNull]
    [CubbyInput("Path to the parent for the new feature. Use 'None' to create the feature at the root of the tree).", null, 0, defaultStateLiterals: "None", MappedArgument = "Parent")]
    public string Parent { get; set; }

    [CanBeNull]
    [BucketInput("A List of inputs for the new feature.", PrescribedChild.ToysForInput, null, 1, defaultStateLiterals: "None", MappedArgument = "ToysForInput")]
    public List<string> Input { get; set; }

    [Input("Custom name for angular dimension.  If 'None', automated name will be applied.", 2, defaultStateLiterals: "None", ExcludeFromValidation = true)]
    public string CustomName { get; set; }

    /// <summary>
    /// Add an object to the Input list.  Create the list if it doesn't exist yet.
    /// </summary>
    /// <param name="obj">Item to add to the Input list.</param>
    [ScriptableMethod("Add an object to the Input list.")]
    public void AddInput(string obj)
    {
        // If Input list doesn't exist, instantiate it
        if (this.Input == null) { this.Input = new List<string>(); }

        // Add passed string to Input list
        this.Input.Add(obj);
    }

    /// <summary>
    /// Filling this command from an existing command clears CustomName, so a recorded step never
    /// carries a name that HarvestResults would apply again.
    /// </summary>
    protected override void OnSetThisFromCommand(AddAngularDimensionFeatureCommand cmd)
    {
        base.OnSetThisFromCommand(cmd);
        // Naming is performed when harvesting results.
        this.CustomName = null; // naming is performed when harvesting results
    }

    protected override AddAngularDimensionFeatureCommand OnGetCommandFromThis()
    {
        // Parse turns the Parent path into a Cubby and the Input paths into toys before the
        // command is created.
        InputValidator.Parse(() => this.Parent, out Cubby parent);
        InputValidator.Parse(() => this.Input, out List<Toy> inputs);

        return new AddAngularDimensionFeatureCommand(this.CurrentFacade, parent, inputs);
    }

    /// <summary>
    /// Applies the name first, then waits for the new toy to be wrapped, and only then builds the
    /// Dimension output.
    /// </summary>
    protected override void HarvestResults()
    {
        base.HarvestResults();

        var facade = this._command.Facade;

        // request to rename dimension.
        if (!string.IsNullOrWhiteSpace(this.CustomName))
        {
            // perform naming if user specified a custom name
            this._command.NewToy.Name = this.CustomName;
        }
        else 
        {
            // With no usable custom name (null, empty or whitespace), the automatic naming for the
            // dimension's input is applied.
            AddAngularDimensionUserAction.RenameDimensionInput(facade, _command.NewToy);
        }

        // wait for dimension implemented
        var angularDimensionFeatureToy = _command.NewToy.WaitForToyToBeWrapped(facade).GetToy();
        // If the wrapped toy cannot be found, Dimension stays null and no output is produced.
        if (angularDimensionFeatureToy == null) return;

        this.Dimension = new IN_AngularDimensionFeature(facade, angularDimensionFeatureToy.GetPath());
    }

    /// <summary>
    /// Gets the resulting linear dimension.
    /// </summary>
    /// <value>The dimension.</value>
    [Output("Resulting linear dimension")]
    public IN_AngularDimensionFeature Dimension { get; private set; }
}
