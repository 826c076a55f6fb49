/*
 * Discovers dynamic data fields on view model types by reflection and arranges them into groups.
 * DrillIntoType walks the public, readable, non-indexed instance properties. A property with
 * DynamicDataGroupAttribute becomes a nested group, one with DynamicDataFieldAttribute becomes a
 * value or chart field addressed by its dotted path, and one with RefreshableAttribute is
 * descended into with its fields flattened into the current level. The public entry points sort
 * results by order priority under a "Root" group; criteria fields are built separately.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using System.Collections;
using System.Reflection;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;


namespace UI.BusinessLogic.ViewModels.DynamicFields
{
	public static class DynamicDataFieldGenerator
	{
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("DynamicDataFieldGenerator");

		public static DynamicDataGroup RetrieveDynamicDataFields(System.Type dataSourceType)
		{
			// With no instance, declared property types drive the whole walk, including
			// refreshable descents.
			var value = DrillIntoType(dataSourceType).OrderBy(tuple => tuple.OrderPriority).Select(tuple => tuple.DynamicData);
			return new DynamicDataGroup("Root", DynamicDataFieldGroup.Source, value);
		}

		public static DynamicDataGroup RetrieveDynamicDataFields(object instance)
		{
			// With an instance, runtime types and actual property values steer the walk.
			var value = DrillIntoType(instance.GetType(), instance).OrderBy(tuple => tuple.OrderPriority).Select(tuple => tuple.DynamicData);
			return new DynamicDataGroup("Root", DynamicDataFieldGroup.Source, value);
		}

		/// <summary>
		/// A collection of (DynamicData, OrderPriority) tuples.
		/// </summary>
		private static IEnumerable<(IDynamicData DynamicData, int OrderPriority)> DrillIntoType(Type type, object instance = null, string path = null, HashSet<Type> visitedTypes = null)
		{
			path ??= string.Empty;
			visitedTypes ??= new HashSet<Type>();
			// A type already on the current descent path yields nothing, which stops cycles such
			// as a type whose property returns its own type.
			if (!visitedTypes.Add(type))
			{
				yield break;
			}

			try
			{
				// Uses the instance's runtime type when available, so properties declared only on
				// derived types are found.
				var properties = (instance?.GetType() ?? type).GetProperties(BindingFlags.Public | BindingFlags.Instance)
					   .Where(p => p.GetMethod != null && p.GetIndexParameters().Length == 0);

				foreach (var property in properties)
				{
					// Example: path "Settings" and property "Width" give "Settings.Width"; at the
					// root the path is just "Width".
					var currentPath = string.IsNullOrEmpty(path) ? property.Name : path + "." + property.Name;
					var dataFieldGroupAttribute = property.GetCustomAttribute<DynamicDataGroupAttribute>();
					if (dataFieldGroupAttribute != null)
					{
						// Groups start from a fresh visited set, so ancestors do not block the
						// group's type. Only IDynamicDataField items are kept, so groups nested
						// inside a group are dropped. Groups take priority 0.
						var localVisited = new HashSet<Type>();
						object value = null;
						if (instance != null)
						{
							value = property.GetValue(instance);
						}

						var nestedFields = DrillIntoType(property.PropertyType, value, currentPath, localVisited)
							.OrderBy(tuple => tuple.OrderPriority)
							.Select(tuple => tuple.DynamicData)
							.OfType<IDynamicDataField>();

						var group = new DynamicDataGroup(dataFieldGroupAttribute.Name, dataFieldGroupAttribute.FieldGroup, nestedFields);

						// Empty groups are left out.
						if (group.Count > 0)
						{
							yield return (group, 0);
						}
					}
					else
					{
						var dataFieldAttribute = property.GetCustomAttribute<DynamicDataFieldAttribute>();
						if (dataFieldAttribute != null)
						{
							yield return (CreateDynamicDataField(dataFieldAttribute, currentPath), dataFieldAttribute.OrderPririty);
						}

						if (property.GetCustomAttributes<RefreshableAttribute>().Any())
						{
							// Copies the current path's visited set, so a refreshable descent
							// still detects cycles through its ancestors.
							var localVisited = new HashSet<Type>(visitedTypes);
							if (instance != null)
							{
								object value = null;
								try
								{
									value = property.GetValue(instance);
								}
								catch (Exception e)
								{
									// If the getter throws, the error is logged and value stays
									// null, so the declared-type walk below runs instead.
									logger.Error(e.Message);
								}
								if (value != null)
								{
									foreach (var tuple in DrillIntoType(value.GetType(), value, currentPath, localVisited))
									{
										yield return tuple;
									}
									// Skips the declared-type walk once the runtime value has been
									// drilled.
									continue;
								}
							}

							foreach (var tuple in DrillIntoType(property.PropertyType, null, currentPath, localVisited))
							{
								yield return tuple;
							}
						}
					}
				}
			}
			finally
			{
				// Removing the type when enumeration ends or is disposed means only ancestors
				// block it; sibling properties of the same type are still walked.
				visitedTypes.Remove(type);
			}
		}

		private static IDynamicDataField CreateDynamicDataField(DynamicDataFieldAttribute attribute, string currentPath)
		{
			// Any FieldType other than Value or Chart throws ArgumentOutOfRangeException.
			return attribute.FieldType switch
			{
				DynamicDataFieldType.Value => new AccessDynamicDataThroughProperty(attribute, currentPath),
				DynamicDataFieldType.Chart => new AccessChartThroughProperty(attribute, currentPath),
				_ => throw new ArgumentOutOfRangeException(),
			};
		}

		public static bool HasAnyDynamicFields(IToyViewModel toyVm)
		{
			// The walk is lazy, so Any stops reflecting at the first field or non-empty group.
			return DrillIntoType(toyVm.GetType(), toyVm).Any();
		}

		public static IEnumerable<CriteriaDynamicDataField> RetrieveDynamicDataFieldsFromCriteria(IFacade facade)
		{
			// Yields the full cross product: for example, 3 criteria and 7 data fields give 21
			// fields.
			var allCriteria = EnumExtensionMethods.GetEnumValues<GARSALIA.Data.Metrology.Criteria>();
			foreach (var data in allCriteria)
			{
				foreach (var field in EnumExtensionMethods.GetEnumValues<CriteriaDataField>())
				{
					var newData = new CriteriaDynamicDataField(facade, new CriteriaId(data), field);
					yield return newData;
				}
			}
		}

		public static bool HasCriteriaDynamicDataFields(IFacade facade, IToyViewModel toyVm, out IDynamicDataGroup groupedCriteriaFields)
		{
			groupedCriteriaFields = null;
			if (toyVm is not ICriteria criteria)
			{
				return false;
			}
			// Disposed when the method returns, after the group has been created from it.
			using var criteriaSetVm = new CriteriaSetViewModel(criteria, facade, facade.RequestRefresh);
			groupedCriteriaFields = DynamicDataGroup.CreateForCriteria(facade, criteriaSetVm);
			return true;
		}
	}
}
