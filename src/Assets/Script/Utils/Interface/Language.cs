/// <summary>
/// Lists the selectable languages, with undefined as the default zero value.
/// </summary>
public enum Language { undefined, english, french, german, italian, spanish, portuguese }
