using UnityEngine;

public class RankItem : MonoBehaviour {

	public GameObject EventReceiver;

	public UILabel nameLabel;
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public UISprite picture;
	public string pictureUrl;

	public void setName (string _name) {
		nameLabel.text = _name;
	}

	public void setRank (int _rank) {
		rankLabel.text = _rank.ToString ();
	}

	public void setScore (int _score) {
		scoreLabel.text = _score.ToString ();
	}

	// Profile pictures are not loaded: the url is kept and a blank sprite stands in.
	public void setPicture (string _url) {
		pictureUrl = _url;
		picture.spriteName = "blank";
	}
}
