/// <summary>
/// Internal class with no fields or behaviour, only an empty public parameterless constructor.
/// </summary>
internal class EmptyMarker
{
	public EmptyMarker()
	{
	}
}
