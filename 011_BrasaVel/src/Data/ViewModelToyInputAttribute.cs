using System;
using System.Linq.Expressions;
using System.Reflection;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using UI.Interfaces.Commands.Base;

namespace BrasaVel.Data
{
	/// <summary>
	/// Marks a property on a <see cref="ScriptCommand"/> that requires only a single specific toy.
	/// </summary>
	public class ViewModelToyInputAttribute : ViewModelInputAttribute
	{
		#region Properties

		/// <summary>
		/// Gets the wrapped toy type.
		/// </summary>
		public object ToyType { get; private set; }

		/// <summary>
		/// Gets or sets the toy data type.
		/// </summary>
		public Type ToyDataType { get; set; }
		
		/// <summary>
		/// Gets or sets the toy bucket tag for the input toy property.
		/// </summary>
		public PrescribedChild BucketTag { get; set; }

		/// <summary>
		/// Gets or sets the script property this input is attached to.
		/// </summary>
		internal System.Reflection.PropertyInfo ScriptPropertyInfo { get; set; }
		#endregion

        #region Constructors

        /// <summary>
        /// Constructs the InputAttribute.
        /// </summary>
		/// <param name="description">The description.</param>
		/// <param name="viewModelType">The view model type.</param>
		/// <param name="toyType">The toy type.</param>
		/// <param name="dataType">The toy data type.</param>
		/// <param name="requiredChildType">The bucket tag for the input toy property.</param>
		/// <param name="validationMessage">The validation message.</param>
        /// <param name="ordinalPosition">The order the input appears in.</param>
        /// <param name="isRequired">Determines if the user must input or select a value for this input.</param>
        /// <param name="defaultValue">The default value for this input.</param>
        /// <param name="mappedArgument">Overrides the argument name this input will map to.</param>
		/// <param name="filterArgIndex">The argument this property can be filtered by.</param>
		/// <param name="hideFromUI">Hide the argument from the UI.</param>
		/// <param name="constructor">The constructor for the Command Associated with the ScriptCommandViewModel.</param>
        public ViewModelToyInputAttribute(string description, Type viewModelType, Type toyType, Type dataType,
	        PrescribedChild requiredChildType = default, string validationMessage = null, int ordinalPosition = 0, 
			bool isRequired = false, string defaultValue = "", string mappedArgument = null,
			int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", bool ignoreUnexecutedCommand = false)
			: base(description, viewModelType, validationMessage, ordinalPosition, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
	        // The toy type must have a public parameterless constructor; an instance is created
	        // once here so its Name can be reported in the "No children" error.
	        ToyType = Activator.CreateInstance(toyType);
	        ToyDataType = dataType;
	        BucketTag = requiredChildType;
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
		/// <exception cref="ScriptCommandException">No children for bucket {0} for play toy {1}</exception>
		/// <exception cref="ScriptCommandException">Play toy {0} data child is not instance of {1}.</exception>
		public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
		{
			// A CanBeNull attribute on the script property turns a missing data child into a null
			// result instead of an exception; ScriptPropertyInfo must be set before conversion or
			// this line throws.
			var nullableAttribute = ScriptPropertyInfo.GetCustomAttribute<GARSALIA.Core.Annotations.CanBeNullAttribute>();

			// Read the toy held by the command property.
			dynamic commandPropertyValue = Expression.Lambda<Func<Toy>>(Expression.Property(Expression.Constant(cmd), propKey)).Compile()();

			// Stays null when the command property is empty and the bucket is not Fixture, which
			// then falls into the null checks below.
			dynamic dataValue = null;
			if (commandPropertyValue == null)
			{
				if (IgnoreUnexecutedCommand)
					return null;
				// Only a Fixture bucket may fall back to the command's own "Data" property when no
				// toy is assigned; the command must expose a Toy-typed "Data" property or
				// compiling the expression throws.
				if (BucketTag.Equals(PrescribedChild.Fixture))
				{
					dataValue = Expression.Lambda<Func<Toy>>(Expression.Property(Expression.Constant(cmd), "Data")).Compile()();
				}
			}
			else
			{
				// Resolved through dynamic dispatch, so the runtime toy type decides which
				// GetPrescribedChildsToy overload runs.
				dataValue = commandPropertyValue.GetPrescribedChildsToy(BucketTag);
			}

			// Perform validations
			if (dataValue == null && nullableAttribute != null)
			{
				return null;
			}
			else if (dataValue == null)
			{
				// Reports the name of the toy type instance created in the constructor, because
				// the command's own toy may be null here.
				throw new ScriptCommandException(string.Format("No children for bucket {0} for play toy {1}", BucketTag, ((dynamic)this.ToyType).Name),
					ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			// Guards GetPath below against a child of an unexpected type held in the requested
			// bucket.
			if (!this.ToyDataType.IsInstanceOfType(dataValue))
			{
				throw new ScriptCommandException(
					string.Format("Play toy {0} data child is not instance of {1}.", commandPropertyValue.Name, dataValue.GetType().Name),
					ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			// Scripts receive the data child's path, not the toy object itself.
			return dataValue.GetPath();
		}
		#endregion
	}
}
