/// <summary>
/// Two RTFField subclasses, one carrying a string value and one an int.
/// </summary>
internal class RTFStringField : RTFField
{
	public string value;
}

internal class RTFSymbolField : RTFField
{
	public int value;
}
