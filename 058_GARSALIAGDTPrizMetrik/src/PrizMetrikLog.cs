using GARSALIA.Logging;

using PzGdtPart = PrizMetrik.GdtAnalysisSupport.GdtPart;
using PzProbePointCollection = PrizMetrik.GdtAnalysis.ProbePointCollection;
using PzProbePoint = PrizMetrik.GdtAnalysis.ProbePoint;
using PzGeoPoint = PrizMetrik.Geometry.GeoPoint;
using PzGeoVector = PrizMetrik.Geometry.GeoVector;
using PzCompPt = PrizMetrik.GdtAnalysis.CompPt;
using PzCompPtCollection = PrizMetrik.GdtAnalysis.CompPtCollection;
using PzGeoUnitVector = PrizMetrik.Geometry.GeoUnitVector;
using PzGdtStandard = PrizMetrik.GdtAnalysis.GdtObject.GdtStandard;
using PzGdtEvaluationStatus = PrizMetrik.GdtAnalysis.GdtAnnotation.GdtEvaluationStatus;
using PzGeoTransform = PrizMetrik.Geometry.GeoTransform;
using System;
using System.Collections.Generic;
using System.IO;
using GARSALIA.Core;
using GARSALIA.CAD;
using PzGdtAnnotation = PrizMetrik.GdtAnalysis.GdtAnnotation;

namespace GARSALIA.GDT.PrizMetrik
{
	static class PrizMetrikLogExtMethods
	{
		public static void AddBlockHeader(this List<string> lines, string title)
		{
			lines.Add("");
			lines.Add("");
			lines.Add("");
			lines.Add("//******************************************************************************");
			lines.Add("// " + title);
			lines.Add("//******************************************************************************");
		}

		/// <summary>
		/// Null becomes "NULL" and a blank or whitespace-only name becomes "NONAME", so dictionary
		/// keys and headers never get null or empty names.
		/// </summary>
		public static string GetFeatName(this string featName)
		{
			string fn = featName?.Trim()
				;

			if (fn == null)
				fn = "NULL";
			else if (fn.Length == 0)
				fn = "NONAME";

			return fn;
		}

	}

	/// <summary>
	/// Code that allows event logging and state capture to be added to the PrizMetrikGDTAnalysis plugin.
	/// </summary>
	internal class PrizMetrikLog
	{
		/// <summary>
		/// A descriptive name that describes the context of where this object was created and where it will be used.  
		/// This could be a feature analysis type, or a dimension type, or whatever.  This will appear in log file names.
		/// </summary>
		private string _name;

		/// <summary>
		/// The prizmetrik part associated with these measurements and evaluation call.
		/// </summary>
		private PzGdtPart _prizPart;

		/// <summary>
		/// A list of features and their corresponding Probe points, each in the form of Item1=feature name, Item2=probe points.
		/// </summary>
		private List<Tuple<string,PzProbePointCollection>> _featureProbePoints;

		/// <summary>
		/// A list of features and their corresponding computation points, each in the form of Item1=feature name, Item2=comp points.
		/// </summary>
		private List<Tuple<string, PzCompPtCollection>> _featureCompPoints;

		/// <summary>
		/// A list of features and a function to return their actual features encoded
		/// as strings.  Item1 = feature name; Item2=function returning an encoded string
		/// for the feature.
		/// </summary>
		private List<Tuple<string, Func<string>>> _featureActualFormatters;

		/// <summary>
		/// Saved argument of the call to SetEvalMethod.
		/// </summary>
		private PzGdtStandard _evalMethod;

		/// <summary>
		/// Save results to calls to Check and Eval.
		/// </summary>
		private bool _semanticCheckReturnValue;
		private bool _evalCallReturnValue;
		private PzGdtEvaluationStatus _evalStatus;
		private GDTEvalAttempt _evalResults;

