/// <summary>
/// Hooks that Pooled calls on root components: init on a fresh copy, similiInit on reuse.
/// </summary>
public interface IPoolable {
	void init();
	void similiInit();
}
