// Stand-in for the Facebook plug-in's user record: a player or friend with a score and a rank.
public enum FacebookProfileImageSize {
	square,
	small,
	normal,
	large
}

public class FacebookUserInfo {

	public string id;
	public string name;
	public int score;
	public int rank;

	// The address of the profile picture (never fetched here).
	public string GetProfileUrl (FacebookProfileImageSize size) {
		return "https://graph.facebook.com/" + id + "/picture?type=" + size;
	}
}
