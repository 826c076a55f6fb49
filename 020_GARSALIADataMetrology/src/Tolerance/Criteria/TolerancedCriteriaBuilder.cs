using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;


namespace GARSALIA.Data.Metrology.Tolerance.Criteria;


/// <summary>
/// Given a <see cref="ICriteriaDouble"/> object, builds up a Tolerance to wrap it via a <see cref="ITolerancedCriteriaDouble"/>.  If tolerance
/// cannot be constructed, this builder will return a null <see cref="ITolerancedCriteriaDouble"/>.  There are a number of criteria types that cannot
/// be toleranced (likely they use an adhoc tolerances built into the criteria) or should not be toleranced by their nature (e.g. Angle or AngleFromGlobal)
/// leading to a null returned tolerance.  For Overlap criteria, a tolerance will be created but owned by the <see cref="IDefaultTolerances"/>
/// </summary>
/// <example>
/// The ToleranceDictionary should be updated for every editing at the GD&amp;T dialog window, modifying the single tolerances in the dictionary,
/// or creating a new tolerance combination for each criteria or subset
/// </example>
public class TolerancedCriteriaBuilder
{
	/// <summary>
	/// May be null; SetupTolerance then builds a default tolerance each call without caching it.
	/// </summary>
	private readonly IDictionary<CriteriaId, ISetHighTolerance> _toleranceSet;
	private readonly IDefaultTolerances _defaultTolerances;
	private readonly ICriteriaDouble _criteriaDouble;

	private TolerancedCriteriaBuilder
		(IDictionary<CriteriaId, ISetHighTolerance> toleranceSet, IDefaultTolerances defaultTolerances, ICriteriaDouble criteria)
	{
		_toleranceSet		= toleranceSet;
		_defaultTolerances	= defaultTolerances;
		_criteriaDouble		= criteria;
	}

	/// <summary>
	/// Given a <see cref="ICriteriaDouble"/> object, builds up a Tolerance to wrap it via a <see cref="ITolerancedCriteriaDouble"/>.  If tolerance
	/// cannot be constructed, this will return a null <see cref="ITolerancedCriteriaDouble"/> and return false.
	/// </summary>
	/// <param name="toleranceSet"></param>
	/// <param name="defaultTolerances"></param>
	/// <param name="criteria"></param>
	/// <param name="newTolerancedCriteria">The created tolerance; null when the method returns false. </param>
	/// <returns>true if a tolerance could be created, otherwise false.</returns>
	/// <example>
	/// The ToleranceDictionary should be updated for every editing at the GD&amp;T dialog window, modifying the single tolerances in the dictionary,
	/// or creating a new tolerance combination for each criteria or subset
	/// </example>
	public static bool CanCreate
		(
			IDictionary<CriteriaId, ISetHighTolerance> toleranceSet,
			IDefaultTolerances? defaultTolerances, ICriteriaDouble? criteria,
			out ITolerancedCriteriaDouble? newTolerancedCriteria
		)
	{
		// Null arguments are not checked here; a null criteria fails in CreateNew with a
		// NullReferenceException.
		var builder = new TolerancedCriteriaBuilder(toleranceSet, defaultTolerances, criteria);

		newTolerancedCriteria = builder.Create();
        
        return newTolerancedCriteria is not null;
	}

	/// <summary>
	/// Constructs a <see cref="ITolerancedCriteriaDouble"/> using the internally configured strategy.
	/// </summary>
	/// <returns>
	/// An instance of <see cref="ITolerancedCriteriaDouble"/> if the operation is successful; 
	/// otherwise <see langword="null"/>.
	/// </returns>
	[CanBeNull]
	private ITolerancedCriteriaDouble? Create()
	{
		// Criteria types that cannot be toleranced give null, and CanCreate then reports false.
		var tolCriteria = CreateNew(); if(tolCriteria == null) { return null; }

		// Only criteria that also implement ISetTolerance receive a tolerance; others are returned
		// as built.
		if (ToleranceNeedsToBeSetup(tolCriteria, out var canSetTolerance)) SetupTolerance(canSetTolerance);

		return tolCriteria;
	}

	private ITolerancedCriteriaDouble? CreateNew() => _criteriaDouble.CreateTolerancedCriteriaDouble();

	private static bool ToleranceNeedsToBeSetup(ITolerancedCriteriaDouble tolerancedCriteria, out ISetTolerance? canSetTolerance)
	{
		canSetTolerance = null;
		if (tolerancedCriteria is ISetTolerance canSetTol)
		{
			canSetTolerance = canSetTol;
			return true;
		}
		return false;
	}

	private void SetupTolerance(ISetTolerance tolCriteria)
	{
		var criteriaId = _criteriaDouble.Id;
		ISetHighTolerance? criteriaTolerance = null;

		// A tolerance that is already in the set is reused, so edits stored in the dictionary win
		// over defaults.
		if (_toleranceSet?.TryGetValue(criteriaId, out criteriaTolerance) != true)
		{
			// A newly created default is stored before being marked inactive, so the set holds the
			// inactive instance that later lookups return.
			criteriaTolerance = criteriaId.CreateDefaultTolerance(_defaultTolerances);

			if (_toleranceSet != null)
				_toleranceSet[criteriaId] = criteriaTolerance;
			// Only deviation tolerances are made inactive; other ISetHighTolerance kinds stay
			// active.
			if (criteriaTolerance is ISetToleranceDeviation setToleranceDeviation)
				setToleranceDeviation.SetInactive();
		}
		tolCriteria.SetTolerance(criteriaTolerance);
	}
}
