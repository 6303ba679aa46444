/*
 * Binds four sliders and their labels to the FireRound on a chosen object. setoob must be called
 * first: it stores the object and loads its current values into the sliders and texts. Each change
 * method then writes one slider back through a FireRound setter and refreshes that slider's label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirePeitscheSetting : MonoBehaviour {

	public GameObject currentob;
	public Slider speedslider,anzahlBalkenSlider,anzahlFireSlider,spinFireSlider;
	public Text speedtext,balkentext,firetext,spintext;

	public void setoob(GameObject ob)
	{
		currentob = ob;
		// FireRound stores speed as the slider step times 30, so dividing by 30 gives back the
		// step; for example, 90 becomes 3.
		speedslider.value = currentob.GetComponent<FireRound>().speed/30;
		anzahlBalkenSlider.value = currentob.GetComponent<FireRound>().anzahlFirebalken;
		anzahlFireSlider.value = currentob.GetComponent<FireRound>().currentballs;
		spinFireSlider.value = currentob.GetComponent<FireRound>().getSpin();
		speedtext.text = "SPEED :"+speedslider.value.ToString();
		balkentext.text ="COUNT :"+ anzahlBalkenSlider.value.ToString();
		firetext.text ="LENGHT :"+ anzahlFireSlider.value.ToString();

		if(currentob.GetComponent<FireRound>().getSpin() ==0)
		{
			spintext.text ="SPIN : RIGHT";
		}
		else
		{
			spintext.text = "SPIN : LEFT";
		}
	}
	
		public void changeSpin()
		{
			// Slider 0 becomes spin -1 in FireRound and is shown as RIGHT. Any other value becomes
			// +1 and is shown as LEFT.
			currentob.GetComponent<FireRound>().setSpin((int)spinFireSlider.value);
			if(spinFireSlider.value ==0)
			{
				spintext.text = "SPIN : RIGHT";
			}
			else
			{
				spintext.text = "SPIN : LEFT";
			}
		}
	
		public void changeSpeed()
		{
			currentob.GetComponent<FireRound>().setSpeed((int)speedslider.value);
			speedtext.text ="SPEED :"+ speedslider.value.ToString();
		}
	
		public void changeBalkenAnzahl()
		{
			currentob.GetComponent<FireRound>().setBalken((int)anzahlBalkenSlider.value);
			balkentext.text="COUNT :"+ anzahlBalkenSlider.value.ToString();
		}
	
		public void changeLenght()
		{
			currentob.GetComponent<FireRound>().setFireBalls((int)anzahlFireSlider.value);
			firetext.text="LENGHT :"+ anzahlFireSlider.value.ToString();
		}

}
