/*
 * Turns toleranced criteria, statistics and group headings into numbered characteristic K-field
 * records. Every record goes through CreateCharacteristicInformation, which advances a
 * per-instance counter, so numbers start at 1 and run on across all calls on the same builder. The
 * two delegates format double values as display strings, one for angles and one for lengths.
 * CanBuild picks between them and wraps the tolerance in a CoordinateToleranceKFieldsBuilder that
 * later emits the tolerance K-fields.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Models.QDAS.Characteristics.QDASTolerances;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models.QDAS.Characteristics
{
    public class CharacteristicBuilder
    {
        private readonly Func<double?, string> _getLengthDisplayValue;
        private readonly Func<double?, string> _getAngleDisplayValue;

        private int _currentCharacteristicsNum;

        public CharacteristicBuilder(Func<double?, string> getLengthDisplayValue, Func<double?, string> getAngleDisplayValue)
        {
            _getLengthDisplayValue = getLengthDisplayValue;
            _getAngleDisplayValue = getAngleDisplayValue;
        }

        public CharacteristicKFieldInformation CreateCharacteristicInformation(
            string name,
            string characteristicDescription,
            MeasuredQuantityType measuredQuantityType,
            string value,
            GroupTypePositionalTolerance groupTypePositionalTolerance = GroupTypePositionalTolerance.None,
            string nominal = null,
            IBuildToleranceKFields toleranceKFieldBuilder = null)
        {
            // The counter is incremented before use, so the first record is number 1 and each
            // later one is one higher.
            _currentCharacteristicsNum++;
            return new CharacteristicKFieldInformation(_currentCharacteristicsNum, name, characteristicDescription, measuredQuantityType, value, groupTypePositionalTolerance, nominal, toleranceKFieldBuilder);
        }

        /// <summary>
        /// Returns false and leaves the output null when the tolerance can't be expressed as
        /// lower/upper deviations; no number is used up then, because the counter only advances in
        /// CreateCharacteristicInformation.
        /// </summary>
        public bool CanBuild(ITolerancedCriteriaDouble tolerancedCriteriaDouble , Func<string, string> getDescriptiveName, out CharacteristicKFieldInformation characteristicInformation)
        {
            characteristicInformation = null;
            
            var crit = tolerancedCriteriaDouble.Criteria;

            // Angle criteria use the angle formatter for actual, nominal and tolerance values; any
            // other criteria type uses the length formatter.
            var getDisplayValue = crit is CriteriaAngle ? _getAngleDisplayValue : _getLengthDisplayValue;
            var measuredQuantityType = MeasuredQuantityTypeHelper.GetMeasuredQuantityTypeForCriteriaTag(crit.Id.Tag);
            
            var name = crit.Id.CriteriaName();
            var toleranceData = tolerancedCriteriaDouble.GetTolerance();
            
            IBuildToleranceKFields tolKFieldBuilder = null;
            // Deviation tolerances are used as they are; GDT criteria are accepted only with a
            // high tolerance, which is adapted into a one-sided deviation.
            if (toleranceData is IToleranceDeviation tolDev)
            {
                tolKFieldBuilder = new CoordinateToleranceKFieldsBuilder(tolDev, getDisplayValue);
            }
            else if (tolerancedCriteriaDouble is GdtTolerancedCriteriaDouble)
            {
                if (toleranceData is not IHighTolerance highTol)
                    return false;
                else
                    tolKFieldBuilder = new CoordinateToleranceKFieldsBuilder(new HighToleranceToToleranceDeviationAdapter(highTol), getDisplayValue);
            }
            else
            {
                return false;
            }
            
            var actual = getDisplayValue(crit.Actual);
            
            // Without a nominal, the tolerance's upper value is formatted in its place; with
            // neither, the formatter receives null.
            var nominal = getDisplayValue(crit.Nominal ?? toleranceData?.Upper);

            // The descriptive name goes in as the characteristic name and the raw criteria name as
            // its description.
            characteristicInformation = CreateCharacteristicInformation(
                getDescriptiveName(name), name, measuredQuantityType, actual, nominal: nominal, toleranceKFieldBuilder: tolKFieldBuilder);
            
            return true;
            
        }

        /// <summary>
        /// Presents an upper-only tolerance as a deviation: lower is 0 and unused, so the K-field
        /// builder emits just the high tolerance and marks the lower limit unlimited.
        /// </summary>
        private class HighToleranceToToleranceDeviationAdapter : IToleranceDeviation
        {
            private IHighTolerance _highTol;

            public HighToleranceToToleranceDeviationAdapter(IHighTolerance highTol) => _highTol = highTol;
            public double Upper => _highTol.Upper;
            public bool UseUpper => true;
            public double Lower => 0;
            public bool UseLower => false;
        }

        /// <summary>
        /// Creates six characteristics in a fixed order (min, max, max absolute, average, RMS,
        /// count) with consecutive numbers, e.g. 1 to 6 on a fresh builder; the count is written
        /// with ToString instead of the length formatter.
        /// </summary>
        public List<CharacteristicKFieldInformation> Build (IStatisticsBindable s, Func<string, string> getDescriptiveName)
        {
            CharacteristicKFieldInformation Create(string label, MeasuredQuantityType measuredQuantityType, string value)
            {
                return CreateCharacteristicInformation(label, getDescriptiveName(label), measuredQuantityType, value);
            }
            
            var c1 = Create(s.MinMagnitude.Label, MeasuredQuantityType.Distance, _getLengthDisplayValue(s.MinMagnitude.BuildingValue));
            var c2 = Create(s.MaxMagnitude.Label, MeasuredQuantityType.Distance, _getLengthDisplayValue(s.MaxMagnitude.BuildingValue));
            var c3 = Create(s.MaxAbsMagnitude.Label, MeasuredQuantityType.Distance, _getLengthDisplayValue(s.MaxAbsMagnitude.BuildingValue));
            var c4 = Create(s.Avg.Label, MeasuredQuantityType.Distance, _getLengthDisplayValue(s.Avg.BuildingValue));
            var c5 = Create(s.RmsMagnitude.Label, MeasuredQuantityType.Distance, _getLengthDisplayValue(s.RmsMagnitude.BuildingValue));
            var c6 = Create(s.Count.Label, MeasuredQuantityType.Distance, s.Count.BuildingValue.ToString());
            List<CharacteristicKFieldInformation> characteristicsInformation = new List<CharacteristicKFieldInformation>
            {
                c1, 
                c2,
                c3, 
                c4, 
                c5,
                c6
            };

            return characteristicsInformation;
        }
        
        public CharacteristicKFieldInformation BuildGroupCharacteristic(string name, string description)
        {
            // A group heading has no value, so its value K-field gets an empty string, and
            // GroupType makes the group-type K-field present.
            return CreateCharacteristicInformation(name, description, MeasuredQuantityType.Distance, null, GroupTypePositionalTolerance.GroupType);
        }
    }
}
