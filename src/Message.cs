/*
 * Keeps an inbox of server messages. Start, a two-minute timer or the reload button clears the
 * rows and starts request.loadMessages, and messageHandlerload passes a successful reply to
 * ReadFromXml, which draws one row per message. A row's button hides it and asks the server to
 * delete it, and messageHandlerdelete then grants any reward or restores the row. MESSAGELIST, the
 * rows under content and the anzahltext counter are kept in step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using UnityEngine.UI;

public class Message : MonoBehaviour {
	public ShopManager shopmanager;
	public Transform content;
	public GameObject messageprefab;
	public Request request;
	public SoundManager soundmanager;
	public Sprite boxsprite;

	public GameObject MESSAGEPANEL;
	public Animator messageanimator;
	public Text anzahltext;

	float momenttime = 0;
	public int sektime = 0;
	public GameObject reloadbutton;
	public List<MESSAGE> MESSAGELIST = new List<MESSAGE>();


	/// <summary>
	/// Runs only while the "LoadMessage" preference is 1. momenttime gathers frame times into whole
	/// seconds in sektime, so every 120 seconds the inbox reloads.
	/// </summary>
	void Update() {
		if (PlayerPrefs.GetInt ("LoadMessage") == 1) {

			momenttime = momenttime + Time.deltaTime;
			if (momenttime >= 1) {
				momenttime = 0;
				sektime++;
			}
			if (sektime == 120) {
				sektime = 0;
				requestNewMessage ();
			}

		}
	}

	public void klickReload() {
		reloadbutton.SetActive (false);
		soundmanager.buttonClick ();
		requestNewMessage ();
	}

	void requestNewMessage() {
		// Clearing first keeps reloaded messages from being drawn twice, and the counter shows
		// "0x" until new ones arrive.
		foreach (Transform child in content.gameObject.transform) {
			Destroy(child.gameObject);
		}
		MESSAGELIST.Clear ();
		anzahltext.text = MESSAGELIST.Count.ToString () + "x";

		StartCoroutine(request.loadMessages());
	}



	public void OpenPanel() {
		MESSAGEPANEL.SetActive (true);
	}

	void Start () {
		StartCoroutine(request.loadMessages());
	}


	/// <summary>
	/// Prefab children are used by index: 0 reward icon, 1 sender, 2 date, 3 text, 4 button for
	/// reward messages, 5 button for plain ones.
	/// </summary>
	void drawMessage(MESSAGE message) {
		GameObject clone;
		clone = Instantiate(messageprefab, transform.position, Quaternion.identity);
		clone.transform.SetParent(content, false);
		Transform classTransform = clone.GetComponent<Transform>();
		if (message.MITBELOHNUNG != 0) {
			// Reward type 99 shows boxsprite; any other value indexes shopmanager.shopitems.
			if (message.BELOHNUNGSART != 99) {
				classTransform.GetChild (0).GetComponent<Image> ().sprite = shopmanager.shopitems [message.BELOHNUNGSART].itemBild;
			} else {
				classTransform.GetChild (0).GetComponent<Image> ().sprite = boxsprite;
			}
		}
		classTransform.GetChild (1).GetComponent<Text> ().text = message.SENDERID;
		classTransform.GetChild (2).GetComponent<Text> ().text = message.SENDDATE;
		classTransform.GetChild (3).GetComponent<Text> ().text = message.NACHRICHT;
		GameObject button;
		if (message.MITBELOHNUNG == 0) {
			button = classTransform.GetChild (5).gameObject;
		} else {
			button = classTransform.GetChild (4).gameObject;
		}
		button.SetActive (true);
		button.GetComponent<Button> ().onClick.RemoveAllListeners ();
		button.GetComponent<Button> ().onClick.AddListener (() => delete(message));

		message.OB = clone;

		MESSAGELIST.Add (message);
		if (MESSAGELIST.Count > 0) {
			messageanimator.Play ("mainmenuwackler");
		} else {
			messageanimator.Play ("DEFAULT");
		}
		anzahltext.text = MESSAGELIST.Count.ToString() + "x";
	}

	/// <summary>
	/// Only hides the row; it stays in MESSAGELIST until messageHandlerdelete handles the reply for
	/// this ID.
	/// </summary>
	public void delete(MESSAGE mess) {
		if (mess.MITBELOHNUNG == 0) {
			mess.OB.transform.GetChild (5).gameObject.SetActive (false);
		} else {
			mess.OB.transform.GetChild (4).gameObject.SetActive (false);
		}
		mess.OB.SetActive (false);
		StartCoroutine (request.deleteMessages (mess.ID));
	}

	/// <summary>
	/// Acts on the first message with this ID. A reward is granted only when asked for and
	/// checksecret passes: type 99 gives getRandomBox with the amount, others getItem. The row is
	/// removed either way.
	/// </summary>
	void getBelohnung(int id, bool erhaltebelohnung) {
		for (int i = 0; i < MESSAGELIST.Count; i++) {
			if (MESSAGELIST [i].ID == id) {
				if (MESSAGELIST [i].MITBELOHNUNG == 0) {

				} else {
					if (erhaltebelohnung == true) {
						if (checksecret (MESSAGELIST [i])) {
							//belohne
							if (MESSAGELIST [i].BELOHNUNGSART != 99) {
								shopmanager.getItem (MESSAGELIST [i].BELOHNUNGSART, MESSAGELIST [i].BELOHNUNGANZAHL);
							} else {
								shopmanager.getRandomBox (MESSAGELIST [i].BELOHNUNGANZAHL);
							}
							soundmanager.buyitem ();
						}
					}
				}
				Destroy (MESSAGELIST [i].OB);
				MESSAGELIST.Remove (MESSAGELIST [i]);
				anzahltext.text = MESSAGELIST.Count.ToString () + "x";
				if (MESSAGELIST.Count > 0) {
					messageanimator.Play ("mainmenuwackler");
				} else {
					messageanimator.Play ("DEFAULT");
				}
				break;
			}
		}
	}

	/// <summary>
	/// Encrypts the sum of the three reward numbers and compares it with SECRET; for example 1 + 3
	/// + 5 encrypts the string "9".
	/// </summary>
	bool checksecret(MESSAGE mess) {
		if (mess.SECRET == Request.Aes.Encrypt ((mess.MITBELOHNUNG + mess.BELOHNUNGSART + mess.BELOHNUNGANZAHL).ToString ())) {
			return true;
		}
		return false;
	}

	public void messageHandlerload(string message, string data) {
		if (message.Equals ("OK")) {
			ReadFromXml(data, "MYMESSAGES");
		} else {
			reloadbutton.SetActive (true);
			Toast.show ("PLEASE TRY AGAIN");
		}
	}

	/// <summary>
	/// "OK" grants the reward, "DONTEXIST" drops the row without one, and any other reply shows the
	/// row and its button again for a retry.
	/// </summary>
	public void messageHandlerdelete(string message, int id) {
		if (message.Equals ("OK")) {
			getBelohnung (id, true);
		} else if (message.Equals ("DONTEXIST")) {
			Toast.show ("MESSAGE NOT EXIST!");
			getBelohnung (id, false);
		} else {
			setButtonaktive (id);
			Toast.show ("PLEASE TRY AGAIN");
		}
	}

	void setButtonaktive(int id) {
		for (int i = 0; i < MESSAGELIST.Count; i++) {
			if (MESSAGELIST [i].ID == id) {
				MESSAGELIST [i].OB.SetActive (true);
				Transform classTransform = MESSAGELIST [i].OB.GetComponent<Transform> ();
				GameObject button;
				if (MESSAGELIST [i].MITBELOHNUNG == 0) {
					button = classTransform.GetChild (5).gameObject;
				} else {
					button = classTransform.GetChild (4).gameObject;
				}
				button.SetActive (true);
			}
		}
	}



	public void ReadFromXml(string XMLTEXT, string TAG)
	{
		try
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(XMLTEXT);
			var nodes = xmlDoc.GetElementsByTagName(TAG);
			foreach (XmlNode node in nodes)
			{
				XmlNodeList data = node.ChildNodes;

				foreach (XmlNode x in data)
				{
					MESSAGE message = new MESSAGE ();

					foreach (XmlNode y in x)
					{
						if (y.Name == "ID")
							message.ID = Convert.ToInt32 (Request.Aes.Decrypt (y.InnerText));
						if (y.Name == "SENDERID")
							message.SENDERID = Request.Aes.Decrypt (y.InnerText);
						if (y.Name == "NACHRICHT")
							message.NACHRICHT = Request.Aes.Decrypt (y.InnerText);
						if (y.Name == "MITBELOHNUNG")
							message.MITBELOHNUNG = Convert.ToInt32 (Request.Aes.Decrypt (y.InnerText));
						if (y.Name == "BELOHNUNGSART")
							message.BELOHNUNGSART = Convert.ToInt32 (Request.Aes.Decrypt (y.InnerText));
						if (y.Name == "BELOHNUNGANZAHL")
							message.BELOHNUNGANZAHL = Convert.ToInt32 (Request.Aes.Decrypt (y.InnerText));
						if (y.Name == "SENDDATE")
							message.SENDDATE = Request.Aes.Decrypt (y.InnerText);

						// Recomputed after every child element, so the value left after the loop
						// uses all three reward numbers read.
						message.SECRET = Request.Aes.Encrypt((message.MITBELOHNUNG
							+ message.BELOHNUNGSART
							+ message.BELOHNUNGANZAHL).ToString());
					}



					//create
					drawMessage(message);


				}

			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
		// Runs after success or a logged exception, so reload is offered either way; rows drawn
		// before an exception stay.
		reloadbutton.SetActive (true);

	}

	[System.Serializable]
	public class MESSAGE {
		public int ID;
		public string SENDERID;
		public string NACHRICHT;
		public string SENDDATE;
		public int MITBELOHNUNG;
		public int BELOHNUNGSART;
		public int BELOHNUNGANZAHL;
		public string SECRET;
		public GameObject OB;
	}

}
