/*
 * Holds alignment settings that are saved and loaded through the Blur serializer, plus a static
 * helper that pairs points by name and turns fit results into error sets. AlignmentSettingsBase
 * keeps a tolerance, a scale flag, an output flag for the expectation vector group and six
 * per-axis movement and rotation permissions. Its reading constructor consumes fields in exactly
 * the order Serialize writes them, branching on the saved schema version. Derived settings append
 * their own fields after the base ones. NetworkAlignmentSettings swaps in a high-only tolerance by
 * overriding CreateInitialTolerance, which Set and SetupTolerances both call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Fitting;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology
{
	/// <summary>
	/// Schema version 2 marks the addition of the axis permissions; the reading constructor uses
	/// the saved version to decide whether those six booleans are present.
	/// </summary>
	[Blur("AlignmentSettingsBase", 2)]
	public class AlignmentSettingsBase : IBlurSerializable, IOutputSettings, ISetupTolerances, IToleranceProvider<ISetToleranceDeviation>
	{
		/// <summary>
		/// Stays null after the parameterless constructor until Set, SetupTolerances or
		/// deserialization creates it, so SetTolerance requires one of those to have run first.
		/// </summary>
		private SetToleranceDeviation Tolerance;
        public bool VaryScale;
        private bool _makeVectorGroup;

        //BlurSchema v 2
        //These settings allow the user to manual specify that one or more alignment coordinate axes can not be altered,
        //as evidenced by specifying that the best-fit or search optimizations not allow their adjustment.
        //Note that each software alignment engine will be affected/accept the choice differently.
        public bool AllowMovementX,
                    AllowMovementY,
                    AllowMovementZ,
                    AllowRotationX,
                    AllowRotationY,
                    AllowRotationZ;

        //determines whether an interface is shown (locked items are unchecked and greyed out)
        public bool AnyLockedDOFs { get { return !AllowMovementX || !AllowMovementY || !AllowMovementZ || !AllowRotationX || !AllowRotationY || !AllowRotationZ; } }
        /// <summary>
        /// True when at least one of the six flags allows adjustment; with all six false this is
        /// false while AnyLockedDOFs is true.
        /// </summary>
        public bool AnyUnlockedDOFs { get { return AllowMovementX || AllowMovementY || AllowMovementZ || AllowRotationX || AllowRotationY || AllowRotationZ; } }

        /// <summary>
        /// Only the expectation vector group output is supported: every other child reports false
        /// here and in GetMakeOutput, and SetMakeOutput ignores it.
        /// </summary>
        public virtual bool CanMakeOutput(PrescribedChild chk)
		{
			return chk == PrescribedChild.ExpectationVectorGroup;
		}

		public virtual bool GetMakeOutput(PrescribedChild chk)
		{
			return chk == PrescribedChild.ExpectationVectorGroup
					   ? _makeVectorGroup
					   : false;
		}

		public virtual void SetMakeOutput(bool val, PrescribedChild chk)
		{
			if(chk == PrescribedChild.ExpectationVectorGroup)
				_makeVectorGroup = val;
		}

		/// <summary>
		/// The write order must match the reading constructor exactly; derived classes call this
		/// first and then append their own fields.
		/// </summary>
		public virtual void Serialize(BlurSerializer s)
		{
			s.Write(Tolerance);
			s.Write(VaryScale);
			s.Write(_makeVectorGroup);

            //BlurSchema v 2
            s.Write(AllowMovementX);
            s.Write(AllowMovementY);
            s.Write(AllowMovementZ);
            s.Write(AllowRotationX);
            s.Write(AllowRotationY);
            s.Write(AllowRotationZ);
        }

		protected AlignmentSettingsBase(BlurSerializer s)
		{
			// A saved version below 1 holds an extra leading double, which is read and dropped so
			// the following reads stay aligned.
			int ver = s.GetSavedSchema(this);
			if(ver < 1)
				s.ReadDouble();

			Tolerance = (SetToleranceDeviation)s.ReadObject();
			VaryScale = s.ReadBool();
			_makeVectorGroup = s.ReadBool();

            if (ver >= 2)  //BlurSchema v 2: added rotational/translation axes locks
            {
                AllowMovementX  = s.ReadBool();
                AllowMovementY  = s.ReadBool();
                AllowMovementZ  = s.ReadBool();
                AllowRotationX  = s.ReadBool();
                AllowRotationY  = s.ReadBool();
                AllowRotationZ  = s.ReadBool();
            }
            else                //any older save gets all axes allowed to move (existing behavior)
                AllowMovementX = AllowMovementY = AllowMovementZ = AllowRotationX = AllowRotationY = AllowRotationZ = true;
        }

		/// <summary>
		/// Every axis starts free; the tolerance remains unset until Set or SetupTolerances.
		/// </summary>
		public AlignmentSettingsBase()
		{
            AllowMovementX = AllowMovementY = AllowMovementZ = AllowRotationX = AllowRotationY = AllowRotationZ = true;
        }

		/// <summary>
		/// Chaining to this() sets the axis defaults before Set overwrites them from the source.
		/// </summary>
		public AlignmentSettingsBase(AlignmentSettingsBase source) : this()
		{
			Set(source);
		}

		public void SetTolerance(SetToleranceDeviation tolerance)
		{
			Tolerance.Set(tolerance);
		}

		/// <summary>
		/// Builds a new tolerance through the virtual CreateInitialTolerance and copies values into
		/// it, instead of keeping the source's instance, so a derived type keeps its own tolerance
		/// kind.
		/// </summary>
		public void Set(AlignmentSettingsBase source)
		{
			_makeVectorGroup = source._makeVectorGroup;
			VaryScale = source.VaryScale;
			Tolerance = CreateInitialTolerance();
			Tolerance.Set(source.Tolerance);

            //BlurSchema v 2
            AllowMovementX = source.AllowMovementX;
            AllowMovementY = source.AllowMovementY;
            AllowMovementZ = source.AllowMovementZ;
            AllowRotationX = source.AllowRotationX;
            AllowRotationY = source.AllowRotationY;
            AllowRotationZ = source.AllowRotationZ;
        }

		protected virtual SetToleranceDeviation CreateInitialTolerance()
		{
			return SetToleranceDeviation.CreateUnset();
		}

		/// <summary>
		/// An existing tolerance, from Set or deserialization, wins; the defaults apply only when
		/// none has been created yet.
		/// </summary>
		public virtual void SetupTolerances(IDefaultTolerances defaultTolerances)
		{
			if(Tolerance != null)
			{
				return;
			}

			CreateInitialTolerance(defaultTolerances);
		}

		private void CreateInitialTolerance(IDefaultTolerances defaultTolerances)
		{
			Tolerance = CreateInitialTolerance();
			Tolerance.Set(defaultTolerances.Alignment);
		}

        #region IToleranceProvider

        public ISetToleranceDeviation GetTolerance()
        {
            return Tolerance;
        }
        #endregion
    }

	[Blur("AlignmentRelationshipSettings", 0)]
	public class AlignmentRelationshipSettings : AlignmentSettingsBase
	{
		/// <summary>
		/// Created once here and readonly; Set and SetupTolerances copy values into it, and only
		/// the reading constructor replaces the instance.
		/// </summary>
		public readonly SetToleranceDeviation AngularTolerance = SetToleranceDeviation.CreateUnset();

		public bool UseDirectSearch;

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);

			s.Write(AngularTolerance);
			s.Write(UseDirectSearch);
		}

		/// <summary>
		/// Reads the two added fields after all base fields, in the same order Serialize writes
		/// them.
		/// </summary>
		protected AlignmentRelationshipSettings(BlurSerializer s)
			: base(s)
		{
			AngularTolerance = (SetToleranceDeviation)s.ReadObject();
			UseDirectSearch = s.ReadBool();
		}

		public AlignmentRelationshipSettings() { }

		/// <summary>
		/// The implicit base parameterless constructor runs first, so the axis flags start true
		/// before Set copies them.
		/// </summary>
		public AlignmentRelationshipSettings(AlignmentRelationshipSettings source)
		{
			Set(source);
		}

		public void Set(AlignmentRelationshipSettings source)
		{
			base.Set(source);
			UseDirectSearch = source.UseDirectSearch;
			AngularTolerance.Set(source.AngularTolerance);
		}
		/// <summary>
		/// Unlike the base tolerance, the angular tolerance is overwritten from the defaults on
		/// every call, even when already set.
		/// </summary>
		public override void SetupTolerances(IDefaultTolerances d)
		{
			base.SetupTolerances(d);
			AngularTolerance.Set(d.AngularDimensions.UserDefinedTolerance);
		}
	}

    [Blur("NetworkAlignmentSettings", 0)]
	public class NetworkAlignmentSettings : AlignmentSettingsBase
	{
		public NetworkAlignmentSettings() { }

		protected NetworkAlignmentSettings(BlurSerializer s) : base(s) { }

		public NetworkAlignmentSettings(AlignmentSettingsBase settingsBase) : base(settingsBase) { }

		/// <summary>
		/// Every tolerance this type creates is a high-only wrapper around an unset tolerance; base
		/// Set and SetupTolerances then copy values into that wrapper.
		/// </summary>
		protected override SetToleranceDeviation CreateInitialTolerance() => CreateHighOnlyTolerance(SetToleranceDeviation.CreateUnset());

		private static SetToleranceDeviationHighOnly CreateHighOnlyTolerance(SetToleranceDeviation initialTolerance) => new SetToleranceDeviationHighOnly(initialTolerance);
	}

	public static class BestFitPointsHelper
	{
		/// <summary>
		/// Returns (index in A, index in B) pairs. For each A point, B is scanned in order and the
		/// first name match is taken. If that B index is already paired, redundantNames is set and
		/// this A is skipped without trying later B points. Example: A = [P1, P1], B = [P1] gives
		/// only (0, 0), with redundantNames true. No index from either list appears twice.
		/// </summary>
		public static List<Tuple<int, int>> NameMatchPointSets(List<PointToy> listA, List<PointToy> listB, out bool redundantNames, bool matchPartialNames)
		{
			var matches = new List<Tuple<int, int>>();
			redundantNames = false;

			for(var iA = 0; iA < listA.Count; ++iA)
			{
				PointToy jA = listA[iA];
				for(var iB = 0; iB < listB.Count; ++iB)
				{
					PointToy jB = listB[iB];
					if(NamesMatch(jA.Name, jB.Name, matchPartialNames))
					{
						if(matches.Any(match => match.Item2 == iB))
						{
							redundantNames = true;
							break;
						}

						matches.Add(new Tuple<int, int>(iA, iB));

						// Yes, break here immediately. Don't remove, no matter how redundant the previous condition is.
						break;
					}
				}
			}

			return matches;
		}

		/// <summary>
		/// Exact mode compares case-insensitively; partial mode is a case-sensitive substring test
		/// in either direction, so P1 matches P10.
		/// </summary>
		private static bool NamesMatch(string nameA, string nameB, bool matchPartialNames)
		{
			if(!matchPartialNames)
			{
				return string.Compare(nameA, nameB, true) == 0;
			}

			return nameA.Contains(nameB) || nameB.Contains(nameA);
		}

		/// <summary>
		/// Returns null when the fit has no points. Unless IgnoreWeights is set, each delta
		/// component is multiplied by its weight component reduced to zero or one, so a point
		/// weighted only in Z reports only its Z error, and Value is the length of that masked
		/// delta.
		/// </summary>
		public static ErrorSet GetErrorSetFromFit(BestFitPointsToPoints bft)
		{
			if(bft.points.Count == 0)
			{
				return null;
			}

			var errorSet = new ErrorSet();

			foreach(BestFitPoint point in bft.points)
			{
				NVector3 delta = point.delta;
				if(!bft.IgnoreWeights)
				{
					NVector3 weight = point.weight.GetComponentsZeroOrOne();
					delta = delta.MultiplyComponents(ref weight);
				}
				errorSet.ErrorList.Add(new ErrorItemVec { Name = point.name, Value = delta.Length(), Delta = delta, SourceEntity = point.actualSourceEntity });
			}

			if(errorSet.ErrorList.Count < 1)
				return null;
			return errorSet;
		}

		public static ErrorSet GetErrorSetFromFit(FitPointsToObjects bft)
		{
			// A null fit, a null point list and an empty list all return null.
			if(bft?.Points?.Count is 0 or null)
			{
				return null;
			}

			var errorSet = new ErrorSet();

			foreach(var point in bft.Points)
			{
				// Value comes from the point's own error; Delta is not set for these items.
				errorSet.ErrorList.Add(new ErrorItemVec { Name = point.name, Value = point.error, SourceEntity = point.sourceEntity });
			}

			if(errorSet.ErrorList.Count < 1)
				return null;
			return errorSet;
		}
	}
}
