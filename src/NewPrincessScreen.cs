public class NewPrincessScreen : Page {

	public void prepareToShowItemNumber(int num) {
	}

	public void Confirm() {
	}
}
