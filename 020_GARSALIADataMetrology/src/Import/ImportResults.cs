/*
 * Gathers one import's parsed records, a list of unsigned error values, the source name, the file
 * units and some flags; the constructor starts both lists empty.
 */
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Import;

public class ImportResults
{
	public List<ImportResultBase> Results;

	public List<uint> Errors;

	public ImportType ImportType;

	public string SourceName;

	public bool Cancelled;

	public UnitsProfile FileUnits = new UnitsProfile();

	public bool ShouldGroupData;

	public ImportResults()
	{
		Results = new List<ImportResultBase>();
		Errors = new List<uint>();
	}
}
