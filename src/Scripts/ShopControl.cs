/*
 * Runs a shop screen with two tabbed panels: the soul tab and the blood tab each show their own
 * panel and tint the chosen tab's sprites and label white and the other tab's grey. Soul packs are
 * bought with blood from DataManager.i, at 1000 soul per blood. Each soul purchase then asks the
 * receiver to refresh its coin display, saves, plays a sound and calls SaveGGCSlot0. Blood packs
 * go to IABControl.i.Purchase. setReceiver must run before close or any soul purchase, since both
 * send messages to receiver.
 */
using UnityEngine;

public class ShopControl : MonoBehaviour {

	public GameObject receiver;

	public GameObject soulStoreRoot;
	public GameObject bloodStoreRoot;

	public UISprite btnSoulBack;
	public UISprite btnSoulIcon;
	public UILabel btnSoulLabel;
	public UISprite btnBloodBack;
	public UISprite btnBloodIcon;
	public UILabel btnBloodLabel;

	public void setReceiver(GameObject _receiver)
	{
		receiver = _receiver;
	}

	public void setSoulStore()
	{
		soulStoreRoot.SetActive (true);
		bloodStoreRoot.SetActive (false);

		btnSoulBack.color = new Color (1F, 1F, 1F);
		btnSoulIcon.color = new Color (1F, 1F, 1F);
		btnSoulLabel.color = new Color (1F, 1F, 1F);
		btnBloodBack.color = new Color (.39F, .39F, .39F);
		btnBloodIcon.color = new Color (.39F, .39F, .39F);
		// The inactive label uses a lighter grey (.59) than its back and icon (.39).
		btnBloodLabel.color = new Color (.59F, .59F, .59F);
	}

	public void setBloodStore()
	{
		soulStoreRoot.SetActive (false);
		bloodStoreRoot.SetActive (true);

		btnSoulBack.color = new Color (.39F, .39F, .39F);
		btnSoulIcon.color = new Color (.39F, .39F, .39F);
		btnSoulLabel.color = new Color (.59F, .59F, .59F);
		btnBloodBack.color = new Color (1F, 1F, 1F);
		btnBloodIcon.color = new Color (1F, 1F, 1F);
		btnBloodLabel.color = new Color (1F, 1F, 1F);
	}

	public void close()
	{
		receiver.SendMessage ("closeShop");
	}

	public void buySoul5()
	{
		// Nothing at all happens when the balance is short. With TotalBlood 7, this leaves 2 blood
		// and adds 5000 soul; with 4, nothing changes.
		if (DataManager.i.TotalBlood >= 5){
			DataManager.i.TotalBlood -= 5;
			DataManager.i.TotalSoul += 5000;
			// The receiver refreshes its coin display before the new totals are saved.
			receiver.SendMessage ("reFreshCoinsUI");
			
			DataManager.i.SaveSoulData ();
			SoundControl.i.bonusSoul.Play();
			
			// This object is registered as DataManager's event receiver and the flag is raised
			// before SaveGGCSlot0 runs, so both are in place during that save.
			DataManager.i.GGcEventReceiver = gameObject;
			DataManager.i.ReceiveGGCSlot0Failed = true;
			DataManager.i.SaveGGCSlot0 ();
		}
	}

	public void buySoul50()
	{
		if (DataManager.i.TotalBlood >= 50){
			DataManager.i.TotalBlood -= 50;
			DataManager.i.TotalSoul += 50000;
			receiver.SendMessage ("reFreshCoinsUI");
			
			DataManager.i.SaveSoulData ();
			SoundControl.i.bonusSoul.Play();
			
			DataManager.i.GGcEventReceiver = gameObject;
			DataManager.i.ReceiveGGCSlot0Failed = true;
			DataManager.i.SaveGGCSlot0 ();
		}
	}

	public void buySoul150()
	{
		if (DataManager.i.TotalBlood >= 150){
			DataManager.i.TotalBlood -= 150;
			DataManager.i.TotalSoul += 150000;
			receiver.SendMessage ("reFreshCoinsUI");

			DataManager.i.SaveSoulData ();
			SoundControl.i.bonusSoul.Play();

			DataManager.i.GGcEventReceiver = gameObject;
			DataManager.i.ReceiveGGCSlot0Failed = true;
			DataManager.i.SaveGGCSlot0 ();
		}
	}

	public void buySoul500()
	{
		if (DataManager.i.TotalBlood >= 500){
			DataManager.i.TotalBlood -= 500;
			DataManager.i.TotalSoul += 500000;
			receiver.SendMessage ("reFreshCoinsUI");
			
			DataManager.i.SaveSoulData ();
			SoundControl.i.bonusSoul.Play();

			DataManager.i.GGcEventReceiver = gameObject;
			DataManager.i.ReceiveGGCSlot0Failed = true;
			DataManager.i.SaveGGCSlot0 ();
		}
	}

	public void buyBlood5(){
		// Indices 1 to 4 follow the blood packs in ascending size; the result is handled inside
		// IABControl.
		IABControl.i.Purchase (1);
	}
	public void buyBlood50(){
		IABControl.i.Purchase (2);
	}
	public void buyBlood150(){
		IABControl.i.Purchase (3);
	}
	public void buyBlood500(){
		IABControl.i.Purchase (4);
	}
}