		/// <summary>
		/// Constructor with descriptive name and a pz part to log.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="prizPart"></param>
		public PrizMetrikLog(string name, PzGdtPart prizPart)
		{
			_name = name;
			_prizPart = prizPart;

			// The lists stay null unless the flag is on at construction; every Add method rechecks
			// the flag, so turning it on later would reach a null list.
			_featureProbePoints = null;  // created when needed
			_featureCompPoints = null;  // created when needed
			_featureActualFormatters = null; // created when needed
			_evalMethod = PzGdtStandard.NONE;
			_semanticCheckReturnValue = false;
			_evalCallReturnValue = false;
			_evalResults = null;

			if (DevFlags.Check(DevFlags.Flags.LOG_GDT))
			{
				_featureProbePoints = new List<Tuple<string, PzProbePointCollection>>();
				_featureCompPoints = new List<Tuple<string, PzCompPtCollection>>();
				_featureActualFormatters = new List<Tuple<string, Func<string>>>();
			}
		}

		/// <summary>
		/// Add probe points for a given feature, keyed by its name.
		/// </summary>
		/// <param name="featName"></param>
		/// <param name="ppc"></param>
		public void AddFeatureProbePoints(string featName, PzProbePointCollection ppc)
		{
			if (!DevFlags.Check(DevFlags.Flags.LOG_GDT))
				return;
			// A null or empty collection is skipped and leaves no entry for the feature.
			if (ppc?.Count > 0)
			{
				// Points are deep-copied so later changes to the caller's collection do not alter
				// what gets written at flush time.
				PzProbePointCollection ppc2 = new PzProbePointCollection();
				foreach (PzProbePoint pp in ppc)
				{
					PzGeoPoint ap = pp.GetActPoint();
					PzGeoVector an = pp.GetActNormal();
					PzGeoPoint np = pp.GetNomPoint();
					PzGeoVector nn = pp.GetNomNormal();

					// make copy
					PzProbePoint pp2 = new PzProbePoint(
						new PzGeoPoint(ap.X, ap.Y, ap.Z),
						new PzGeoVector(an.I, an.J, an.K),
						new PzGeoPoint(np.X, np.Y, np.Z),
						new PzGeoVector(nn.I, nn.J, nn.K),
						pp.ProbeRadius);
					ppc2.Add(pp2);
				}

				_featureProbePoints.Add(new Tuple<string, PzProbePointCollection>(featName, ppc2));
			}
		}

		/// <summary>
		/// Add computation points for a given feature, keyed by its name.
		/// </summary>
		/// <param name="featName"></param>
		/// <param name="ppc"></param>
		public void AddFeatureCompPoints(string featName, PzCompPtCollection ppc)
		{
			if (!DevFlags.Check(DevFlags.Flags.LOG_GDT))
				return;
			if (ppc?.Count > 0)
			{
				PzCompPtCollection ppc2 = new PzCompPtCollection();
				foreach (PzCompPt pp in ppc)
				{
					PzGeoPoint ap = pp.GetActPoint();
					PzGeoUnitVector an = pp.GetActNormal();
					PzGeoPoint np = pp.GetNomPoint();
					PzGeoUnitVector nn = pp.GetNomNormal();

					// make copy
					PzCompPt pp2 = new PzCompPt(
						new PzGeoPoint(ap.X, ap.Y, ap.Z),
						new PzGeoUnitVector(an.I, an.J, an.K),
						new PzGeoPoint(np.X, np.Y, np.Z),
						new PzGeoUnitVector(nn.I, nn.J, nn.K));
					ppc2.Add(pp2);
				}

				_featureCompPoints.Add(new Tuple<string, PzCompPtCollection>(featName, ppc2));
			}
		}

		/// <summary>
		/// Log an ACTUAL feature by its name and a function to return a log string that encodes the feature.
		/// 
		/// At the time we log the info, the expectation is that the system calling this will have a variable name
		/// available to refer to in the log string.
		/// </summary>
		/// <param name="featName"></param>
		/// <param name="actualFeatureFormatter"></param>
		public void AddActualFeatureFormatter(string featName, Func<string> actualFeatureFormatter)
		{
			if (!DevFlags.Check(DevFlags.Flags.LOG_GDT))
				return;

			_featureActualFormatters.Add(new Tuple<string, Func<string>>(featName, actualFeatureFormatter));
		}

		public void SetEvalMethod(PzGdtStandard evalMethod)
		{
			if (!DevFlags.Check(DevFlags.Flags.LOG_GDT))
				return;
			_evalMethod = evalMethod;
		}

