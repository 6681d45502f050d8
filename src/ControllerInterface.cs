public static class ControllerInterface {

	public static void freeze() {
		UI.disableAllButtons();
	}

	public static void unFreeze() {
		UI.enableAllButtons();
	}
}
