/*
 * Renders geometry, selection and data objects as Python source text, with "None" for null input.
 * Overloads taking a ref counter return a pair: assignment lines that bind sub-values to numbered
 * variables, and a constructor expression that refers to those variables. Nested calls share the
 * same counter, so each generated name stays unique within one script. Where a facade is passed,
 * it is set on the object before its values are converted.
 */
using System;
using System.Linq;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using UI.Interfaces.Data;

namespace UI.Scripting.Shapers
{
	public static class PythonExtensions {
		/// <summary>
		/// Bumps the counter once and uses that number for both names, so an index of 4 yields
		/// start5 and normal5. A null PythonLength renders as None.
		/// </summary>
		public static (string, string) PythonString(this IN_Ray ray, ref int index, IFacade facade) {
			if (ray == null) {
				return (null, "None" + Environment.NewLine);
			}
			ray.SetFacade(facade);
			string startPointVar = $"start{++index}";
			string normalVar = $"normal{index}";
			string pythonStringLength = ray.PythonLength?.ToString() ?? "None";
			string vars = startPointVar +" = " + PythonString(ray.StartPoint, facade) + Environment.NewLine;
			vars += normalVar + " = " + PythonString(ray.Normal, facade) + Environment.NewLine;
			return (vars, $"IN_Ray({startPointVar}, {normalVar}, {pythonStringLength})"+ Environment.NewLine);
		}

		public static string PythonString(this IN_NVector vector, IFacade facade) {
			if(vector == null) {
				return "None";
			}
			return vector.ConvertedString(facade);
		}

		public static string PythonString(this IN_UnitVector vector, IFacade facade) {
			if (vector == null) {
				return "None";
			}
			return vector.ConvertedString(facade);
		}

		public static string PythonString(this IN_NTransform transform, IFacade facade) {
			if (transform == null) {
				return "None";
			}
			return transform.ConvertedString(facade);
		}

		/// <summary>
		/// Emits the two best-fit points inline, so this overload produces no assignment lines.
		/// </summary>
		public static string PythonString(this IN_BestFitPoint bestFitPoint, ref int index, IFacade facade) {
			if (bestFitPoint == null) {
				return "None" + Environment.NewLine;
			}

			return $"IN_BestFitPoint({new IN_NVector(bestFitPoint.BestFitPoint1).PythonString(facade)}," +
				$" {new IN_NVector(bestFitPoint.BestFitPoint2).PythonString(facade)})";
		}

		/// <summary>
		/// Claims one number for its own names, then lets the ray claim the next one. From index 0
		/// this gives selectedPoint1 and ray1, then start2 and normal2, ending with "ray1 =
		/// IN_Ray(start2, normal2, ...)". The ray's assignment lines must come before ray1's line
		/// so that the Python names exist when ray1 is assigned.
		/// </summary>
		public static (string, string) PythonString(this IN_CloudSelection cloudSelection, ref int index, IFacade facade) {
			if (cloudSelection == null) {
				return (null, "None" + Environment.NewLine);
			}

			cloudSelection.SetFacade(facade);
			cloudSelection.CloudToy.SetFacade(facade);
			string selectedPointVar = $"selectedPoint" + ++index;
			string rayVar = $"ray" + index;
			string vars =
				selectedPointVar + " = " + PythonString(cloudSelection.SelectedPoint, facade) + "\r\n";
			// With a null ray, entityWrapperVar is null, and appending it adds nothing in C#. ray1
			// is then bound to None.
			var (entityWrapperVar, entityWrapperString) = cloudSelection.Ray.PythonString(ref index, facade);
			vars += entityWrapperVar;
			vars += rayVar + " = " + entityWrapperString;

			// A null CloudToy or Object produces an empty quoted path.
			return (vars, $"IN_CloudSelection(\"{cloudSelection.CloudToy?.Object?.GetToy().GetPath(false)}\", " +
				$"{selectedPointVar}, {cloudSelection.SelectedPointIndex}, {rayVar})" + Environment.NewLine);
		}

		public static (string, string) PythonString(this IN_CADModelEntityWrapper wrapper, ref int index) {
			if (wrapper == null) {
				return (null, "None" + Environment.NewLine);
			}
			string exposedObjectVar = $"wrapper" + ++index;
			return (exposedObjectVar + " = " + wrapper.Entity.PythonString()
				, $"IN_CADModelEntityWrapper({wrapper.Highlighted}, {wrapper.Selected}, {exposedObjectVar})" + Environment.NewLine);
		}
		
		public static (string, string) PythonString(this IN_CADEntityDetails wrapperDetails, ref int index) {
			if (wrapperDetails == null) {
				return (null, "None" + Environment.NewLine);
			}
			// The variable line binds the name to the single-expression overload's output, while
			// the second item repeats that expression inline.
			string wrapperDetailsVar = $"extractionDetails" + ++index;
			string vars = wrapperDetailsVar + " = " + wrapperDetails.PythonString();
			return (vars, $"IN_CADEntityDetails(\"{wrapperDetails.EntityPath}\", \"{wrapperDetails.Type}\"," +
				$" \"{wrapperDetails.DataOwner?.Object?.GetToy().GetPath(false)}\")" + Environment.NewLine);
		}

		public static string PythonString(this IN_CADEntityDetails entityDetails) {
			if (entityDetails == null) {
				return "None" + Environment.NewLine;
			}
			return $"IN_CADEntityDetails(\"{entityDetails.EntityPath}\", \"{entityDetails.Type}\"," +
				$" \"{entityDetails.DataOwner?.Object?.GetToy().GetPath(false)}\")"+ Environment.NewLine;
		}

		public static (string, string) PythonString(this IN_CADSelectionDetails details, ref int index, IFacade facade) {
			if (details == null) {
				return (null, "None" + Environment.NewLine);
			}

			// Increments twice, so from index 0 the names are selectedNormal1, selectedPoint1 and
			// extractionDetails2. The nested entity call then advances the counter further.
			string selectedNormalVar = $"selectedNormal" + ++index;
			string selectedPointVar = $"selectedPoint{index}";
			string wrapperDetailsVar = $"extractionDetails" + ++index;
			string vars = selectedPointVar + " = " + details.SelectedPoint.PythonString(facade) + Environment.NewLine;
			vars += selectedNormalVar + " = " + details.SelectedNormal.PythonString(facade) + Environment.NewLine;
			var (detailsEntityVar, detailsEntityPython) = details.DetailsEntity.PythonString(ref index);
			// The nested call's constructor expression is bound to extractionDetails, and the
			// returned constructor call refers to that variable.
			vars += wrapperDetailsVar + " = " + detailsEntityPython;

			return (vars, $"IN_CADSelectionDetails({selectedPointVar}, {selectedNormalVar}, {wrapperDetailsVar})" + Environment.NewLine);
		}


		public static string PythonString(this IN_Data saData) {
			//IN_Data(toyPath: string)
			if (saData == null) {
				return "None";
			}
			if (saData.Object == null) {
				return "None";
			}
			// Escapes embedded double quotes with a backslash so the path stays one Python string
			// literal. For example, the path a"b renders as IN_Data("a\"b").
			string toyPath = saData.Object.GetToy().GetPath(false);
			const string quote = "\"";
			if (toyPath.Contains(quote)) {
				string pathWithEscapedQuote = toyPath.Replace(quote, $"\\{quote}");
				return $"{nameof(IN_Data)}({quote}{pathWithEscapedQuote}{quote})";
			}
			return $"{nameof(IN_Data)}({quote}{toyPath}{quote})";
		}
	}
}
