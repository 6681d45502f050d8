public class LaunchMeter : Page {

	public void beginLaunching() {
	}
}
