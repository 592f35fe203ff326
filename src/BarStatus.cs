/// <summary>
/// The kind of message the status bar shows.
/// </summary>
public enum BarStatus
{
	Error
}
