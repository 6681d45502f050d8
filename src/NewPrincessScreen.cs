/// <summary>
/// The page of a floor's freed princess and reward; its sprites are named for the floor.
/// </summary>
public class NewPrincessScreen : Page {

	public void prepareToShowItemNumber(int num) {
		foreach (tk2dSprite s in GetComponentsInChildren<tk2dSprite>(true)) {
			s.SetSprite(s.name + num);
		}
		show(false, false);
	}

	public void Confirm() {
		hide(false);
		FPI.instance.decideNextDebriefScreen();
	}
}
