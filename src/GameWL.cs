public class GameWL {

	public int adtype = 0;
	public string name = null;
	public string package = null;
	public string img = null; // the image's URL
	public string filename = null; // the name the image is saved under
	public bool bMenuShow = false;
	public bool bStoreShow = false;
	public bool bPlayShow = false;
	public bool bExitShow = false;
	public int showinterval = 0;
	public int showcount = 0;
}
