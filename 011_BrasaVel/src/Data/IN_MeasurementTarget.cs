/*
 * Generic scripting base that wraps a measurement target view model whose toy type is both a Toy
 * and an IMeasurementTarget.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    public abstract class IN_MeasurementTarget<TToyType> : IN_DataTyped<MeasurementTargetViewModel<TToyType>>
        where TToyType : Toy, IMeasurementTarget
    {
        public IN_MeasurementTarget(MeasurementTargetViewModel<TToyType> toy) : base(toy) { }
        
    }
}
