/// <summary>
/// Keeps one shared instance, created on the first read of Instance and then reused, through which
/// callers reach initialization, full-screen ads by ad point, banner show and close by integer
/// position, and ad teardown.
/// </summary>
public class EvledexIns {

	private static EvledexIns mInstrance = null;
    public static EvledexIns Instance
    {
        get
        {
            if (mInstrance == null)
            {
                mInstrance = new EvledexIns();
            }
            return mInstrance;
        }
    }

    public void InitEvledexInsCs()
    {
       
    }

    public void ShowFullScreenAdCs(string adpoint)
    {
        
    }

    public void ShowBannerAdCs(int position)
    {
       
    }

    public void CloseBannerAdCs()
    {
        
    }

    public void DestroyAdsCs()
    {
        
    }
	
}
