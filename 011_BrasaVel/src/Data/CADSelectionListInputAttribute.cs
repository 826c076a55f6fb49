/*
 * Converts a list of CAD component selections held by a command property into a list of
 * selection-detail objects. The constructor hands the list base a null list type and a fixed
 * ICadComponentSelection destination type. ConvertCommandValueToDataType casts the value to IList
 * and walks each selection. For each one it takes a start point and a normal, either from the
 * model hit or from the first world ray depending on ExtractionMode. It pairs them with entity
 * details built from the command's facade and converts each result to TType.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UI.Interfaces.Graphics;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CADSelectionListInputAttribute : ListInputAttribute
    {
        /// <summary>
        /// order is added to ordinalPosition, so ordinalPosition 2 with order 3 gives position 5.
        /// </summary>
        public CADSelectionListInputAttribute(string description,
	        string extractionTypePropertyKey,
	        string validationMessage = null,
	        int ordinalPosition = 0,
	        bool isRequired = false,
	        string defaultValue = null,
	        string mappedArgument = null,
	        int filterArgIndex = -1,
	        bool hideFromUI = false,
	        string constructor = "",
	        int order = 0
        ) : base(description, null, typeof(ICadComponentSelection), validationMessage, ordinalPosition + order, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            ExtractionPropertyKey = extractionTypePropertyKey;
        }

        public string ExtractionPropertyKey { get; set; }
        /// <summary>
        /// The constructor does not set this, so it keeps CadExtractionMode's default unless given
        /// as a named attribute argument.
        /// </summary>
        public CadExtractionMode ExtractionMode { get; set; }

        public override List<TType> ConvertCommandValueToDataType<T, TType>(T listValues, ICommandBase cmd)
        {
            var selections = (IList)listValues;
            var results = new List<TType>();
            // An empty sequence skips the loop and returns an empty list, not null.
            if (listValues.YieldList().Count > 0)
            {
                foreach (ICadComponentSelection selection in selections)
                {
                    // In surface-point mode the point and normal come from the model hit. Otherwise
                    // they come from the first world ray, which must exist.
                    var startPoint = new IN_NVector(ExtractionMode == CadExtractionMode.SurfacePoints
                        ? selection.ComponentInfo.SelectedPointOnModel
                        : selection.SelectionRaysInWorld[0].startPoint);

                    var normal = ExtractionMode == CadExtractionMode.SurfacePoints
                        ? new IN_UnitVector(selection.ComponentInfo.SelectedNormalOnModel)
                        : new IN_UnitVector(selection.SelectionRaysInWorld[0].normal);

                    // The details combine the sub-entity's path, its entity type name and the
                    // selection's toy path, resolved against the command's facade.
                    var entityDetails = new IN_CADEntityDetails(cmd.Facade,
                        selection.ComponentInfo.SubEntity.Entity.EntityPath,
                        selection.ComponentInfo.SubEntity.Entity.TypeOfEntity.ToString(),
                        selection.Toy.GetPath());

                    // Convert.ChangeType returns the object unchanged when TType is exactly its
                    // type; any other target needs an IConvertible source, otherwise it throws
                    // InvalidCastException.
                    TType result = (TType)Convert.ChangeType(new IN_CADSelectionDetails(startPoint, normal, entityDetails), typeof(TType));
                    results.Add(result);
                }
            }
            return results;
        }
    }
}
