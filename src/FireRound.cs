/*
 * While this object is visible, spins the Firetile arm around baseTile. It also offers setters
 * that the settings UI uses to change sprites, speed, spin direction, arm count and ball count.
 */
using UnityEngine;

public class FireRound : MonoBehaviour {
	[System.Serializable]
	public class fireballs
	{
		public GameObject[] balls;
	}
	public Transform baseTile;
	public Transform Firetile;
	public GameObject[] FireBalken;
	public fireballs[] firereihe; 
	public int speed=30;
	public int spin=-1;
	public int anzahlFirebalken=1;
	public int maxBalls=8;
	public int currentballs=8;

	
	// Update is called once per frame
	void Update () 
	{
		if(base.GetComponent<Renderer>().isVisible)
		{
			// The angle per second is speed times spin, so the default speed 30 with spin -1 gives
			// -30 degrees per second about Vector3.back.
			Firetile.transform.RotateAround(baseTile.position,Vector3.back,speed*Time.deltaTime*spin);
		}
	}

	public void setSprikeSprite(Sprite drehtile,Sprite balls)
	{
		Firetile.gameObject.GetComponent<SpriteRenderer>().sprite = drehtile;
		for(int i=0;i<firereihe.Length;i++)
		{
			for(int b=0;b<firereihe[i].balls.Length;b++)
			{
				firereihe[i].balls[b].GetComponent<SpriteRenderer>().sprite = balls;
			}
		}
	}

	public void setFireBalls(int anzahl)
	{
		currentballs = anzahl;
		// Balls are hidden from the start of each row. With maxBalls 8 and anzahl 5, indices 0 to
		// 2 are hidden and 3 to 7 are shown.
		int abziehen=maxBalls - anzahl;
		for(int i=0;i<firereihe.Length;i++)
		{
			for(int b=0;b<firereihe[i].balls.Length;b++)
			{
				if(b < abziehen)
				{
					firereihe[i].balls[b].SetActive(false);
				}
				else
				{
					firereihe[i].balls[b].SetActive(true);
				}
	
			}
		}
	}

	public void setSpin(int a)
	{
		if(a==0)
		{
			spin=-1;
		}
		else
		{
			spin=1;
		}
	}
	public int getSpin()
	{
		if(spin ==-1)
		return 0;
		else
		return 1;
	}

	public void setSpeed(int a)
	{
		// The UI passes a step and each step is 30 units, so step 2 stores 60, which getSpeed
		// divides back to 2.
		speed=a*30;
	}

	public int getSpeed()
	{
		return speed/30;
	}

	public void setBalken(int a)
	{
		anzahlFirebalken=a;
		for(int i=0;i<FireBalken.Length;i++)
		{
			// The first a arms are shown and the rest are hidden.
			if(i < a)
			{
				FireBalken[i].SetActive(true);
			}
			else
			{
				FireBalken[i].SetActive(false);
			}
				
		}
	}

}
