/// <summary>
/// States that gate PuppetMaster jobs; a Generic job runs whatever the current state.
/// </summary>
public enum ActiveState { Generic, Play, Pause, Interface }
