using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data;

/// <summary>
/// Contract for the sample-to-sample statistics context: one control node plus any number of sample
/// nodes, one of which is active at a time.
/// </summary>
public interface ISPCManager : IRefreshable
{
    bool SPCActive { get; }
    SPCControlNode ControlNode { get; }

    /// <summary>
    /// Get the context node that the SPCManager considers "active." May be the control node or one of the sample nodes
    /// </summary>
    ContextNode ActiveNode { get; }

    /// <summary>
    /// Boolean to tell you if the control node is the activeNode.
    /// </summary>
    bool ControlNodeIsActive { get; }

    event EventHandler SPCContextChanged;

    /// <summary>
    /// Asynchronous because adding a sample creates a new context node; callers should check
    /// IsValidSampleName before calling.
    /// </summary>
    Task<SPCSampleNode> AddSample(string name, string serial);

    /// <summary>
    /// The node passed should be one returned by GetSPCNodes, either the control node or a sample
    /// node.
    /// </summary>
    void ActivateSPCNode(ContextNode spcNodeToActivate);

    /// <summary>
    /// With includeControl false the list holds only the sample nodes.
    /// </summary>
    List<ContextNode> GetSPCNodes(bool includeControl);

    /// <summary>
    /// Given the control Toy, returns a dictionary of lists of details.
    /// Builds a list of the criteria options. Built from the control Toy's evaluations. 
    /// Creates a dictionary relating each toy to a list of the criteria options of the toy.
    /// </summary>
    Dictionary<Toy, List<ICriteriaDetail>> BuildSampleDetailsFromControl(Toy controlToy, NTransform frameOfReference);

    /// <summary>
    /// Creates composite criteria details and then returns a list of all criteriaDetails (control, samples, and composite).
    /// </summary>
    /// <returns></returns>
    List<(CriteriaId criteriaId, SPCStatisticsDouble statisticsDouble)> CalculateCompositeCriteriaDetails(Dictionary<Toy, List<ICriteriaDetail>> sampleDetails);

    /// <summary>
    /// Selector over the SPC context nodes, so a view can switch the active node through the common
    /// selectable-value binding.
    /// </summary>
    ISelectableValue<ContextNode> SPCNodesValue { get; }

    DelegateCommand ManageCommand { get; }
    DelegateCommand AddCommand { get; }

    /// <summary>
    /// Asynchronous command, unlike ManageCommand and AddCommand, which are plain delegate
    /// commands.
    /// </summary>
    IAsyncCommand SynchronizeCommand { get; }

    string ExtensionForTreeTitleContext();

    /// <summary>
    /// Example: Surgical Tools does not allow duplicate names.
    ///  returns an error message or invalid name if the name is not acceptable
    /// </summary>
    string IsValidSampleName(string proposedName);
}
