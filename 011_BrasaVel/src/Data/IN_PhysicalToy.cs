/*
 * Base class for script wrappers around physical toy view models, exposing position, transform and
 * normal as display-unit outputs, plus methods that change them. The getters return invalid values
 * when the wrapper is not Valid; otherwise they convert the toy's building values for display. The
 * position, normal and rotation setters reject toys that have a computable. The setters convert
 * script input to building units and combine it with the working frame from
 * CurrentFacade.Building.Converter. They then run a transform command with RunSync and wait with
 * WaitForChanges.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Localization;
using BrasaVel.Actions.Base;
#pragma warning disable CS0162
#pragma warning disable CS1574
#pragma warning disable CS1587
#pragma warning disable CS1591
#pragma warning disable SA1629

namespace BrasaVel.Data;

/// <summary>
/// Physical Toy like a CMM, Gage
/// </summary>
public abstract class IN_PhysicalToy<TPhysicalToyViewModel> : Base.IN_DataTyped<TPhysicalToyViewModel>
    where TPhysicalToyViewModel : IToyViewModel, IPhysicalToyViewModel
{
    protected IN_PhysicalToy()
    {
    }

    protected IN_PhysicalToy(TPhysicalToyViewModel physicalToyVm) : base(physicalToyVm)
    {
    }

    protected IN_PhysicalToy(string constructionName) : base(constructionName)
    {
    }

    protected IN_PhysicalToy(IFacade facade, string constructionName) : base(facade, constructionName)
    {
    }

    /// <summary>
    /// Returns the toy's computable only when it is a GeometryConstruction, and null for any other
    /// computable or none.
    /// </summary>
    protected GeometryConstruction GetMyGeometryConstruction(PhysicalToy toy)
    {
        if (toy.MyComputable is GeometryConstruction geom)
        {
            return geom;
        }

        return null;
    }

    /// <summary>
    /// Never returns false: a computed-output toy throws a Failure-level ScriptCommandException,
    /// and any other toy yields true.
    /// </summary>
    protected bool CanBeModified(PhysicalToy toy)
    {
        if (toy.IsComputedOutput)
        {
            throw new ScriptCommandException($"Cannot set this property for {Path} on a computed output.", Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        return true;
    }

    [Output("Position", null, false)]
    public NVector3 Position
    {
        get
        {
            if (!Valid)
            {
                return NVector3.Invalid;
            }

            // A wrapper that is Valid but whose toy is not a PhysicalToy, or has no position,
            // passes NVector3.Invalid through the display conversion.
            return ConvertFromBuildingToDisplayCoordinate(((ViewModel.GetToy() as PhysicalToy)?.GetPosition()) ?? NVector3.Invalid);
        }
    }

    [Output("Transform", null, false)]
    public NTransform Transform
    {
        get
        {
            // Unlike Position and Normal, an invalid wrapper gives null here rather than an
            // invalid value.
            if (!Valid)
            {
                return null;
            }

            // A missing toy or transform is replaced by a transform built from NVector3.Invalid
            // before conversion.
            var physicalToyTransform = ((ViewModel.GetToy() as PhysicalToy)?.Transform) ?? new NTransform(NVector3.Invalid);
            return ConvertFromBuildingToDisplayTransform(physicalToyTransform);
        }
    }

    [Output("Normal", null, false)]
    public NVector3 Normal
    {
        get
        {
            if (!Valid)
            {
                return NVector3.Invalid;
            }

            return ConvertFromBuildingToDisplayUnitVector(((ViewModel.GetToy() as PhysicalToy)?.GetDirection()) ?? NVector3.Invalid);
        }
    }

    [ScriptableMethod("Set Position.", false)]
    [Deprecated(DeprecationReason.Renamed, "07/06/2023", DeprecationType.Method, "SetPosition")]
    public void SetPositionOnNominal(double posX, double posY, double posZ)
    {
        // Only forwards to SetPosition; the Deprecated attribute marks it as renamed to that
        // method.
        SetPosition(posX, posY, posZ);
    }

    [ScriptableMethod("Set Position.", false)]
    public void SetPosition(double posX, double posY, double posZ)
    {
        var myToy = (PhysicalToy)ViewModel.GetToy();
        if (myToy.MyComputable != null)
        {
            throw new ScriptCommandException("Can't set position on a computed object.", Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        var workingTransform = ((PhysicalToy) ViewModel.GetToy()).Transform;
        // The current transform is combined with the ! operator result of the working frame toy's
        // Frame. Its translation is then overwritten with the converted coordinates, and its
        // product with WorkingFrame becomes the new transform.
        var newBuildingXForm = !CurrentFacade.Building.Converter.WorkingFrameToy.Frame * workingTransform;
        var newPosition = new NVector3(ConvertToBuildingLength(posX), ConvertToBuildingLength(posY), ConvertToBuildingLength(posZ));
        newBuildingXForm.SetTranslation(newPosition);
        var newXForm = CurrentFacade.Building.Converter.WorkingFrame * newBuildingXForm;

        // nameof keeps the property name passed to the command in step with the Transform member
        // it sets.
        var command = new SetPropertyOrFieldCommand(ViewModel.Facade, myToy, nameof(myToy.Transform), newXForm, myToy)
        {
            Description = Strings.Set + " " + PropertyStrings.Transform,
        };
        RunSync(command);
        WaitForChanges();
    }

    [ScriptableMethod("Set Normal", false)]
    public void SetNormal(double dirX, double dirY, double dirZ)
    {
        var myToy = (PhysicalToy)ViewModel.GetToy();
        var newTransform = new NTransform();

        if (myToy.MyComputable != null)
        {
            throw new ScriptCommandException("Can't set normal on a computed object.", Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // The direction is converted as a unit vector, rotated by WorkingFrame's rotation, and
        // normalized again after that rotation.
        var newProperty = new NVector3(dirX, dirY, dirZ);
        var newNormal = new NVector3(ConvertToBuildingUnitVector(newProperty));
        var newProperty2 = CurrentFacade.Building.Converter.WorkingFrame.MultiplyRot(newNormal).Normalize();
        // The new transform keeps the current translation and takes the rotated direction as its Z
        // axis.
        newTransform.SetOriginAndZAxis(myToy.Transform.GetTranslation(), newProperty2);
        var command = new SetPropertyOrFieldCommand(ViewModel.Facade, myToy, nameof(myToy.Transform), newTransform, myToy)
        {
            Description = Strings.Set + " " + PropertyStrings.Transform,
        };
        RunSync(command);
        WaitForChanges();
    }

    [ScriptableMethod("Set Position.", false)]
    [Deprecated(DeprecationReason.Renamed, "07/06/2023", DeprecationType.Method, "SetRotation")]
    public void SetRotationOnNominal(double rotX, double rotY, double rotZ)
    {
        // Only forwards to SetRotation; the Deprecated attribute marks it as renamed to that
        // method.
        SetRotation(rotX, rotY, rotZ);
    }

    [ScriptableMethod("Set Rotation.", false)]
    public void SetRotation(double rotX, double rotY, double rotZ)
    {
        if (((PhysicalToy) ViewModel.GetToy()).MyComputable != null)
        {
            throw new ScriptCommandException("Can't set rotation on a computed object.", Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        var transform = ((PhysicalToy) ViewModel.GetToy()).Transform;
        var newXForm = new NTransform();
        // Translation is copied from the current transform, so only the orientation changes.
        newXForm.SetTranslation(transform.GetTranslation());
        // The angles are converted to building units and built into a rotation, then
        // pre-multiplied by WorkingFrame's rotation. Only the rotation part of that product is
        // stored.
        var input = ConvertToBuildingAngleVector(new NAngleVector(rotX, rotY, rotZ));
        var right = new NTransform(input.rX, input.rY, input.rZ);
        var result = new NTransform();
        result.MultiplyRot(CurrentFacade.Building.Converter.WorkingFrame, right);
        newXForm.SetRotation(result.GetRotation());

        // Uses SetPhysicalToyTransformCommand with a one-item list, rather than the
        // property-setting command used by SetPosition and SetNormal.
        var command = new SetPhysicalToyTransformCommand(CurrentFacade, IEnumerableExtensions.YieldList((PhysicalToy)ViewModel.GetToy()), newXForm);
        RunSync(command);
        WaitForChanges();
    }

    [ScriptableMethod("Set Position and Rotation.", false)]
    public void SetPositionAndRotation(double posX, double posY, double posZ, double rotX, double rotY, double rotZ)
    {
        var newXForm = new NTransform();
        var newPosition = new NVector3(ConvertToBuildingLength(posX), ConvertToBuildingLength(posY), ConvertToBuildingLength(posZ));
        // The converted position is multiplied by WorkingFrame directly, unlike SetPosition, which
        // works through the working frame toy's Frame and the existing transform.
        newPosition = CurrentFacade.Building.Converter.WorkingFrame * newPosition;
        newXForm.SetTranslation(newPosition);
        // The angles are converted once as a vector, as in SetRotation.
        var input = ConvertToBuildingAngleVector(new NAngleVector(rotX, rotY, rotZ));
        var right = new NTransform(input.rX, input.rY, input.rZ);
        var result = new NTransform();
        result.MultiplyRot(CurrentFacade.Building.Converter.WorkingFrame, right);
        newXForm.SetRotation(result.GetRotation());

        var command = new SetPhysicalToyTransformCommand(CurrentFacade, IEnumerableExtensions.YieldList((PhysicalToy)ViewModel.GetToy()), newXForm);
        RunSync(command);
        WaitForChanges();
    }
}
