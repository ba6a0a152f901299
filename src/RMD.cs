using LitJson;

public class RMD {

	// -1 until an answer is read: an unread answer is no success
	public int rc = -1;
	public string msg = null;
	public JsonData data = null;

	public void setRc(int rc){
		this.rc = rc;
	}

	public void setMsg(string msg){
		this.msg = msg;
	}

	public void setData(JsonData data){
		this.data = data;
	}
}
