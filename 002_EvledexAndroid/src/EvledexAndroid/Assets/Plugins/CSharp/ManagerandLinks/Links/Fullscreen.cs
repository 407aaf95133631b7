/// <summary>
/// Abstract fullscreen ad contract: subclasses show the ad, report whether it has loaded, and
/// release it.
/// </summary>
public abstract class Fullscreen {




	protected Fullscreen() { } 
	public abstract void Show();
	public abstract bool IsAdLoaded();
	
	public abstract void Release();
}
