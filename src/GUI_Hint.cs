/*
 * Draws a text hint beside the mouse and a line through pathCorners. Start adds the LineRenderer
 * that OnGUI feeds or clears on each GUI event.
 */
using UnityEngine;


[System.Serializable]
public class GUI_Hint : MonoBehaviour 
{
public bool displayHint=false;
public bool displayPath=false;

public Vector3[] pathCorners;

public string txt = string.Empty;
public GUIStyle APrestStyle;

public Color c1 = Color.green;
public Color c2 = Color.white;
public Color c3 = Color.white;
public Color c4= new Color(0,1,1,0.1f);

public LineRenderer lineRenderer;
public  Material lrmat;


public  virtual  void  Start (){
	lineRenderer = gameObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
	lineRenderer.material =lrmat;
	
	 Color lineColor = lineRenderer.material.color;
	 // Only the alpha changes, to 0.75, and the material's own color is kept.
	 lineColor.a = 0.75F;
	 lineRenderer.material.color = lineColor;
	  lineRenderer.SetWidth(.03F, .03F);
}
public virtual void  OnGUI (){ 
	// do not show hint as far in settings
if(Settings.displaySettings)return;

	
		
		if(displayHint && !Settings.displayInv && !Settings.displayLoot && !Settings.displayError && !Settings.displaySettings) ShowHint();
		// With no path the vertex count drops to zero, which hides any line drawn earlier.
		if(displayPath) ShowPath();else lineRenderer.SetVertexCount(0) ;
}
public  virtual  void ShowHint (){
		
		 
			  var posX= Event.current.mousePosition.x;
			  var posY= Event.current.mousePosition.y;
			  
		  // skin behaviour
		 
			if(APrestStyle != null){
				// on start screen exception
			if(posX>0 && posY>0 ){
		
				// Text sits 16 right of and 3 below the pointer, and an empty txt draws nothing.
				if(!string.IsNullOrEmpty(txt)) GUI.TextField(new Rect(posX+16, posY+3, 20,20),txt,APrestStyle);
			}
		}
	
}

public virtual void  ShowPath (){
	   var length = pathCorners.Length;
		lineRenderer.SetVertexCount(length);
			lineRenderer=GetComponent(typeof(LineRenderer)) as LineRenderer;
				Vector3 p;
		for (var i=0;i<length;i++){
			p=pathCorners[i];
			// Each corner is lifted 0.05 so the line is drawn just above the corner points.
			p.y+=0.05f;
			lineRenderer.SetPosition(i, p);
		} 
		
	  
}


}