		public void SetEvalResults(bool semanticCheckReturnValue, bool evalCallReturnValue, PzGdtEvaluationStatus evalStatus, GDTEvalAttempt res)
		{
			if (!DevFlags.Check(DevFlags.Flags.LOG_GDT))
				return;

			_semanticCheckReturnValue = semanticCheckReturnValue;
			_evalCallReturnValue = evalCallReturnValue;
			_evalStatus = evalStatus;
			// Stored as a copy so the logged result reflects this moment even if the caller reuses
			// the attempt object.
			_evalResults = res.MakeCopy();
		}

		/// <summary>
		/// Only spaces and parentheses are replaced; any other character not valid in an identifier
		/// passes into the generated code unchanged.
		/// </summary>
		private string SanitizeVarName(string s)
		{
			return s.Replace(" ", "_")
				.Replace("(", "_")
				.Replace(")", "_");
		}

		public void Flush()
		{
			if (!DevFlags.Check(DevFlags.Flags.LOG_GDT))
				return;

			// Note: Let these all come from the regional settings, for the user tring to debug.
			string doubleFmt = GDTBase.DoubleFormatString;
			// Four-digit zero padding keeps file and point indices sorted; values above 9999 still
			// print but grow wider.
			string indexFmt = "D4";

			List<string> lines = new List<string>();

			/********************************************************
	* FLUSH THE PZ PART TO DISK
	********************************************************/
			// determine the counter value to use for this invocation of the analysis
			// start with counter value of zero and increment until we find an 'unused' value
			// go back to largest value of existing, then increment to next to get non-overlapping
			string outDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Contoso Metrology", "GDTLogs");
			Directory.CreateDirectory(outDir);
			// Starts at -1 so an empty folder gives run number 0 after the increment below.
			int fileCount = -1;
			// Matches names like "GDTLog-0007-Flatness-GDTPart.xml"; group 1 is the run number
			// shared by every file of one flush.
			System.Text.RegularExpressions.Regex csvRegex = new System.Text.RegularExpressions.Regex(@"GDTLog-(\d+)-.*\..*");
			foreach (string fpath in Directory.GetFiles(outDir))
			{
				// filename only
				string fileNameOnly = Path.GetFileName(fpath);

				// look for count value in the filename
				System.Text.RegularExpressions.Match match = csvRegex.Match(fileNameOnly);
				if (match?.Success == true && match.Groups.Count == 2)
				{
					int count = -1;
					if (Int32.TryParse(match.Groups[1].Value, out count) && count > fileCount)
						fileCount = count;
				}
			}
			// Takes one past the highest number found, not the first gap, so numbers never repeat
			// even after older logs are deleted. With files 0003 and 0010 present the next run is
			// 0011.
			fileCount++;    // go to next value after last encountered

			// generate the leading part of the output file names
			string leadName = "GDTLog-" + fileCount.ToString(indexFmt) + "-" + _name;

			// part
			string fileName = leadName + "-GDTPart.xml";
			string filePath = Path.Combine(outDir, fileName);
			_prizPart.WriteXml(filePath);

			/********************************************************
			 * WRITE THE EVAL CODE FOR THE PZ PART TO DISK
			 * (target for code generation is NUnit Test source file)
			 ********************************************************/
			fileName = leadName + "-GDTEvalCode.cs";
			filePath = Path.Combine(outDir, fileName);
			lines.Clear();
			lines.Add("");
			lines.Add("");
			lines.Add("");

			lines.Add("GdtPart part = ReadGdtPart();");
			lines.Add("if (part != null) {");

			List<string> featureNames = new List<string>();
			Dictionary<string,List<string>> featureActProbePointLines = new Dictionary<string, List<string>>();
			Dictionary<string, List<string>> featureActProbeVectorLines = new Dictionary<string, List<string>>();
			Dictionary<string, List<string>> featureNomProbePointLines = new Dictionary<string, List<string>>();
			Dictionary<string, List<string>> featureNomProbeVectorLines = new Dictionary<string, List<string>>();

			// Feature order here sets the order of both CSV files, since they iterate
			// featureNames.
			if (_featureProbePoints.HasElements())
			{
				foreach (Tuple<string, PzProbePointCollection> item in _featureProbePoints)
				{
					string featName = item.Item1.GetFeatName();
					PzProbePointCollection ppc = item.Item2;

					// Added even when the feature has no points, and once per log call, so a name
					// logged twice is also written twice into the CSV files.
					featureNames.Add(featName);

					if (ppc?.Count > 0)
					{
						List<string> featActPtLines = null;
						// Lines for a repeated feature name build up in the same list, each call
						// adding its own block header and restarting indices at p0000.
						if (!featureActProbePointLines.TryGetValue(featName, out featActPtLines))
						{
							featActPtLines = new List<string>();
							featureActProbePointLines[featName] = featActPtLines;
						}

						List<string> featActVecLines = null;
						if (!featureActProbeVectorLines.TryGetValue(featName, out featActVecLines))
						{
							featActVecLines = new List<string>();
							featureActProbeVectorLines[featName] = featActVecLines;
						}

						List<string> featNomPtLines = null;
						if (!featureNomProbePointLines.TryGetValue(featName, out featNomPtLines))
						{
							featNomPtLines = new List<string>();
							featureNomProbePointLines[featName] = featNomPtLines;
						}

						List<string> featNomVecLines = null;
						if (!featureNomProbeVectorLines.TryGetValue(featName, out featNomVecLines))
						{
							featNomVecLines = new List<string>();
							featureNomProbeVectorLines[featName] = featNomVecLines;
						}

						featActPtLines.AddBlockHeader($"{featName} - actual points");
						featActVecLines.AddBlockHeader($"{featName} - actual points and normals (as vectors, XYZIJK)");
						featNomPtLines.AddBlockHeader($"{featName} - nominal points");
						featNomVecLines.AddBlockHeader($"{featName} - nominal points and normals (as vectors, XYZIJK)");

						lines.AddBlockHeader($"{featName}");

						string sanitizedName = SanitizeVarName(featName);
						lines.Add($"ProbePointCollection meas{sanitizedName} = new ProbePointCollection();");
						
						// Starts at -1 so the first point is numbered p0000 after the increment.
						int index = -1;
						foreach (PzProbePoint pp in ppc)
						{
							index++;

							// get out all the components
							PzGeoPoint ap = pp.GetActPoint();
							PzGeoVector an = pp.GetActNormal();
							PzGeoPoint np = pp.GetNomPoint();
							PzGeoVector nn = pp.GetNomNormal();
							double pr = pp.ProbeRadius;

							// construct probe point object representing this instance
							lines.Add($"meas{sanitizedName}.Add(/* meas{index.ToString(indexFmt)} */ new ProbePoint(" +
								$"new GeoPoint({ap.X.ToString(doubleFmt)},{ap.Y.ToString(doubleFmt)},{ap.Z.ToString(doubleFmt)})," +
								$"new GeoVector({an.I.ToString(doubleFmt)},{an.J.ToString(doubleFmt)},{an.K.ToString(doubleFmt)})," +
								$"new GeoPoint({np.X.ToString(doubleFmt)},{np.Y.ToString(doubleFmt)},{np.Z.ToString(doubleFmt)})," +
								$"new GeoVector({nn.I.ToString(doubleFmt)},{nn.J.ToString(doubleFmt)},{nn.K.ToString(doubleFmt)})," +
								$"{pr.ToString(doubleFmt)}));");

							featActPtLines.Add($"{sanitizedName}_actPt,p{index.ToString(indexFmt)},{ap.X.ToString(doubleFmt)},{ap.Y.ToString(doubleFmt)},{ap.Z.ToString(doubleFmt)}");
							featActVecLines.Add($"{sanitizedName}_actVec,p{index.ToString(indexFmt)},{ap.X.ToString(doubleFmt)},{ap.Y.ToString(doubleFmt)},{ap.Z.ToString(doubleFmt)},{an.I.ToString(doubleFmt)},{an.J.ToString(doubleFmt)},{an.K.ToString(doubleFmt)}");
							featNomPtLines.Add($"{sanitizedName}_nomPt,p{index.ToString(indexFmt)},{np.X.ToString(doubleFmt)},{np.Y.ToString(doubleFmt)},{np.Z.ToString(doubleFmt)}");
							featNomVecLines.Add($"{sanitizedName}_nomVec,p{index.ToString(indexFmt)},{np.X.ToString(doubleFmt)},{np.Y.ToString(doubleFmt)},{np.Z.ToString(doubleFmt)},{nn.I.ToString(doubleFmt)},{nn.J.ToString(doubleFmt)},{nn.K.ToString(doubleFmt)}");
						}

						// The name is quoted without escaping, so a name with a quote or backslash
						// makes the generated code invalid.
						string quotedFeatName = "\"" + featName + "\"";
						lines.Add($"((IMeasurePoints)part.Features[{quotedFeatName}]).SetProbePoints(meas{sanitizedName});");
					}
				}
			}

			lines.AddBlockHeader("EVALUATION");
			lines.Add($"// >>> CheckPerStandard returned {_semanticCheckReturnValue}");
			if (_evalResults?.WarningMessages.HasElements() == true)
			{
				foreach (string warnMessage in _evalResults.WarningMessages.Split('\n'))
				{
					lines.Add($"// WARNING: {warnMessage}");
				}
			}
			lines.Add($"// >>> EvaluatePerStandard returned {_evalCallReturnValue}, evalMethod={_evalMethod}, evalStatus={_evalStatus}");
			// Error text is only available when the attempt is a GDTEvalUnknown.
			if (_evalResults is GDTEvalUnknown evalUnkn && evalUnkn.ErrorMessages.HasElements())
			{
				foreach (string errMessage in evalUnkn.ErrorMessages.Split('\n'))
				{
					lines.Add($"// ERROR: {errMessage}");
				}
			}

			// Breaks the result string onto separate comment lines, one per transform, aligned by
			// the padding after each label.
			string ssr = _evalResults?.ToString().Replace("EvalTransform: ", "\n// EvalTransform:          ")
				.Replace("EvalNominalDatum: ", "\n// EvalNominalDatum:       ")
				.Replace("EvalFitFromActualDatum: ", "\n// EvalFitFromActualDatum: ")
				.Replace("EvalActualDatum: ", "\n// EvalActualDatum:        ");

			lines.Add($"// GDTEval: {ssr}");

			if (_featureActualFormatters.HasElements())
			{
				lines.AddBlockHeader("ACTUAL FEATURES");
				foreach (var item in _featureActualFormatters)
				{
					string featName = item.Item1;
					Func<string> formatter = item.Item2;
					// Formatters run now, at flush time, so they report the feature's state at
					// this point rather than when they were registered.
					lines.Add("// " + featName + ", " + formatter());
				}
			}

			// The generated eval block is emitted only when the part has an annotation under the
			// primary check name.
			PzGdtAnnotation feaAnnot = _prizPart.Annotations[PrizMetrikGDTAnalysis.PrimaryCheckName];
			EvalTransforms evalTrf = default;
			if (feaAnnot != null)
			{
				lines.Add("");
				string quotedFeatName = "\"" + PrizMetrikGDTAnalysis.PrimaryCheckName + "\"";
				lines.Add($"{feaAnnot.GetType().Name} annot = part.Annotations[{quotedFeatName}] as {feaAnnot.GetType().Name};");
				lines.Add("");
				lines.Add("CommandErrorMessageCollection pzValMsgs = new CommandErrorMessageCollection();");
				// The standard is written as its enum type and member name so the generated test
				// calls the same evaluation method.
				lines.Add($"bool valRes = annot.CheckPerStandardWithMsgs(GdtAnnotation.{_evalMethod.GetType().Name}.{_evalMethod}, /*semantic=*/ true, pzValMsgs);");
				lines.Add("");
				lines.Add("CommandErrorMessageCollection pzMsgs = new CommandErrorMessageCollection();");
				lines.Add($"bool evalRes = annot.EvaluatePerStandardWithMsgs(GdtAnnotation.{_evalMethod.GetType().Name}.{_evalMethod}, pzMsgs);");
				lines.Add("");
				lines.Add("double md = annot.MeasuredDeviation;");
				// The datum transform lines are added only when the results carry eval transforms.
				if (_evalResults?.HasEvalTransforms(out evalTrf) == true)
				{
					lines.Add("GeoTransform nomtrf = annot.GetNominalDatum();");
					lines.Add("GeoTransform acttrf = annot.GetActualDatum();");
					lines.Add("GeoTransform fittrf = annot.GetFitFromActualDatum();");
				}
			}

			lines.Add("");
			lines.Add("");
			lines.Add("");

			lines.Add("}");

			File.WriteAllLines(filePath, lines, System.Text.Encoding.UTF8);

			/********************************************************
			 * FEATURE COMP POINTS - to CSV
			 ********************************************************/
			fileName = leadName + "-points.csv";
			filePath = Path.Combine(outDir, fileName);
			lines.Clear();

			EvalTransforms compTrf = default;
			Dictionary<string, List<string>> featureCompPointLines = new Dictionary<string, List<string>>();
			// Eval points are written only when the results carry transforms, because every point
			// is moved by the final eval transform.
			if (_featureCompPoints.HasElements() && _evalResults?.HasEvalTransforms(out compTrf) == true)
			{
				foreach (Tuple<string, PzCompPtCollection> item in _featureCompPoints)
				{
					string featName = item.Item1.GetFeatName();
					PzCompPtCollection cmmc = item.Item2;

					if (cmmc?.Count > 0)
					{
						List<string> featCompPtLines = null;
						if (!featureCompPointLines.TryGetValue(featName, out featCompPtLines))
						{
							featCompPtLines = new List<string>();
							featureCompPointLines[featName] = featCompPtLines;
						}

						int index = -1;
						featCompPtLines.AddBlockHeader($"{featName} - eval points (actual points after probe comp and final eval transform applied)");
						foreach (PzCompPt cm in cmmc)
						{
							index++;

							// get out components
							PzGeoPoint ap = cm.GetActPoint();
							NVector3 p = new NVector3(ap.X, ap.Y, ap.Z);
							// Maps the compensated actual point into the frame used by the final
							// evaluation.
							NVector3 pNew = compTrf.Transform * p;

							string sanitizedName = SanitizeVarName(featName);
							featCompPtLines.Add($"{sanitizedName}_evalPt,p{index.ToString(indexFmt)},{pNew.x.ToString(doubleFmt)},{pNew.y.ToString(doubleFmt)},{pNew.z.ToString(doubleFmt)}");
						}
					}
				}
			}

			// Per feature, the points file holds actual, then nominal, then eval points in that
			// order; a name with only comp points and no probe entry is never written.
			IEnumerable<Dictionary<string, List<string>>> allDicts = new List<Dictionary<string, List<string>>>() { featureActProbePointLines, featureNomProbePointLines, featureCompPointLines };
			foreach (string featName in featureNames)
			{
				foreach (Dictionary<string,List<string>> dict in allDicts)
				{
					if (dict.TryGetValue(featName, out List<string> featLines))
					{
						foreach (string line in featLines)
							lines.Add(line);
					}
				}
			}
			
			File.WriteAllLines(filePath, lines, System.Text.Encoding.UTF8);

			/********************************************************
			 * FEATURE PROBE POINTS - to CSV
			 ********************************************************/
			fileName = leadName + "-vectors.csv";
			filePath = Path.Combine(outDir, fileName);
			lines.Clear();

			allDicts = new List<Dictionary<string, List<string>>>() { featureActProbeVectorLines, featureNomProbeVectorLines };
			foreach (string featName in featureNames)
			{
				foreach (Dictionary<string, List<string>> dict in allDicts)
				{
					if (dict.TryGetValue(featName, out List<string> featLines))
					{
						foreach (string line in featLines)
							lines.Add(line);
					}
				}
			}

			File.WriteAllLines(filePath, lines, System.Text.Encoding.UTF8);

			// Drops the collected points so a second flush writes no points; formatters and eval
			// results are kept.
			_featureProbePoints?.Clear();
			_featureProbePoints = null;
			_featureCompPoints?.Clear();
			_featureCompPoints = null;
		}
	}
}
