/// <summary>
/// Abstract banner contract: subclasses show, hide and deactivate a banner; only subclasses can
/// construct it.
/// </summary>
public abstract class Banner {

	protected Banner() { }
	public abstract void Show();
	public abstract void Hide();
	
	public abstract void Deactivate();
}
