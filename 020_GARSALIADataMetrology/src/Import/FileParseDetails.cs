/*
 * Holds the settings for parsing a delimited text file and maps the enum choices to the literal
 * strings used as delimiter, decimal mark and thousands separator. Each mapping falls back to a
 * default for unlisted values.
 */
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Import;

public class FileParseDetails
{
	public string CommentCharacters = "#/\\$'<>?*[]&";

	public List<ImportField> FieldsToImport;

	public DecimalMark DecimalMark;

	public string OtherDelimiter;

	public DelimeterType DelimeterType;

	public ThousandsSeparator ThousandsSeparator;

	public int LinesToSkip;

	public int LinesToImport;

	public ImportType ImportType = ImportType.Points;

	public UnitsProfile FileUnits = new UnitsProfile();

	public UnitsProfile DisplayUnits = new UnitsProfile();

	public FileParseDetails()
	{
		FieldsToImport = new List<ImportField>();
	}

	public string GetDelimiter()
	{
		return DelimeterType switch
		{
			DelimeterType.Comma => ",", 
			DelimeterType.Space => " ", 
			DelimeterType.Tab => "\t", 
			DelimeterType.Other => string.IsNullOrEmpty(OtherDelimiter) ? "," : OtherDelimiter, 
			_ => ",", 
		};
	}

	public string GetDecimalMark()
	{
		return DecimalMark switch
		{
			DecimalMark.Comma => ",", 
			DecimalMark.Point => ".", 
			DecimalMark.Single_Quote => "'", 
			_ => ".", 
		};
	}

	public string GetThousandsSeperator()
	{
		return ThousandsSeparator switch
		{
			ThousandsSeparator.Space => " ", 
			ThousandsSeparator.Comma => ",", 
			ThousandsSeparator.Point => ".", 
			ThousandsSeparator.Single_Quote => "'", 
			_ => "", 
		};
	}
}
