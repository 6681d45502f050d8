/// <summary>
/// Holds the current Language in one static field.
/// </summary>
public static class Translator {
	public static Language language;
}
