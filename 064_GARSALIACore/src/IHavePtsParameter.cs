namespace GARSALIA.Core
{
    /// <summary>
    /// A parameter made of points (a poly-line or a perimeter).
    /// </summary>
    public interface IHavePtsParameter : IActionParameter, ITransformableParameter
    {
        List<IActionParamNVector> pts { get; }
        void AddPt(NVector3 pt);
    }
}
