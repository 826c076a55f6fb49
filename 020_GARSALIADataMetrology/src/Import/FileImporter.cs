/*
 * Imports a delimited text file into typed import results, one result per data line. Lines are
 * read in order; the first LinesToSkip lines are dropped, and reading stops once the physical line
 * count passes a non-zero LinesToImport. Kept lines are buffered and parsed in parallel batches of
 * about 500,000. Each line is split on the delimiter and its columns are fed in order to a fresh
 * result object, using a culture built from the file's decimal mark and thousands separator. After
 * each batch, successes and failing line numbers are merged into _results in file order. _results
 * and _parseDetails are overwritten on every call.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Data.Metrology.Import
{
	public class FileImporter
	{
		private ImportResults _results;
		private FileParseDetails _parseDetails;

		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger( "FileImporter" );

		private class FileLine
		{
			public uint lineNumber;
			public string textLine;
			public ImportResultBase result;
			public bool error;
		}

		/// <summary>
		/// Returns null if the file does not exist. Progress is reported as the stream position
		/// against twice the stream length.
		/// </summary>
		public ImportResults ReadData(string filePath, FileParseDetails parseDetails, CancellationToken cancelToken = default, IUpdateProgress updateProgress = null )
		{
			ParallelOptions options = new ParallelOptions()
			{
				MaxDegreeOfParallelism = GarsaliaParallelProcessing.GetNumComputationThreads()
			};

			if( File.Exists( filePath ) == false )
			{
				return null;
			}

			Stopwatch sw = Stopwatch.StartNew();

			_results = new ImportResults
			{
				FileUnits = parseDetails.FileUnits,
				ImportType = parseDetails.ImportType,
				SourceName = Path.GetFileName( filePath ),
				ShouldGroupData = parseDetails.FieldsToImport.Contains(ImportField.Folder)
			};

			_parseDetails = parseDetails;

			List<FileLine> lineList = new List<FileLine>();

			// Set the number separators to the file's decimal mark and thousands separator
			var customCultureInfo = CultureInfo.CreateSpecificCulture( CultureInfo.InvariantCulture.Name );
			NumberFormatInfo numberFormatInfo = customCultureInfo.NumberFormat;

			numberFormatInfo.NumberDecimalSeparator = _parseDetails.GetDecimalMark();
			numberFormatInfo.NumberGroupSeparator = _parseDetails.GetThousandsSeperator();

			customCultureInfo.NumberFormat = numberFormatInfo;

			using( var reader = new StreamReader( File.OpenRead( filePath ), Encoding.UTF8 ) )
			{
				string line = null;
				uint skippedLines = 0;
				uint totalLines = 0;
				uint sinceLastUpdate = 0;
				while( ( line = reader.ReadLine() ) != null )
				{
					totalLines++;
					sinceLastUpdate++;

					// This is here instead of in the lineList building loop because it's easier to logically track
					// adding lines per given total rat her than checking for exceeded per each line.
					if( _parseDetails.LinesToImport != 0 && _parseDetails.LinesToImport < totalLines )
						break;

					// Skip the skip lines from the actual import
					if( skippedLines < _parseDetails.LinesToSkip )
					{
						skippedLines++;
						continue;
					}

					// Cancelling stops reading, but lines already buffered are still parsed by the
					// processLines call after the loop.
					if( cancelToken.IsCancellationRequested )
					{
						_results.Cancelled = true;
						break;
					}

					// lineNumber is the 1-based physical line number, counting skipped lines, so
					// it is the number that is reported in Errors.
					lineList.Add( new FileLine { lineNumber = totalLines, textLine = line } );

					if( sinceLastUpdate > 500000 )
					{
						updateProgress?.UpdateProgress( (ulong)reader.BaseStream.Position, (ulong)reader.BaseStream.Length * 2);

						// Don't overload the system, process in 500k line batches
						processLines();
						sinceLastUpdate = 0;
					}
				}

				// Process the remaining lines
				processLines();



				//***************************
				void processLines()
				{
					logger.Debug( $"Processing {lineList.Count} lines in parallel..." );

					Parallel.ForEach( lineList, options, ( fileLine ) =>
					{
						// Blank lines and lines starting with a comment character produce neither
						// a result nor an error.
						if( string.IsNullOrWhiteSpace( fileLine.textLine ) )
							return;

						if( _parseDetails.CommentCharacters.Contains( fileLine.textLine.First() ) )
							return;

						try
						{
							ImportResultBase importResult = GetImportResultForType( _parseDetails.ImportType );

							if( _parseDetails.DelimeterType == DelimeterType.Space )
							{
								// Replace 2 and subsequent spaces with a single space, so that we can handle any variation of space-delimited
								// files.
								var spaceRegex = new System.Text.RegularExpressions.Regex( "[ ]{2,}" );
								fileLine.textLine = spaceRegex.Replace( fileLine.textLine, " " );
							}

							// StringSplitOptions.None keeps empty fields, so two adjacent
							// delimiters make an empty column. Columns beyond FieldsToImport are
							// ignored, and too few columns marks the line as an error.
							string [] values = fileLine.textLine.Split( new[] { _parseDetails.GetDelimiter() }, StringSplitOptions.None );
							if( values.Length < _parseDetails.FieldsToImport.Count )
							{
								fileLine.error = true;
								return;
							}

							bool success = false;
							// Column i feeds FieldsToImport[i]; the first value that SetData
							// rejects stops the loop and marks the line as an error.
							for( int i = 0; i < _parseDetails.FieldsToImport.Count; i++ )
							{
								success = importResult.SetData( values[ i ], customCultureInfo, _parseDetails.FieldsToImport[ i ] );

								if( !success )
									break;
							}

							if( success )
								fileLine.result = importResult;
							else
								fileLine.error = true;
						}
						catch( Exception ex )
						{
							logger.Error( $"Unable to parse line {fileLine.lineNumber}", ex );
						}
					} );


					// Merging runs sequentially after the parallel pass, so Results and Errors
					// keep file order and are never touched from several threads.
					foreach( var line in lineList )
					{
						if( line.result != null)
							_results.Results.Add( line.result );
						if( line.error )
							_results.Errors.Add( line.lineNumber );
					}

					lineList = new List<FileLine>();
				}
			}

			logger.Debug( $"Completed parsing points - took {sw.Elapsed}" );
			return _results;
		}

		/// <summary>
		/// Returns a fresh result object for one line. Points and PointFeatures share the point
		/// result, and an unlisted type yields null.
		/// </summary>
		private ImportResultBase GetImportResultForType( ImportType type )
		{
			switch( type )
			{
			case ImportType.Points:
			case ImportType.PointFeatures:
				return new PointImportResult();

			case ImportType.CloudPoints:
				return new CloudImportResult();

			case ImportType.Circles:
				return new CircleImportResult();

			case ImportType.Ellipses:
				return new EllipseImportResult();

			case ImportType.Planes:
				return new PlaneImportResult();

			case ImportType.Cones:
				return new ConeImportResult();

			case ImportType.Lines:
				return new LineImportResult();

			case ImportType.Slots:
				return new SlotImportResult();

			case ImportType.Cylinders:
				return new CylinderImportResult();

			case ImportType.Spheres:
				return new SphereImportResult();

			case ImportType.Paraboloids:
				return new ParaboloidImportResult();

			case ImportType.Torii:
				return new TorusImportResult();

			case ImportType.Frames:
				return new PhysToyImportResultsBase();

			default:
				return null;
			}
		}
	}
}
