/*
 * Builds a horizontal, scrollable row of buttons, one for each entry in erzeugeraster.objectarray
 * that has showItemlist set, ordered by setting.sortid. drawNewItemList clears the parent's
 * children, spawns entries 130 units apart and then sizes the parent and the scrollbar steps to
 * the count. A click goes to setCurrentOb, which plays a click sound and selects that object.
 * Unless the object's tutorial is "0", the first click also starts its tutorial and records that
 * in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListManager : MonoBehaviour {

 	public ErzeugeRaster erzeugeraster;

	public Animator textanimator;
	public StartMovie startmovie;

	public SoundManager soundmanager;

	public Transform parent;

	public GameObject listClone;
	int found = 0;

	public Scrollbar scrollbar;

	public SkinManager skin;

	void Start () {

		drawNewItemList();

	}
	




	public void drawNewItemList(){
		
		found = 0;

		foreach (Transform child in parent.gameObject.transform) {Destroy(child.gameObject);}
		// Only sortids from 0 to Length-1 are shown. Objects that share a sortid appear in index
		// order.
		for (int i=0;i < erzeugeraster.objectarray.Length;i++){
			for (int q=0;q < erzeugeraster.objectarray.Length;q++){
				if (i == erzeugeraster.objectarray[q].setting.sortid && erzeugeraster.objectarray[q].setting.showItemlist) {
					GameObject klon = Instantiate (listClone, transform.position, Quaternion.identity);
					klon.transform.SetParent (parent,false);
					// The third entry (found = 2) sits at x = 75 + 260 = 335.
					klon.GetComponent<RectTransform>().anchoredPosition = new Vector2(75 + found * 130, 0);
					klon.name = "LIST" + q.ToString();

					klon.GetComponent<Button>().onClick.RemoveAllListeners();

					// Copies q so each listener keeps its own index instead of the shared loop
					// variable.
					int q2 = q;
					klon.GetComponent<Button>().onClick.AddListener(()=>{
						setCurrentOb(q2);	
					});

					Transform child = klon.GetComponent<RectTransform>();
	

					child.GetChild(0).gameObject.tag = erzeugeraster.objectarray[q].tag;
					skin.setSprite(child.GetChild(0).gameObject,true,99);


					found += 1;
				}
			}
		}

		// Four entries give a width of 520.
		parent.GetComponent<RectTransform>().sizeDelta = new Vector2(found*130,parent.GetComponent<RectTransform>().sizeDelta.y);
		scrollbar.numberOfSteps = found;
		scrollbar.value = 0f;

	}

	[System.Serializable]
	public class ItemList {
		
		public Image listimage;
		public Image alllistimage;
		public int momentobject;
		public Image removeimage;
	}

	public void setCurrentOb(int ob){

		soundmanager.buttonClick();
		if (PlayerPrefs.HasKey("TUTORIAL"+ob.ToString()) || erzeugeraster.objectarray[ob].tutorial == "0"){
			erzeugeraster.setNewCurrentOb(ob);
		}
		else{

			PlayerPrefs.SetInt( "TUTORIAL" + ob.ToString(), 1);

			startmovie.StartTut(erzeugeraster.objectarray[ob].tutorial);
			erzeugeraster.setNewCurrentOb(ob);
		}
	}
}
