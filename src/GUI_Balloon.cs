/*
 * Shows txt in a label above the object while displayBaloon is set. Running Word as a coroutine
 * sets the text, shows it for delay seconds, then hides it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUI_Balloon : MonoBehaviour 
{
public bool displayBaloon=false;
public string txt;

public GUIStyle style;

public Color c1 = Color.green;
public Color c2 = Color.white;
public Color c3 = Color.red;


public virtual void  Start (){
}

public virtual void  OnGUI (){ 
	if(displayBaloon){
		 // GUI y runs downward, so the screen point 0.75 above the object is flipped with
		 // Screen.height.
		 Vector3 pos = Camera.main.WorldToScreenPoint(transform.position+Vector3.up*0.75f);
		            GUI.Label(new Rect(pos.x,Screen.height - pos.y,20,20), txt,style);
	}
}
 

public virtual IEnumerator  Word ( string  t ,  float  delay ){
		txt=t;
		displayBaloon = true;
		yield return new WaitForSeconds(delay);
		displayBaloon = false;

}
}
