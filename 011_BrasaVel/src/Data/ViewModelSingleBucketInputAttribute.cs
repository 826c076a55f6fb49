using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;

namespace BrasaVel.Data
{
	/// <summary>
	/// Marks a property on a <see cref="ScriptCommand"/> that requires <see cref="Toy"/>s from <see cref="InputBucket"/> with a single <see cref="Base.IN_Toy"/> selected.
	/// </summary>
	public class ViewModelSingleBucketInputAttribute : ViewModelInputAttribute
	{
		#region Constructors

        /// <summary>
		/// Constructs the InputAttribute.
		/// </summary>
        /// <param name="description">The description.</param>
		/// <param name="viewModelType">The view model type.</param>
		/// <param name="validationMessage">The validation message.</param>
		/// <param name="ordinalPosition">The order the input appears in.</param>
		/// <param name="isRequired">Determines if the user must input or select a value for this input.</param>
		/// <param name="defaultValue">The default value for this input.</param>
		/// <param name="mappedArgument">Overrides the argument name this input will map to.</param>
		/// <param name="filterArgIndex">The argument this property can be filtered by.</param>
		/// <param name="hideFromUI">Hide the argument from the UI.</param>
		/// <param name="constructor">The constructor for the Command Associated with the ScriptCommandViewModel.</param>
		public ViewModelSingleBucketInputAttribute(string description, System.Type viewModelType,
				string validationMessage = null, int ordinalPosition = 0, bool isRequired = false,
				string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1,
				bool hideFromUI = false, string constructor = "", bool ignoreUnexecutedCommand = false)
			: base(description, viewModelType, validationMessage, ordinalPosition, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
		{
			IgnoreUnexecutedCommand = ignoreUnexecutedCommand;
		}

        #endregion

        #region Methods

        /// <summary>
		/// Convert the command value to an Integrated Users Script value.
		/// </summary>
        /// <param name="commandValue">The command value.</param>
        /// <param name="propKey">The name of the property.</param>
        /// <param name="cmd">The Command being evaluated.</param>
        /// <returns>A converted command value to be evaluated by a script.
        /// Returns <i>null</i> if handling of this type of command is not defined.</returns>
		/// <exception cref="ScriptCommandException">Multiple input buckets found.  Currently no support for multiple input buckets</exception>
		public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
		{
			// Any value that is not a list of toys is treated as unsupported and yields null
			// rather than an error.
			if (commandValue is not List<Toy> commandValueToys)
				return null;
			if (IgnoreUnexecutedCommand && commandValueToys.Count == 0)
				return null;
			// An empty list has no bucket to read, so it yields no paths.
			if (commandValueToys.Count == 0)
				return new List<string>();
			if (commandValueToys.Count > 1)
				throw new ScriptCommandException("Multiple input buckets found.  Currently no support for multiple input buckets",
					ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

			// Get the children of input bucket.
			IEnumerable<Cubby> inputToyChildren = null;
			// A single null entry means no bucket was chosen, so the toys are read from the
			// command's "InputToys" property instead.
			if (commandValueToys.Count == 1 && commandValueToys[0] == null)
			{
				var inputToys = Expression.Lambda<Func<List<Toy>>>(Expression.Property(Expression.Constant(cmd), "InputToys")).Compile()();

				// With no input toys there is nothing to return, so null is returned instead of an
				// empty list.
				if (inputToys == null || !inputToys.Any())
				{
					return null;
				}

				// Each input toy maps to its first holder so both branches yield Cubby items, read
				// the same way in the loop.
				inputToyChildren = inputToys.Select(tc => tc.GetFirstHolderOfMe());
			}
			else
			{
				// The single entry must be an InputBucket; any other toy type makes this cast
				// throw.
				inputToyChildren = ((InputBucket)commandValueToys[0]).Children;
			}

			// Get the paths of all the children.
			var inputToyPaths = new List<string>();
			foreach (Cubby child in inputToyChildren)
			{
				// Paths keep the order of the children, one path per child.
				inputToyPaths.Add(child.GetToy().GetPath());
			}
			
			return inputToyPaths;
		}

		#endregion
	}
}
