/// <summary>
/// The languages the game has text packs for; each name is the file under Resources/Languages.
/// </summary>
public enum Language
{
	English,
	Russian
}
