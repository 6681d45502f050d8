/// <summary>
/// A Button with one extra public flag, selectedForLang.
/// </summary>
public class SectionButton : Button {
	public bool selectedForLang;
}
