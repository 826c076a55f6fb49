/*
 * Exposes one toleranced criterion by CriteriaId, with its value, owning toy and characteristics
 * settings. A nominal override is set from a double and removed by a separate call.
 */
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.Interfaces;

public interface ITolerancedCriteriaProvider : IExposeActiveTolerancedCriteria, INotifyPropertyChanged
{
	CriteriaId Id { get; }
	ITolerancedCriteriaDouble Value { get; }
	IToyWithTolerance ToyWithTolerance { get; } 
	CharacteristicsIdSettings GetCharacteristicsIdSettings();

	void SetNominalOverride(double nominalOverride);
	void RemoveNominalOverride();
}
