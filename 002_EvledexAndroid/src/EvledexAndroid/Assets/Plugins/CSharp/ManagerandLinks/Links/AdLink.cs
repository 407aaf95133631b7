/// <summary>
/// Abstract ad contract: subclasses open the ad, report whether it has loaded, and release it; only
/// subclasses can construct it.
/// </summary>
public abstract class AdLink {
	protected AdLink() { }
	public abstract void Open();
	public abstract bool IsAdLoaded();

	public abstract void Release();
}
