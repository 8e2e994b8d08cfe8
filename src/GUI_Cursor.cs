using UnityEngine;

[System.Serializable]
public class GUI_Cursor : MonoBehaviour 
{
// cursor definition

public bool displayCursor=false; // off by default
public Texture2D Cursor;	// base texture


public Texture2D cNormal ;
public Texture2D cBattle;
public Texture2D cUse;
public Texture2D cWait;
 public int cursorSizeX=32;
public int cursorSizeY=32;


public GameObject battleObj;
private Battle battleScript ;

public virtual void  Start (){
	// The system cursor is hidden only when this script draws its own.
	if(displayCursor) Screen.showCursor = false;
	
	battleObj = GameObject.Find("BATTLE");
	// A "BATTLE" object with a Battle component must exist at Start.
	battleScript = battleObj.GetComponent("Battle") as Battle;

}


public virtual void  OnGUI (){
	// Lower depth draws on top, so the cursor covers other GUI.
	GUI.depth = 0; // to appear upon an item
	if(displayCursor)ShowCursor();
}
/// <summary>
/// Checks run in priority order and the first match draws and returns. These are start screen,
/// settings, enemy turn, inventory hint, open panels, then the world raycast.
/// </summary>
public virtual void  ShowCursor (){
	// cursor
	

	// on the start screen
	if(Application.loadedLevelName=="start_location"){
		Cursor=cNormal;
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 9, Event.current.mousePosition.y - 2, cursorSizeX, cursorSizeY), Cursor); // 32x32 size cursor drawing
		 
		return;
	}
	// settings, no cursor change
	if(Settings.displaySettings){
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 9, Event.current.mousePosition.y - 2, cursorSizeX, cursorSizeY), cNormal); // 32x32 size cursor drawing		
		 return;
	}
	 
	// enemy turn - time flow - cancel clicks. Show time cursor
	if(battleScript.battle && !battleScript.my_turn ){
		Cursor=cWait;
		// The wait cursor is drawn at double size with its own offset.
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 29, Event.current.mousePosition.y - 22, 2*cursorSizeX, 2*cursorSizeY), Cursor); // double size cursor drawing
		return;
	}
	
	// Select item in inventory
	if(!string.IsNullOrEmpty(Settings.itemHint) && Settings.displayInv) {
		Cursor=cUse;
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 9, Event.current.mousePosition.y - 2, cursorSizeX, cursorSizeY), Cursor); // 32x32 size cursor drawing
		 return;
	}

	// Service mode inventory open
	if(Settings.displaySettings || Settings.displayLoot || Settings.displayInv|| Settings.displayError){
		Cursor=cNormal;
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 9, Event.current.mousePosition.y - 2, cursorSizeX, cursorSizeY), Cursor); // 32x32 size cursor drawing
		 return;
	}

	
			
		Cursor=cNormal;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if ( Physics.Raycast(ray, out hit)){
					Cursor=cNormal;
				var itemTag=hit.collider.transform.tag;
				if (itemTag=="Creature"){
					var enemyClan=hit.collider.GetComponent("Clan") as Clan;
						// Without a Clan the normal cursor is drawn.
						if(enemyClan) // no Clan script at Creature ( can be dead monster - script destroyed)
						// Any nonzero clan shows the battle cursor.
						if (enemyClan.clan!=0) Cursor=cBattle;
				}
						
			
				// Checked after the Creature test, so Respawn and Door tags set the use cursor.
				if(itemTag=="Respawn" || itemTag=="Door") Cursor=cUse;
		}

	
	
	
		GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 9, Event.current.mousePosition.y - 2, cursorSizeX, cursorSizeY), Cursor); // 32x32 size cursor drawing
	
}
}
