using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

public partial class CriteriaNVector
{
    /// <summary>X, Y, Z and magnitude of the nominal and actual vectors as they stand; an invalid vector gives null values.</summary>
    public void GetComponentCriteria(ComponentIds ids, out CriteriaLength x, out CriteriaLength y, out CriteriaLength z, out CriteriaLength mag)
    {
        x = Make(ids.X, v => v.x);
        y = Make(ids.Y, v => v.y);
        z = Make(ids.Z, v => v.z);
        mag = Make(ids.Mag, v => v.Length());
    }

    /// <summary>Radius, angle (degrees), height and magnitude of the nominal and actual vectors about the Z axis.</summary>
    public void GetComponentCriteriaCylindric(CylindricComponentIds ids, out CriteriaLength r, out CriteriaAngle theta, out CriteriaLength z, out CriteriaLength mag)
    {
        r = Make(ids.R, v => new NVectorCylindric(v).r);
        theta = new CriteriaAngle(ids.Theta)
        {
            Nominal = Nominal.IsValid() ? new NVectorCylindric(Nominal).theta : null,
            Actual = Actual.IsValid() ? new NVectorCylindric(Actual).theta : null
        };
        z = Make(ids.Z, v => v.z);
        mag = Make(ids.Mag, v => v.Length());
    }

    private CriteriaLength Make(CriteriaId id, Func<NVector3, double> part) => new CriteriaLength(id)
    {
        Nominal = Nominal.IsValid() ? part(Nominal) : null,
        Actual = Actual.IsValid() ? part(Actual) : null
    };
}
