using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Constructions
{
    /// <summary>
    /// Groups the input toys into typed lists, built either from actual (measured) data or from
    /// nominals. Each list is built lazily on first access and cached, so it reflects AllToys as it
    /// stood at construction.
    /// </summary>
    public class InputBucketContents
    {
        private List<Physical_Toys.Cloud>? _clouds;
        private List<IPlanar>? _planars;
        private List<PlaneToy>? _planes;
        private List<IPointReducible>? _pointReducibles;
        private List<ILength>? _lengths;
        private List<IDirection>? _directionals;
        private List<IRay>? _rays;
        private List<INTransform>? _transforms;
        private List<CADToy>? _cads;
        private List<MeshToy>? _meshes;
        private List<PhysicalToy>? _physToys;

        public InputBucketContents(List<Toy> inputToys, bool forActuals)
        {
			// For actuals, constructions contribute their physical part, plain physical toys and
			// instruments pass through, and clouds and meshes are appended after the loop, so they
			// always come last in AllToys.
			var allToys = new List<Toy>();
			if (forActuals)
			{
				foreach (var toy in inputToys)
				{
					if (toy is Construction cons)
					{
						if (cons.GetActualPhysicalToy() is PhysicalToy physAct) //We want the physical part of constructions, not the construction (except for clouds and meshes which are handled separately below)
							allToys.Add(physAct);
					}
					else if (toy is Physical_Toys.Cloud || toy is MeshToy)
					{ } //Actual clouds and meshes are handled separately
					else if (toy is PhysicalToy || toy is Instrument)
						allToys.Add(toy);
				}
				// Clouds are added here rather than in the loop, so a cloud input is never
				// replaced by a physical part.
				allToys.AddRange(inputToys.OfType<Physical_Toys.Cloud>().ToList()); // Clouds are the only construction we will allow to be input as actuals.
				allToys.AddRange(InputBucket.GetMeshesForAnalysis(inputToys));
			}
			else
				allToys = inputToys.OfType<Construction>().Select(con => con.GetNominalOrComputedNominal()).OfType<Toy>().ToList();

			AllToys = allToys;
        }

        public IReadOnlyList<Toy> AllToys { get; }

        public List<GARSALIA.Data.Metrology.Physical_Toys.Cloud> Clouds => _clouds ?? (_clouds = AllToys.OfType<GARSALIA.Data.Metrology.Physical_Toys.Cloud>().ToList());

        public List<MeshToy> Meshes => _meshes ?? (_meshes = AllToys.OfType<MeshToy>().ToList());

        public List<PhysicalToy> PhysicalToys => _physToys ?? (_physToys = AllToys.OfType<PhysicalToy>().ToList());

        public List<IPlanar> Planars => _planars ?? (_planars = AllToys.OfType<IPlanar>().ToList());
        public List<PlaneToy> Planes => _planes ?? (_planes = AllToys.OfType<PlaneToy>().ToList());

        public List<IPointReducible> PointReducibles => _pointReducibles ?? (_pointReducibles = AllToys.OfType<IPointReducible>().ToList());

        public List<ILength> Lengths => _lengths ?? (_lengths = AllToys.OfType<ILength>().ToList());

        /// <summary>
        /// Directions that are not valid are left out, so Directionals and Cylinders can be shorter
        /// than the matching input count.
        /// </summary>
        public List<IDirection> Directionals => _directionals ?? (_directionals = AllToys.OfType<IDirection>().Where(d => d.GetDirection().IsValid()).ToList());

        public List<IRay> Rays => _rays ?? (_rays = AllToys.OfType<IRay>().ToList());

        /// <summary>
        /// Points and clouds implement INTransform but are kept out of the transform list.
        /// </summary>
        public List<INTransform> Transforms => _transforms ?? (_transforms = AllToys.OfType<INTransform>().Where(t => !(t is PointToy) && !(t is Physical_Toys.Cloud)).ToList());

		public List<CADToy> Cads => _cads ?? (_cads = AllToys.OfType<CADToy>().ToList()); 

		public int CloudPoints => Clouds.Sum(cld => cld.PointCount);
        /// <summary>
        /// Exact type match: subclasses of PointToyBase, such as PointToy, are excluded here.
        /// </summary>
        public List<PointToyBase> PointToyBases => PointReducibles.Where(t => t.GetType() == typeof(PointToyBase)).Cast<PointToyBase>().ToList();
        public List<PointToy> PointToys => PointReducibles.OfType<PointToy>().ToList();
        public List<LineToy> Lines => Lengths.OfType<LineToy>().ToList();
        public List<CircleToy> Circles => Planars.OfType<CircleToy>().ToList();
        public List<CylinderToy> Cylinders => Directionals.OfType<CylinderToy>().ToList();
        public List<ConeToy> Cones => PointReducibles.OfType<ConeToy>().ToList();
        public List<SphereToy> Spheres => PointReducibles.OfType<SphereToy>().ToList();

/// <summary>
/// Checks if preview and current are used for exactly the same entities. 
/// </summary>
/// <param name="nom">input bucket contents for the given nominal input toys</param>
/// <param name="act">input bucket contents for the given actual (measured) input toys</param>
/// <returns>True if nominal and actual items line up perfectly</returns>
public static bool DoNominalsAndActualsPerfectlyCorrespond(InputBucketContents nom, InputBucketContents act)
{
    // An empty side counts as corresponding, so a missing nominal or actual set never forces the
    // heavy update.
    if (nom.AllToys.Count == 0 || act.AllToys.Count == 0) // if either input is empty, no need to update heavily
        return true;

    if (nom.AllToys.Count != act.AllToys.Count) // if number of input objects is changing, they don't correspond, need to update heavily
        return false;

    // Correspondence is by position, so both buckets must have been built from inputs in the same
    // order.
    for (int ii = 0; ii < nom.AllToys.Count; ii++)
    {
        Toy nomToy = nom.AllToys[ii];
        Toy actToy = act.AllToys[ii];
        if (nomToy.GetType() != actToy.GetType()) // if the lists of types don't line up in the same way, they don't correspond perfectly (it is possible right now, but off by one kind of errors, could be possible, so check types on both to ensure a perfect line-up)
            return false;
    }
	return true;
}
    }
}
