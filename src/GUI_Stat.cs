/*
 * Draws the in-game immediate-mode interface and handles keyboard shortcuts for one scene. The
 * interface covers the bottom HUD (health, action points, weapon, minimap) and full-screen panels
 * for inventory, looting, settings, help, errors, loading and the start menu. Update turns key
 * releases into changes of the static Settings flags. OnGUI reads those same flags on every GUI
 * event to choose which panel to draw, so the flags work as a state machine shared with any other
 * script that reads or sets them. Inventory and loot entries are "name,count" strings in an Equip
 * component's invi list; the panels parse, edit, merge and remove these strings in place, and
 * addItem enforces the carry-weight limit. Start must run first, because it resolves the hero,
 * Equip, Battle and inventory-camera references that the drawing and input methods dereference.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GUI_Stat : MonoBehaviour
{
	/// <summary>
	/// Hero maximum HP, read once in Start from Combat.getHP. ShowMenu divides current HP by it to
	/// size the blood bar. It stays 0 in scenes where Start finds no hero.
	/// </summary>
	public int HP0;

	public GameObject hero;
	public Hero heroScript;
	public Equip equipScript;
	/// <summary>
	/// Looked up by the name "BATTLE" in every scene, including start_location and intro.
	/// battleScript.battle gates the AP bar, the end-turn button, a click-blocking rectangle and
	/// the AP charge for opening the inventory.
	/// </summary>
	private GameObject battleObj;
	private Battle battleScript;

	public GUIStyle HPrestStyle;
	public GUIStyle APrestStyle;
	public GUIStyle AmmoStyle;
	public GUIStyle SilverStyle;
	public GUIStyle MenuLeftStyle;
	public GUIStyle MenuInfoStyle;
	public GUIStyle MenuCenterStyle;
	public GUIStyle BigStyle;
	public GUIStyle transparent;
	/// <summary>
	/// Start copies these colours into the GUIStyles' text colours once. ShowMenu also reapplies c6
	/// to BigStyle on every call, so editing c6 at runtime shows up there without a restart.
	/// </summary>
	public Color c1 = Color.green;
	public Color c2 = Color.white;
	public Color c3 = Color.white;
	public Color c4 = new Color(0f, 1f, 1f, 0.1f);
	public Color c5 = Color.blue;
	public Color c6 = Color.gray;
	public Color cMenuLeft = Color.gray;
	public Color cMenuCenter = Color.gray;

	public Camera cam;
	public Texture2D tex;
	public Texture2D mainBG;
	public Texture2D HPmask;
	public Texture2D bloodBG;
	public Texture2D weaponPreview;
	public Texture2D APBG;
	public Texture2D ammoBG;
	public Texture2D big_map;
	public Texture2D big_map_bt;
	public Texture2D combat_bg;
	public Texture2D mark;
	public Texture2D w_mode_single;
	public Texture2D w_mode_aimed;
	public Texture2D w_mode_burst;
	public Texture2D transtexture;
	public Texture2D settingsBG;
	public Texture2D settingsPanel;
	public Texture2D fieldBG;
	public Texture2D arrowB;
	public Texture2D arrowL;
	public Texture2D arrowR;
	public Texture2D lootPanel;
	public Texture2D bt_small;
	public Texture2D a_down;
	public Texture2D a_up;

	/// <summary>
	/// First visible row of whichever list is open, either the hero inventory or a loot container.
	/// Both panels share it, so every path that closes either panel resets it to 0 and the next
	/// panel opens at the top.
	/// </summary>
	public int startIndex = 0;
	/// <summary>
	/// Number of rows drawn at once. Each row is 85 pixels below the previous one, so five rows
	/// span 425 pixels.
	/// </summary>
	private int itemsToShow = 5;
	/// <summary>
	/// Debounce flag for RepeatButton, which reports true on every GUI event while held. Each
	/// action sets this flag and starts WaitCor, which clears it after waitTime. A 0.2 s wait gives
	/// about five steps per second for held arrows; the wheel uses 0.1 s.
	/// </summary>
	public bool controlbool = false;
	public float waitTime;
	public Texture2D bt;
	public Texture2D field_m_BG;
	/// <summary>
	/// Quantity picker for the loot panel: the name of the row being adjusted and the amount chosen
	/// for it. Only one row holds a pending amount at a time. Touching another row's arrows
	/// re-seeds the value with that row's full count.
	/// </summary>
	private string itemToCorrect;
	private int valueToCorrect;

	public Camera invCam;
	public Texture2D invPanel;
	public Texture2D activeSlot;
	public Texture2D bt_del;
	public Texture2D alphaBG;
	/// <summary>
	/// Same picker for the inventory panel, where the chosen amount is how many units the delete
	/// button removes.
	/// </summary>
	private string itemToCorrecti;
	private int valueToCorrecti;

	public Texture2D errorPanel;
	public Texture2D menuPanel;
	public Texture2D loadingPic;
	public Texture2D infoPanel;
	public string objective;
	public Texture2D helpPanel;

	public Transition trans;

	/// <summary>
	/// Resolves scene references in order: Transition, the objective text (Story.loc indexed by the
	/// level index, element 1), and hides the loading screen. Hero-related lookups are skipped in
	/// start_location and intro. Style colours are applied next, then after a delay the minimap is
	/// captured.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		trans = GetComponent("Transition") as Transition;
		
		objective = Story.loc[Application.loadedLevel][1];
		
		Settings.displayLoading = false;
		
		if (Application.loadedLevelName != "start_location" && Application.loadedLevelName != "intro") {
			// The inventory camera renders the hero preview and stays disabled until ShowInv turns
			// it on. Every close path turns it off again.
			invCam = GameObject.Find("InvCamera").camera;
			invCam.enabled = false;
			
			hero = GameObject.Find("Hero");
			
			// In a scene without a Hero object, heroScript and equipScript stay unassigned and HP0
			// stays 0. ShowMenu checks hero before drawing the HUD.
			if (hero) {
				heroScript = hero.GetComponent("Hero") as Hero;
				equipScript = hero.GetComponent("Equip") as Equip;
				HP0 = Combat.getHP(hero);
			}
		}
		
    	// No scene check here, so a BATTLE object must exist in start_location and intro as well;
    	// allowClick reads battleScript.battle in every scene.
    	battleObj = GameObject.Find("BATTLE");
    	battleScript = battleObj.GetComponent("Battle") as Battle;
    	
		HPrestStyle.normal.textColor = c3;
		APrestStyle.normal.textColor = c5;
		AmmoStyle.normal.textColor = c1;
		SilverStyle.normal.textColor = c6;
		MenuLeftStyle.normal.textColor = cMenuLeft;
		MenuInfoStyle.normal.textColor = cMenuLeft;
		MenuCenterStyle.normal.textColor = cMenuCenter;
        
		// The minimap snapshot starts 1.75 seconds after the scene begins rather than on the first
		// frame.
		yield return new WaitForSeconds(1.75f);

		if (Application.loadedLevelName != "start_location" && Application.loadedLevelName != "intro") 
			StartCoroutine_Auto(makeMiniMap());
	}

	/// <summary>
	/// Uses GetKeyUp, so each key toggles once when released rather than every frame it is held.
	/// Gameplay keys are ignored in start_location and intro; Escape is handled in all scenes.
	/// </summary>
	public virtual void Update ()
	{
		if (Application.loadedLevelName != "start_location" && Application.loadedLevelName != "intro") {
			if (Input.GetKeyUp(KeyCode.R))
				heroScript.reloadWeapon();
			
			if (Input.GetKeyUp(KeyCode.Space))
				heroScript.EndTurn();
				
			if (Input.GetKeyUp(KeyCode.G))
				Settings.displayGUI = !Settings.displayGUI;
				
			if (Input.GetKeyUp(KeyCode.F1))
				Settings.displayHelp = !Settings.displayHelp;
				
			if (Input.GetKeyUp(KeyCode.M))
				Settings.displayMiniMap = !Settings.displayMiniMap;
				
			if (Input.GetKeyUp(KeyCode.I) && !Settings.displayLoot) {
				if (!Settings.displayInv) {
					OpenInv();
					// Returns right after opening so that an Escape released in the same frame
					// does not immediately close the new panel.
					return;
				} else {
					Settings.displayInv = false;
					invCam.enabled = false;
					startIndex = 0;
				}
			}
		}
		
		// Escape closes the topmost layer in priority order: help, then error, then loot, then
		// inventory. With nothing open, it toggles the settings panel.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// In intro, Escape skips ahead: to start_location if a saved Location exists,
			// otherwise to water_tower.
			if (Application.loadedLevelName == "intro") {
				if (PlayerPrefs.HasKey("Location"))
					trans.Pass("start_location", null);
				else
					trans.Pass("water_tower", null);
			}
			else if (Settings.displayHelp)
				Settings.displayHelp = false;
			else if (Settings.displayError) {
				Settings.displayError = false;
				Settings.errorMessage = String.Empty;
			} else if (Settings.displayLoot) {
				Settings.displayLoot = false;
				// Dropping the enemy inventory reference ends the loot session. ShowLoot
				// dereferences it without a check, so displayLoot must never be true while it is
				// null.
				heroScript.enemyInv = null;
				startIndex = 0;
			} else if (Settings.displayInv) {
				Settings.displayInv = false;
				heroScript.enemyInv = null;
				startIndex = 0;
				invCam.enabled = false;
			} else
				Settings.displaySettings = !Settings.displaySettings;
		}
	}

	/// <summary>
	/// Runs allowClick first, so Settings.allowClick matches the panel state before anything is
	/// drawn. It then draws a single panel by priority: loading, settings, error, help, loot,
	/// inventory (with the HUD under it), then the plain HUD if displayGUI is set.
	/// </summary>
	public virtual void OnGUI ()
	{
		allowClick();
		
		if (Settings.displayLoading)
			ShowLoading();
		else if (Settings.displaySettings)
			ShowSettings();
		else if (Settings.displayError)
			ShowError();
		else if (Settings.displayHelp)
			ShowHelp();
		else if (Settings.displayLoot)
			ShowLoot();
		else if (Settings.displayInv) {	
			ShowMenu();
			ShowInv();
		} else if (Settings.displayGUI)
			ShowMenu();
			
		// The start menu is layered on top in start_location. ShowStartMenu itself hides while
		// settings or loading are showing.
		if (Application.loadedLevelName == "start_location" && !Settings.displayError)
			ShowStartMenu();
	}

	/// <summary>
	/// Closes the debounce window opened by the arrow, scroll and wheel handlers. It is started by
	/// name, so renaming it breaks those StartCoroutine calls.
	/// </summary>
	public virtual IEnumerator WaitCor ()
	{
		yield return new WaitForSeconds(waitTime);
		controlbool = false;
	}

	/// <summary>
	/// Lays out the inventory around an anchor 200 px left of and 36 px below screen centre. The
	/// hero preview camera gets a 228-pixel square viewport in normalized coordinates. On 1280x720
	/// that is w 0.178, h 0.317, x0 0.410, y0 0.508, a square starting 115 px left of centre and 6
	/// px above it.
	/// </summary>
	public virtual void ShowInv ()
	{
		invCam.enabled = true;
		
		int x = Screen.width / 2;
		int y = Screen.height / 2;
		
		x -= 200;
		y += 36;
		
		GUI.DrawTexture(new Rect(x-178, y-326, 757, 551), invPanel);
		
		float h = 228f / Screen.height;
		float w = 228f / Screen.width;
		float x0 = 0.5f - 115f / Screen.width;
		float y0 = 0.5f + 6f / Screen.height;
		
		GUI.Label(new Rect(x+145, y-300, 112, 31), "Che Guevara", MenuCenterStyle);
		
		invCam.rect = new Rect(x0, y0, w, h);
		
		if (equipScript.invi.length != 0) {
			// Cleared on each call and set again only by the hovered row below, so the tooltip
			// shows only while the cursor is over an item.
			Settings.itemHint = String.Empty;
			
			if (!String.IsNullOrEmpty(equipScript.currentWeapon)) {
				Texture2D prevTex = Resources.Load("Weapons/img/" + equipScript.currentWeapon) as Texture2D;
				GUI.DrawTexture(new Rect(x+100, y-40, 200, 80), prevTex);
			}
				
			// Draws at most five rows starting at startIndex. Row i shows entry i+startIndex at a
			// vertical offset of i*85.
			for (int i = 0; i < Mathf.Clamp(equipScript.invi.length, 0, itemsToShow); i++) {
				// Entry format is "name,count"; strarr[0] is the item name used for textures,
				// stats and equip slots, and strarr[1] is the count as text.
				string str = equipScript.invi[i+startIndex] as string;
				string[] strarr = str.Split(new char[] {','});
				
				// Highlights the row if its item sits in any of the five equip slots.
				if (strarr[0] == equipScript.currentWeapon || strarr[0] == equipScript.currentHelmet || strarr[0] == equipScript.currentArmor || strarr[0] == equipScript.currentArmorL || strarr[0] == equipScript.currentArmorR)
					GUI.DrawTexture(new Rect(x-173, y-255+i*85, 266, 86), activeSlot);
					
				Texture2D itemTex = Resources.Load("Weapons/img/" + strarr[0]) as Texture2D;
				GUI.DrawTexture(new Rect(x-160, y-250+i*85, 200, 80), itemTex);
				
				// A click acts on the item code from ItemStat.getItem(name)[0]. Codes 13, 10, 11
				// and 12 toggle the helmet, armour, left and right slots. Other codes from 10 to
				// 29 toggle the weapon, falling back to fist. Codes 30-39 heal, and codes 40-49
				// drop a trap.
				if (GUI.Button(new Rect(x-160, y-240+i*85, 180, 60), transtexture, transparent)) {
					if (ItemStat.getItem(strarr[0])[0] == 13) {
						if (equipScript.currentHelmet == strarr[0]) {
							equipScript.currentHelmet = null;
							equipScript.HelmetOff();
						} else {
							equipScript.currentHelmet = strarr[0];
							equipScript.HelmetOn();
						}
					} else if (ItemStat.getItem(strarr[0])[0] == 10) {
						if (equipScript.currentArmor == strarr[0]) {
							equipScript.currentArmor = null;
							equipScript.ArmorOff();
						} else {
							equipScript.currentArmor = strarr[0];
							equipScript.ArmorOn();
						}
					} else if (ItemStat.getItem(strarr[0])[0] == 11) {
						if (equipScript.currentArmorL == strarr[0]) {
							equipScript.currentArmorL = null;
							equipScript.ArmorLOff();
						} else {
							equipScript.currentArmorL = strarr[0];
							equipScript.ArmorLOn();
						}
					} else if (ItemStat.getItem(strarr[0])[0] == 12) {
						if (equipScript.currentArmorR == strarr[0]) {
							equipScript.currentArmorR = null;
							equipScript.ArmorROff();
						} else {
							equipScript.currentArmorR = strarr[0];
							equipScript.ArmorROn();
						}
					} else if (ItemStat.getItem(strarr[0])[0] >= 10 && ItemStat.getItem(strarr[0])[0] < 30) {
						if (equipScript.currentWeapon == strarr[0])
							heroScript.changeWeapon("fist");
						else
							heroScript.changeWeapon(strarr[0]);
					} else if (ItemStat.getItem(strarr[0])[0] >= 30 && ItemStat.getItem(strarr[0])[0] < 40) {
						// Heals 30 HP, capped at the current maximum. For example, HP 80 with a
						// maximum of 100 becomes 100, not 110.
						heroScript.HP = Mathf.Clamp(heroScript.HP + 30, 0, Combat.getHP(hero));
						
						// Each use consumes exactly one unit through RemoveItem, which may drop
						// the whole entry and shift startIndex.
						RemoveItem(strarr[0], strarr[1], i+startIndex);
						
						AudioClip clip = Resources.Load("potion") as AudioClip;
						AudioSource.PlayClipAtPoint(clip, transform.position);
						
					} else if (ItemStat.getItem(strarr[0])[0] >= 40 && ItemStat.getItem(strarr[0])[0] < 50) {
						// Removes one trap unit, then spawns the prefab loaded from Resources
						// "Weapons/<name>" at the hero's position and rotation. Renaming the
						// instance to the prefab name removes Unity's "(Clone)" suffix.
						RemoveItem(strarr[0], strarr[1], i+startIndex);
						
						GameObject trap = Resources.Load("Weapons/" + strarr[0]) as GameObject;
						GameObject o = (GameObject) UnityEngine.Object.Instantiate(trap, hero.transform.position, hero.transform.rotation);
						o.name = trap.name;
				
						battleScript.Sound("spring", 1);
					}
				}
				
				// Hover uses the same rectangle as the row's click button, so the tooltip matches
				// the clickable area.
				Rect screenRect = new Rect(x-160, y-240+i*85, 180, 60);
		        Vector2 mousePosition = Event.current.mousePosition;
		        if (screenRect.Contains(mousePosition))
					Settings.itemHint = strarr[0];
			
				// The first arrow press on a row seeds the amount with the row's full count, then
				// steps by one clamped to [1, count]. With count 5, the right arrow stays at 5 and
				// the left arrow gives 4, then 3.
				if (GUI.RepeatButton(new Rect(x+75, y-211+i*85, 16, 24), arrowR, transparent)) {
					if (!controlbool) {
						if (itemToCorrecti != strarr[0]) {
							itemToCorrecti = strarr[0];
							valueToCorrecti = int.Parse(strarr[1]);
						}
						
						valueToCorrecti++;
						valueToCorrecti = Mathf.Clamp(valueToCorrecti, 1, int.Parse(strarr[1]));
						controlbool = true;
						waitTime = 0.2f;
						StartCoroutine("WaitCor");
					}
				}
				
				if (GUI.RepeatButton(new Rect(x+38, y-211+i*85, 16, 24), arrowL, transparent)) {
					if (!controlbool) {
						if (itemToCorrecti != strarr[0]) {
							itemToCorrecti = strarr[0];
							valueToCorrecti = int.Parse(strarr[1]);
						}
						
						valueToCorrecti--;
						valueToCorrecti = Mathf.Clamp(valueToCorrecti, 1, int.Parse(strarr[1]));
						controlbool = true;
						waitTime = 0.2f;
						StartCoroutine("WaitCor");
					}
				}
				
				// Only the row being adjusted shows the pending amount; every other row shows its
				// stored count.
				string corrvalue = itemToCorrecti == strarr[0] ? valueToCorrecti.ToString() : strarr[1];
				GUI.Label(new Rect(x+48, y-210+i*85, 33, 20), corrvalue, SilverStyle);
				
				// If a smaller amount was chosen, only that many are deleted: count 5 with amount
				// 2 leaves "name,3". Otherwise the whole entry is removed, any slot holding the
				// item is emptied, and the view steps up one row.
				if (GUI.Button(new Rect(x+56, y-237+i*85, 19, 19), bt_del, transparent)) {
					if (itemToCorrecti == strarr[0] && valueToCorrecti < int.Parse(strarr[1])) {
						equipScript.invi[i+startIndex] = itemToCorrecti + "," + (int.Parse(strarr[1]) - valueToCorrecti);
						// Clearing the selection means the next arrow press on any row re-seeds
						// from that row's full count.
						itemToCorrecti = String.Empty;
					} else {
						equipScript.invi.RemoveAt(i+startIndex);
						
						if (equipScript.currentWeapon == strarr[0])
							heroScript.changeWeapon("fist");
						if (equipScript.currentHelmet == strarr[0]) {
							equipScript.currentHelmet = null;
							equipScript.HelmetOff();
						}
						if (equipScript.currentArmor == strarr[0]) {
							equipScript.currentArmor = null;
							equipScript.ArmorOff();
						}
						if (equipScript.currentArmorL == strarr[0]) {
							equipScript.currentArmorL = null;
							equipScript.ArmorLOff();
						}
						if (equipScript.currentArmorR == strarr[0]) {
							equipScript.currentArmorR = null;
							equipScript.ArmorROff();
						}
							
						if (startIndex > 0)
							startIndex--;
					}
				}
			}
		}
		
		// Scrolling down is allowed while startIndex < length - 5. With 8 entries the last
		// position is 3, showing entries 3 to 7.
		if (GUI.RepeatButton(new Rect(x+96, y-124, 24, 24), bt_small, transparent) && startIndex < equipScript.invi.length - itemsToShow && !controlbool) {
			startIndex++;
			controlbool = true;
			waitTime = 0.2f;
			StartCoroutine("WaitCor");
		}
		GUI.DrawTexture(new Rect(x+98, y-122, 20, 20), a_down);
		
		if (GUI.RepeatButton(new Rect(x+96, y-154, 24, 24), bt_small, transparent) && startIndex > 0 && !controlbool) {
			startIndex--;
			controlbool = true;
			waitTime = 0.2f;
			StartCoroutine("WaitCor");
		}
		GUI.DrawTexture(new Rect(x+98, y-152, 20, 20), a_up);
		
		// Mathf.Sign maps wheel-up (a positive axis) to -1 row and wheel-down to +1 row. The
		// result is clamped to [0, length-5], and the wheel is only read when there are more than
		// five entries.
		if (Input.GetAxis("Mouse ScrollWheel") != 0 && !controlbool && equipScript.invi.length > itemsToShow) {
			startIndex = (int) (startIndex - 1 * Mathf.Sign(Input.GetAxis("Mouse ScrollWheel")));
			startIndex = Mathf.Clamp(startIndex, 0, equipScript.invi.length - itemsToShow);
			controlbool = true;
			waitTime = 0.1f;
			StartCoroutine("WaitCor");
		}
		
		// An empty inventory always forces the fist, since no weapon entry can back the current
		// weapon.
		if (equipScript.invi.length == 0)
			heroScript.changeWeapon("fist");

		// Weights are kept in tenths, so the total is divided by 10 before it is compared with
		// Combat.getMaxWeight, the same scale addItem uses.
		string guiWeight = "weight: " + (equipScript.getWeight()/10) + " of " + Combat.getMaxWeight(hero);
		GUI.Label(new Rect(x-146, y+182, 212, 31), guiWeight, SilverStyle);

		// Range is multiplied by 1 for codes up to 22 and by 2 above that, then divided by 10. For
		// example, a weapon with code 25 and range stat 15 shows 2*15/10 = 3.
		int ap = ItemStat.getItem(equipScript.currentWeapon)[0] <= 22 ? 1 : 2;
		string guiWeapon = WeaponStat.getWeaponClip(equipScript.currentWeapon)[0];
		guiWeapon += "\nDmg: " + WeaponStat.getWeapon(equipScript.currentWeapon)[2] + "-" + WeaponStat.getWeapon(equipScript.currentWeapon)[3];
		guiWeapon += "  Rng: " + ap * WeaponStat.getWeapon(equipScript.currentWeapon)[0] / 10f;
		// Magazine and reload lines are added only for codes above 22, the same split used by the
		// tooltip.
		if (ItemStat.getItem(equipScript.currentWeapon)[0] > 22) {
			guiWeapon += "\n " + WeaponStat.getWeaponClip(equipScript.currentWeapon)[3] + " [" + WeaponStat.getWeapon(equipScript.currentWeapon)[4] + "]";
			guiWeapon += "  Reload: " + WeaponStat.getWeapon(equipScript.currentWeapon)[5] + " AP";
		}
		guiWeapon += "\nAttack: " + WeaponStat.getWeapon(equipScript.currentWeapon)[1] + " AP";
		guiWeapon += "  Weight: " + (ItemStat.getItem(equipScript.currentWeapon)[1]/10f);
		
		GUI.Label(new Rect(x+100, y+23, 200, 80), guiWeapon, SilverStyle);
		
		// Armour class is the sum of ArmorStat.getArmor(name)[0] over whichever of the four armour
		// slots are filled.
		int ArmorCoat = 0;
		if (!String.IsNullOrEmpty(equipScript.currentHelmet))
			ArmorCoat += ArmorStat.getArmor(equipScript.currentHelmet)[0];
		if (!String.IsNullOrEmpty(equipScript.currentArmor))
			ArmorCoat += ArmorStat.getArmor(equipScript.currentArmor)[0];
		if (!String.IsNullOrEmpty(equipScript.currentArmorL))
			ArmorCoat += ArmorStat.getArmor(equipScript.currentArmorL)[0];
		if (!String.IsNullOrEmpty(equipScript.currentArmorR))
			ArmorCoat += ArmorStat.getArmor(equipScript.currentArmorR)[0];
		
		GUI.Label(new Rect(x+100, y+108, 200, 50), "Armor Class: " + ArmorCoat, SilverStyle);

		//CLOSE button
		if (GUI.Button(new Rect(x+105, y+178, 192, 45), transtexture, transparent)) {
			Settings.displayInv = false;
			startIndex = 0;
			invCam.enabled = false;
		}
		
		GUI.Label(new Rect(x+145, y+185, 112, 31), "OK", MenuCenterStyle);
		
		// Drawn last so the tooltip appears above the rows and buttons.
		if (!String.IsNullOrEmpty(Settings.itemHint))
			itemHint();
	}

	/// <summary>
	/// Builds two label columns in parallel, labels in itemTypestr and values in itemPropstr. Every
	/// "\n" added to one column is matched by one in the other, so the rows line up side by side at
	/// the cursor.
	/// </summary>
	public virtual void itemHint ()
	{
		Vector2 mousePosition = Event.current.mousePosition;
		GUI.DrawTexture(new Rect(mousePosition.x + 0, mousePosition.y + 4, 180, 180), alphaBG);
		
		string itemName = Settings.itemHint;
		string itemTypestr = "Type: ";
		string itemPropstr = string.Empty;

		// Tooltip categories follow item code ranges: under 10 ammo, 10-19 armour, 20-29 weapon,
		// 30-39 drugs, 40-49 traps. Codes of 50 and above get only a weight line.
		int ItemNum = ItemStat.getItem(itemName)[0];
		if (ItemNum < 10) {
			itemPropstr += "Ammo";
		} else if (ItemNum < 20) {
			itemPropstr += "Armor";
			
			itemTypestr += "\nClass: ";
			itemPropstr += "\n" + ArmorStat.getArmor(itemName)[0];
		} else if (ItemNum < 30) {
			itemPropstr += "Weapon";
			
			itemTypestr += "\nDamage: ";
			itemPropstr += "\n" + WeaponStat.getWeapon(itemName)[2] + "-" + WeaponStat.getWeapon(itemName)[3];
			
			// Same range multiplier as ShowInv: 1 for codes up to 22, 2 above.
			int ap = ItemStat.getItem(itemName)[0] <= 22 ? 1 : 2;
			
			itemTypestr += "\nRange: ";
			itemPropstr += "\n" + ap * WeaponStat.getWeapon(itemName)[0] / 10f;
			
			if (ItemNum > 22) {
				itemTypestr += "\nAmmo: ";
				itemPropstr += "\n" + WeaponStat.getWeaponClip(itemName)[3] + " [" + WeaponStat.getWeapon(itemName)[4] + "]";
				
				itemTypestr += "\nReload: ";
				itemPropstr += "\n" + WeaponStat.getWeapon(itemName)[5] + " AP";
			}

			itemTypestr += "\nAttack: ";
			itemPropstr += "\n" + WeaponStat.getWeapon(itemName)[1] + " AP";
		} else if (ItemNum < 40) {
			itemPropstr += "Drugs";
			itemTypestr += "\nEffect: ";
			
			itemPropstr += "\nCure";
			itemTypestr += "\nValue: ";

			// Matches the fixed 30 HP heal applied when such an item is clicked in ShowInv.
			itemPropstr += "\n30";
		} else if (ItemNum < 50) {
			itemPropstr += "Traps";
			
			itemTypestr += "\nDetection: ";
			// Detection is stored in tenths like weight, hence the division by 10.
			itemPropstr += "\n" + TrapStat.getTrap(itemName)[0] / 10f;
			
			itemTypestr += "\nRange: ";
			itemPropstr += "\n" + TrapStat.getTrap(itemName)[1];
			
			itemTypestr += "\nDamage: ";
			itemPropstr += "\n" + TrapStat.getTrap(itemName)[2];
		}
		
		// Every category, including codes of 50 and above, ends with the weight line.
		itemTypestr += "\nWeight: ";
		itemPropstr += "\n" + ItemStat.getItem(itemName)[1] / 10f;
			
		GUI.Label(new Rect(mousePosition.x+20, mousePosition.y+18, 140, 20), ItemStat.getName(itemName), MenuCenterStyle);
		GUI.Label(new Rect(mousePosition.x+20, mousePosition.y+48, 80, 140), itemTypestr, MenuInfoStyle);
		GUI.Label(new Rect(mousePosition.x+110, mousePosition.y+48, 80, 140), itemPropstr, MenuInfoStyle);
	}

	/// <summary>
	/// Uses up one unit of the entry at index. "name,3" becomes "name,2". When the count text is
	/// exactly "1", the entry is removed and the view steps back one row if it was scrolled.
	/// </summary>
	public virtual void RemoveItem (string propName, string propNum, int index)
	{
		if (propNum != "1") {
			equipScript.invi[index] = propName + "," + (int.Parse(propNum) - 1);
		} else {
			equipScript.invi.RemoveAt(index);	
			
			if (startIndex != 0)
				startIndex--;
		}
	}

	/// <summary>
	/// Dims the whole screen and shows Settings.errorMessage. The OK button clears both the flag
	/// and the message, like Escape in Update.
	/// </summary>
	public virtual void ShowError ()
	{
		int x = Screen.width / 2;
		int y = Screen.height / 2;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settingsBG);
		GUI.DrawTexture(new Rect(x-225, y-105, 450, 210), errorPanel);
		
		GUI.Label(new Rect(x-150, y-60, 300, 90), Settings.errorMessage, MenuCenterStyle);
		
		if (GUI.Button(new Rect(x-55, y+63, 112, 31), bt, transparent)) {
			Settings.displayError = false;
			Settings.errorMessage = String.Empty;
		}
		
		GUI.Label(new Rect(x-55, y+63, 112, 31), "OK", MenuCenterStyle);
	}

	/// <summary>
	/// Layout is fixed around screen centre, with y moved up 48 px so the key labels sit over
	/// helpPanel's drawing. Only the OK button reacts to input here.
	/// </summary>
	public virtual void ShowHelp ()
	{
		int x = Screen.width / 2;
		int y = Screen.height / 2;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settingsBG);
		
		GUI.DrawTexture(new Rect(x-308, y-287, 616, 574), settingsPanel);
		GUI.DrawTexture(new Rect(x-285, y-123, 570, 246), helpPanel);
		
		y -= 48;
		GUI.Label(new Rect(x-293, y-70, 60, 20), "ESC", HPrestStyle);
		GUI.Label(new Rect(x-282, y-89, 60, 20), "cancel", MenuInfoStyle);
		
		GUI.Label(new Rect(x-248, y-70, 60, 20), "F1", HPrestStyle);
		GUI.Label(new Rect(x-232, y-89, 60, 20), "help", MenuInfoStyle);
		
		GUI.Label(new Rect(x-103, y+6, 60, 20), "R", HPrestStyle);
		GUI.Label(new Rect(x-50, y+8, 120, 20), "reload weapon", MenuInfoStyle);
		
		GUI.Label(new Rect(x+66, y+6, 60, 20), "I", HPrestStyle);
		GUI.Label(new Rect(x+119, y+9, 120, 20), "inventory", MenuInfoStyle);
		
		GUI.Label(new Rect(x-50, y+48, 60, 20), "G", HPrestStyle);
		GUI.Label(new Rect(x+2, y+50, 150, 20), "toggle graphic menu", MenuInfoStyle);
		
		GUI.Label(new Rect(x+55, y+91, 60, 20), "M", HPrestStyle);
		GUI.Label(new Rect(x+110, y+92, 150, 20), "map", MenuInfoStyle);
		
		GUI.Label(new Rect(x-11, y+135, 60, 20), "SPACE", HPrestStyle);
		GUI.Label(new Rect(x-7, y+165, 70, 20), "end turn", MenuInfoStyle);
		
		GUI.Label(new Rect(x+172, y-43, 60, 20), "_", HPrestStyle);
		GUI.Label(new Rect(x+213, y-36, 60, 20), "+", HPrestStyle);
		GUI.Label(new Rect(x+174, y-8, 120, 20), "change quality", MenuInfoStyle);
		
		//OK buttom
		if (GUI.Button(new Rect(x-56, y+290, 112, 31), bt, transparent))
			Settings.displayHelp = false;
		GUI.Label(new Rect(x-56, y+290, 112, 31), "OK", MenuCenterStyle);
	}

	public virtual void ShowLoading ()
	{
		int x = Screen.width / 2;
		int y = Screen.height / 2;
		
		// A lower GUI.depth draws in front of OnGUI output from scripts with higher depth values,
		// so the loading cover stays above other interfaces.
		GUI.depth = -2;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settingsBG);
		GUI.DrawTexture(new Rect(x-32, y-32, 64, 64), loadingPic);
	}

	/// <summary>
	/// Refuses the whole amount if the weight limit would be exceeded. For example, carried 450
	/// plus 3 units of weight 20 gives (450+60)/10 = 51, which is over a limit of 50. On success,
	/// the count is merged into an existing entry or a new entry is added. On failure, an error is
	/// shown, false is returned and the inventory is left unchanged.
	/// </summary>
	public virtual bool addItem (string item, int num)
	{
		bool result = false;
		string itemProp = item + "," + num;
		
		if ((equipScript.getWeight() + num * ItemStat.getItem(item)[1]) / 10 <= Combat.getMaxWeight(hero)) {
			bool hasItem = false;
			for (int i = 0; i < equipScript.invi.length; i++) {
				string str = equipScript.invi[i] as string;
				string[] strarr = str.Split(new char[] {','});
				
				if (item == strarr[0]) {
					hasItem = true;
					
					// Merges by name. Stacks of the same item add together, so the list holds one
					// entry per item.
					equipScript.invi[i] = item + "," + (int.Parse(strarr[1]) + num);
					break;
				}
			}
			
			if (!hasItem)
				equipScript.invi.Unshift(itemProp);
			
			result = true;
		} else {
			SetError("max weight exceeded");
			result = false;		
		}
		
		return result;
	}

	public virtual void SetError (string message)
	{
		Settings.errorMessage = message;
		Settings.displayError = true;
	}

	/// <summary>
	/// Lists the Equip inventory of heroScript.enemyInv the way ShowInv lists the hero's, and
	/// clicking a row moves items into the hero inventory through addItem. The container entry
	/// changes only when addItem succeeds, so a weight failure leaves both sides as they were.
	/// </summary>
	public virtual void ShowLoot ()
	{
		int x = Screen.width / 2;
		int y = Screen.height / 2;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settingsBG);
		GUI.DrawTexture(new Rect(x-137, y-260, 274, 520), lootPanel);
		
		y += 36;

		GameObject inv = heroScript.enemyInv;
		Equip invEquip = inv.GetComponent("Equip") as Equip;
		
		Settings.itemHint = String.Empty;
		
		if (invEquip.invi.length != 0) {
			for (int i = 0; i < Mathf.Clamp(invEquip.invi.length, 0, itemsToShow); i++) {
				// A null slot returns from the whole call for this event, so the scroll, Take All
				// and OK controls are not drawn either.
				if (invEquip.invi[i+startIndex] == null)
					return;
					
				string str = invEquip.invi[i+startIndex] as string;
				string[] arr = str.Split(new char[] {','});
				Texture2D itemTex = Resources.Load("Weapons/img/" + arr[0]) as Texture2D;
				
				GUI.DrawTexture(new Rect(x-114, y-250+i*85, 200, 80), itemTex);
				
				if (GUI.Button(new Rect(x-114, y-240+i*85, 180, 60), transtexture, transparent)) {
					// Partial take: a container entry of 10 with 4 chosen gives the hero 4 and
					// leaves "name,6" behind.
					if (itemToCorrect == arr[0] && valueToCorrect < int.Parse(arr[1])) {
						if (addItem(itemToCorrect, valueToCorrect)) {
							invEquip.invi[i+startIndex] = itemToCorrect + "," + (int.Parse(arr[1]) - valueToCorrect);
							itemToCorrect = String.Empty;
						}
					} else {
						// Entries without a count part are treated as one unit.
						int num = arr.Length <= 1 ? 1 : int.Parse(arr[1]);
						if (addItem(arr[0], num)) {
							invEquip.invi.RemoveAt(i+startIndex);
							startIndex = 0;
						}
					}
				}
				
				// Single-unit entries get zero-sized arrow buttons, which hides the amount picker
				// for them.
				int buttonsize = 20;
				if (arr[1] == "1")
					buttonsize = 0;
				if (GUI.RepeatButton(new Rect(x+110, y-239+i*85, buttonsize, buttonsize), a_up, transparent)) {
					if (!controlbool) {
						if (itemToCorrect != arr[0]) {
							itemToCorrect = arr[0];
							valueToCorrect = int.Parse(arr[1]);
						}
						
						valueToCorrect++;
						valueToCorrect = Mathf.Clamp(valueToCorrect, 1, int.Parse(arr[1]));
						controlbool = true;
						waitTime = 0.2f;
						StartCoroutine("WaitCor");
					}
				}
				
				if (GUI.RepeatButton(new Rect(x+110, y-208+i*85, buttonsize, buttonsize), a_down, transparent)) {
					if (!controlbool) {
						if (itemToCorrect != arr[0]) {
							itemToCorrect = arr[0];
							valueToCorrect = int.Parse(arr[1]);
						}
						
						valueToCorrect--;
						valueToCorrect = Mathf.Clamp(valueToCorrect, 1, int.Parse(arr[1]));
						controlbool = true;
						waitTime = 0.2f;
						StartCoroutine("WaitCor");
					}
				}
				
				if (arr[1] != "1") {
					GUI.DrawTexture(new Rect(x+95, y-222+i*85, 33, 19), field_m_BG);
					
					string corrvalue = itemToCorrect == arr[0] ? valueToCorrect.ToString() : arr[1];
					GUI.Label(new Rect(x+95, y-224+i*85, 33, 20), corrvalue, MenuCenterStyle);
				}
			
				Rect screenRect = new Rect(x-114, y-240+i*85, 180, 60);
		        Vector2 mousePosition = Event.current.mousePosition;
		        
		        if (screenRect.Contains(mousePosition))
					Settings.itemHint = arr[0];
			}
		}
		
		// Same scroll bounds and debounce as the inventory panel, measured against the container's
		// list length.
		if (GUI.RepeatButton(new Rect(x+138, y+56, 24, 24), bt_small, transparent) && startIndex < invEquip.invi.length - itemsToShow && !controlbool) {
			startIndex++;
			controlbool = true;
			waitTime = 0.2f;
			StartCoroutine("WaitCor");
		}
		GUI.DrawTexture(new Rect(x+140, y+58, 20, 20), a_down);
			
		if (GUI.RepeatButton(new Rect(x+138, y+26, 24, 24), bt_small, transparent) && startIndex > 0 && !controlbool) {
			startIndex--;
			controlbool = true;
			waitTime = 0.2f;
			StartCoroutine("WaitCor");
		}
		GUI.DrawTexture(new Rect(x+140, y+28, 20, 20), a_up);
		
		if (Input.GetAxis("Mouse ScrollWheel") != 0 && !controlbool && invEquip.invi.length > itemsToShow) {
			startIndex = (int) (startIndex - 1 * Mathf.Sign(Input.GetAxis("Mouse ScrollWheel")));
			startIndex = Mathf.Clamp(startIndex, 0, invEquip.invi.length - itemsToShow);
			controlbool = true;
			waitTime = 0.1f;
			StartCoroutine("WaitCor");
		}
		
		//ADD button
		if (invEquip.invi.length != 0) {
			// Sums the weight of every entry first, so either everything transfers or nothing
			// does. The addItem calls that follow repeat the weight check for each entry.
			if (GUI.Button(new Rect(x-116, y+182, 112, 31), bt, transparent)) {
				if (invEquip.invi.length == 0)
					return;
					
				int overallWeight = 0;
				for (int i = 0; i < invEquip.invi.length; i++) {
					string str = invEquip.invi[i] as string;
					string[] arr = str.Split(new char[] {','});
				
					// Unit weight times count, with a missing count treated as 1, in the same
					// tenths scale as addItem.
					overallWeight += ItemStat.getItem(arr[0])[1] * (arr.Length <= 1 ? 1 : int.Parse(arr[1]));
				}

				if ((equipScript.getWeight() + overallWeight) / 10 > Combat.getMaxWeight(hero))
					SetError("max weight exceeded");
				else {
					for (int i = 0; i < invEquip.invi.length; i++) {
						string str = invEquip.invi[i] as string;
						string[] arr = str.Split(new char[] {','});
					
						addItem(arr[0], int.Parse(arr[1]));
					}
					
					Settings.displayLoot = false;
					startIndex = 0;
					// After a full transfer the container is emptied and the loot session ends.
					invEquip.invi.Clear();
					heroScript.enemyInv = null;
				}
					
			}
			GUI.Label(new Rect(x-116, y+182, 112, 31), "Take All", MenuCenterStyle);
	
		}
		
		//CLOSE button
		if (GUI.Button(new Rect(x+4, y+182, 112, 31), bt, transparent)) {
			startIndex = 0;
			Settings.displayLoot = false;
			heroScript.enemyInv = null;
		}
		GUI.Label(new Rect(x+4, y+182, 112, 31), "OK", MenuCenterStyle);
		
		if (!String.IsNullOrEmpty(Settings.itemHint))
			itemHint();
	}

	/// <summary>
	/// Each row has a left and a right arrow. For on/off options both arrows toggle, while quality
	/// and blood level step down or up. Each change is written to PlayerPrefs right away.
	/// </summary>
	public virtual void ShowSettings ()
	{
		int x = Screen.width / 2;
		int y = Screen.height / 2;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), settingsBG);
		
		GUI.DrawTexture(new Rect(x-308, y-287, 616, 574), settingsPanel);
		
		y -= 48;
		GUI.Label(new Rect(x-188, y-36, 200, 20), "Graphics Quality", MenuLeftStyle);
		GUI.DrawTexture(new Rect(x+50, y-37, 101, 25), fieldBG);
		GUI.DrawTexture(new Rect(x+33, y-37, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+33, y-37, 16, 24), arrowL, transparent)) {
			QualitySettings.DecreaseLevel();
			// Stores the resulting level, not the direction, so the saved value can be applied as
			// is.
			PlayerPrefs.SetInt("Quality", QualitySettings.GetQualityLevel());
		}
		GUI.DrawTexture(new Rect(x+152, y-37, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+152, y-37, 16, 24), arrowR, transparent)) {
			QualitySettings.IncreaseLevel();
			PlayerPrefs.SetInt("Quality", QualitySettings.GetQualityLevel());
		}
		GUI.Label(new Rect(x, y-36, 200, 20), GetQuality(), MenuCenterStyle);
		
		GUI.Label(new Rect(x-188, y-6, 200, 20), "Grass", MenuLeftStyle);
		GUI.DrawTexture(new Rect(x+50, y-7, 101, 25), fieldBG);
		GUI.DrawTexture(new Rect(x+33, y-7, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+33, y-7, 16, 24), arrowL, transparent)) {
			Settings.grass = !Settings.grass;
			PlayerPrefs.SetInt("Grass", !Settings.grass ? 0 : 1);

			// A detail distance of 75 shows grass, and 0 hides all terrain detail objects.
			Terrain.activeTerrain.detailObjectDistance = 75 * (!Settings.grass ? 0 : 1);
		}
		GUI.DrawTexture(new Rect(x+152, y-7, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+152, y-7, 16, 24), arrowR, transparent)) {
			Settings.grass = !Settings.grass;
			PlayerPrefs.SetInt("Grass", !Settings.grass ? 0 : 1);

			Terrain.activeTerrain.detailObjectDistance = 75 * (!Settings.grass ? 0 : 1);
		}		
		string gr = Settings.grass ? "On" : "Off";
		GUI.Label(new Rect(x, y-6, 200, 20), gr, MenuCenterStyle);
		
		GUI.Label(new Rect(x-188, y+24, 200, 20), "Realistic Water", MenuLeftStyle);
		GUI.DrawTexture(new Rect(x+50, y+23, 101, 25), fieldBG);
		GUI.DrawTexture(new Rect(x+33, y+23, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+33, y+23, 16, 24), arrowL, transparent)) {
			Settings.realisticWater = !Settings.realisticWater;
			PlayerPrefs.SetInt("Water", !Settings.realisticWater ? 0 : 1);
			
			changeWaterQuality();
		}
		GUI.DrawTexture(new Rect(x+152, y+23, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+152, y+23, 16, 24), arrowR, transparent)) {
			Settings.realisticWater = !Settings.realisticWater;
			PlayerPrefs.SetInt("Water", !Settings.realisticWater ? 0 : 1);
			
			changeWaterQuality();
		}
		string str = Settings.realisticWater ? "On" : "Off";
		GUI.Label(new Rect(x, y+24, 200, 20), str, MenuCenterStyle);
		
		GUI.Label(new Rect(x-188, y+54, 200, 20), "Blood Level", MenuLeftStyle);
		GUI.DrawTexture(new Rect(x+50, y+53, 101, 25), fieldBG);
		GUI.DrawTexture(new Rect(x+33, y+53, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+33, y+53, 16, 24), arrowL, transparent)) {
			// Blood level moves in 0.25 steps within 0 to 1. The >0.2 guard lets 0.25 drop to 0
			// and stops there; the <1 guard lets 0.75 rise to 1 and stops there.
			if (Settings.bloodLevel > 0.2f) {
				Settings.bloodLevel -= 0.25f;
				PlayerPrefs.SetFloat("Blood", Settings.bloodLevel);
			}
		}
		GUI.DrawTexture(new Rect(x+152, y+53, 16, 24), arrowB);
		if (GUI.Button(new Rect(x+152, y+53, 16, 24), arrowR, transparent)) {
			if (Settings.bloodLevel < 1) {
				Settings.bloodLevel += 0.25f;
				PlayerPrefs.SetFloat("Blood", Settings.bloodLevel);
			}
		}
		GUI.Label(new Rect(x, y+54, 200, 20), GetBloodLevel(), MenuCenterStyle);
		
		//OK buttom
		if (GUI.Button(new Rect(x-56, y+290, 112, 31), bt, transparent))
			Settings.displaySettings = false;
		GUI.Label(new Rect(x-56, y+290, 112, 31), "OK", MenuCenterStyle);
		
		//MAIN MENU buttom
		if (GUI.Button(new Rect(x-56, y-160, 112, 31), bt, transparent)) {
			Settings.displaySettings = false;
			// Leaves through the transition to start_location. The settings flag is cleared first
			// so the panel does not reopen over the start menu.
			trans.Pass("start_location", null);
		}
		GUI.Label(new Rect(x-56, y-160, 112, 31), "MAIN MENU", MenuCenterStyle);
	}

	/// <summary>
	/// Does nothing if the scene has no "Daylight Water" object. Otherwise -1 sets every bit of the
	/// refraction layer mask and 0 clears it.
	/// </summary>
	public virtual void changeWaterQuality ()
	{
		GameObject water = GameObject.Find("Daylight Water");
		if (!water)
			return;
		
		Water script = water.GetComponent("Water") as Water;
		
		if (Settings.realisticWater)
			script.m_RefractLayers = -1;
		else
			script.m_RefractLayers = 0;
	}

	/// <summary>
	/// Sets Settings.allowClick to false whenever a blocking panel is open or the cursor is over a
	/// HUD area, and to true otherwise.
	/// </summary>
	public virtual void allowClick ()
	{
		if (Settings.displaySettings || Settings.displayLoot || Settings.displayInv || Settings.displayError || Settings.displayHelp)
			Settings.allowClick = false;
		else {
			Vector3 mousePos = Input.mousePosition;
			
			if (!Settings.displayGUI)
				Settings.allowClick = true;
			else {	//peste interfata(battle line) sau pe miniharta
				// Input.mousePosition starts at the bottom-left while GUI rects start at the
				// top-left. So these rects mirror ShowMenu's drawings measured from the screen
				// bottom. For example, Rect(0,0,288,82) covers the info panel drawn at
				// Screen.height-110.
				if (new Rect(0, 0, 288, 82).Contains(mousePos) || 
					new Rect(Screen.width-557, 0, 557, 81).Contains(mousePos) || 
					new Rect(Screen.width-503, 81, 256, 13).Contains(mousePos) || 
					(Settings.displayMiniMap && new Rect(Screen.width-715, 0, 222, 222).Contains(mousePos)) ||
					(Settings.displayMiniMap && new Rect(Screen.width-500, 100, 34, 24).Contains(mousePos)) ||
					(battleScript.battle && new Rect(Screen.width-403, 96, 115, 25).Contains(mousePos))) {
					Settings.allowClick = false;
				
					return;
				} else
					Settings.allowClick = true;
			}
		}
	}

	/// <summary>
	/// Reloads the stored level from PlayerPrefs on every call, then names it. Exact float
	/// comparison works because the value only moves in 0.25 steps, which are exact in binary. Any
	/// other value returns null.
	/// </summary>
	public virtual string GetBloodLevel ()
	{
		if (PlayerPrefs.HasKey("Blood"))
			Settings.bloodLevel = PlayerPrefs.GetFloat("Blood");
		
		string result = null;
		
		float bl = Settings.bloodLevel;
		if (bl == 0)
			result = "No Blood";
		else if (bl == 0.25f)
			result = "Low";
		else if (bl == 0.50f)
			result = "Middle";
		else if (bl == 0.75f)
			result = "High";
		else if (bl == 1)
			result = "Cruel";
		
		return result;
	}

	/// <summary>
	/// Maps quality indices 0 to 5 to names; any other index returns null.
	/// </summary>
	public virtual string GetQuality ()
	{
		string result = null;
		
		int q = QualitySettings.GetQualityLevel();
		if (q == 0)
			result = "Fastest";
		else if (q == 1)
			result = "Fast";
		else if (q == 2)
			result = "Simple";
		else if (q == 3)
			result = "Good";
		else if (q == 4)
			result = "Beautiful";
		else if (q == 5)
			result = "Fantastic";
		
		return result;
	}

	/// <summary>
	/// Draws the bottom HUD only when a hero was found in Start.
	/// </summary>
	public virtual void ShowMenu ()
	{
		int BloodBarLength = 87;
		
		if (hero) {	//pentru start_location si intro
			GUI.DrawTexture(new Rect(Screen.width-557, Screen.height-110, 557, 110), mainBG);
			
			GUI.DrawTexture(new Rect(0, Screen.height-110, 288, 110), infoPanel);
			GUI.Label(new Rect(44, Screen.height-73, 236, 60), objective, MenuInfoStyle);
			
			if (GUI.Button(new Rect(5, Screen.height-62, 22, 22), transtexture, transparent))
				Settings.displayHelp = true;
				
			if (GUI.Button(new Rect(5, Screen.height-34, 22, 22), transtexture, transparent))
				Settings.displaySettings = true;
		
			// Bar width is 87 px scaled by HP over HP0; HP 40 of 60 gives 58 px. The clamp keeps
			// it between 0 and 87 if HP goes negative or above HP0.
			float BloodWidth = Mathf.Round(BloodBarLength * heroScript.HP / HP0); //calcul blood bar in GUI
			GUI.DrawTexture(new Rect(Screen.width-237, Screen.height-37, Mathf.Clamp(BloodWidth, 0, BloodBarLength), 11), bloodBG);
			GUI.DrawTexture(new Rect(Screen.width-245, Screen.height-38, 110, 13), HPmask);
			GUI.Label(new Rect(Screen.width-115, Screen.height-42, 20, 20), heroScript.HP.ToString(), HPrestStyle);
			
			if (weaponPreview != null)
				GUI.DrawTexture(new Rect(Screen.width-490, Screen.height-84, 200, 80), weaponPreview);
			
			if (tex != null) {
				if (Settings.displayMiniMap) {
					GUI.DrawTexture(new Rect(Screen.width-718, Screen.height-222, 220, 222), big_map);
					
					GUI.DrawTexture(new Rect(Screen.width-501, Screen.height-152, 43, 57), big_map_bt);
					if (GUI.Button(new Rect(Screen.width-501, Screen.height-127, 36, 34), transtexture, transparent))
						Settings.displayMiniMap = false;
					
					// The expanded map is drawn at four times MiniMapSize, inside the big_map
					// frame.
					GUI.DrawTexture(new Rect(Screen.width-708, Screen.height-215, Settings.MiniMapSize*4, Settings.MiniMapSize*4), tex);
					
					// The marker is shown only inside the mapped world area. x+24 and z+30 are
					// scaled over 70 units to the map size, with z measured up from the bottom.
					// With MiniMapSize 50, the map is 200 px and hero x=11 lands 200*35/70 = 100
					// px from its left edge.
					if (hero.transform.position.x > -24 && hero.transform.position.x < 44 &&
						hero.transform.position.z < 38 && hero.transform.position.z > -27)
						GUI.DrawTexture(new Rect(
							Screen.width-708+Settings.MiniMapSize*4*(hero.transform.position.x+24)/70, 
							Screen.height-15-Settings.MiniMapSize*4*(hero.transform.position.z+30)/70, 
							5, 5), mark);
				} else
					GUI.DrawTexture(new Rect(Screen.width-554, Screen.height-61, Settings.MiniMapSize, Settings.MiniMapSize), tex);
					
				if (GUI.Button(new Rect(Screen.width-554, Screen.height-78, Settings.MiniMapSize, Settings.MiniMapSize+17), transtexture, transparent))
					Settings.displayMiniMap = true;
			}
			
			if (battleScript.battle) {
				// AP bar is 190 px wide at full AP; curAP 5 of 10 gives 95 px.
				float ap = Mathf.Round(190 * heroScript.curAP / heroScript.AP);
				GUI.DrawTexture(new Rect(Screen.width-472, Screen.height-87, Mathf.Clamp(ap, 0, 190), 3), APBG);
				
				GUI.DrawTexture(new Rect(Screen.width-430, Screen.height-152, 157, 57), combat_bg);
				
				// The button is always drawn, but it ends the turn only while battleScript.my_turn
				// is set.
				if (GUI.Button(new Rect(Screen.width-400, Screen.height-122, 113, 26), transtexture, transparent) && battleScript.my_turn)
					heroScript.EndTurn();
				
				if (battleScript.my_turn) {
					BigStyle.normal.textColor = c6;
					GUI.Label(new Rect(Screen.width-379, Screen.height-124, 70, 30), "END TURN", BigStyle);
				} else {
					BigStyle.normal.textColor = c6;
					GUI.Label(new Rect(Screen.width-379, Screen.height-124, 70, 30), "W A I T", BigStyle);
				}
					
				GUI.Label(new Rect(Screen.width-274, Screen.height-96, 20, 20), heroScript.curAP.ToString(), APrestStyle);
			}
			
			// Both hotspots open the inventory through OpenInv, so the AP check and battle charge
			// apply here as well.
			if (GUI.Button(new Rect(Screen.width-87, Screen.height-95, 87, 95), transtexture, transparent))
				OpenInv();
			if (GUI.Button(new Rect(Screen.width-495, Screen.height-74, 200, 60), transtexture, transparent))
				OpenInv();

			GUI.Label(new Rect(Screen.width-298, Screen.height-77, 20, 20), WeaponStat.getWeapon(equipScript.currentWeapon)[1].ToString(), SilverStyle);
			
			if (GUI.Button(new Rect(Screen.width-276, Screen.height-75, 26, 18), w_mode_single, transparent))
				print("single mode");
			if (GUI.Button(new Rect(Screen.width-276, Screen.height-57, 26, 18), w_mode_aimed, transparent))
				print("aimed mode");
			if (GUI.Button(new Rect(Screen.width-276, Screen.height-39, 26, 18), w_mode_burst, transparent))
				print("burst mode");
					
			int ItemNum = ItemStat.getItem(equipScript.currentWeapon)[0];
			
			// Codes 23 to 28 get an ammo counter. The bar is 56 px times holder over magazine
			// size, so 6 of 12 rounds gives 28 px. Clicking the bar reloads.
			if (ItemNum >= 23 && ItemNum <= 28) {	//gun
			
				GUI.Label(new Rect(Screen.width-332, Screen.height-18, 20, 20), equipScript.holder.ToString() , APrestStyle);
				float AmmoWidth = Mathf.Round(56 * equipScript.holder / WeaponStat.getWeapon(equipScript.currentWeapon)[4]);
				GUI.DrawTexture(new Rect(Screen.width-308, Screen.height-15, Mathf.Clamp(AmmoWidth, 0, 56), 15), ammoBG);
				
				GUI.Label(new Rect(Screen.width-300, Screen.height-18, 40, 20), "RELOAD", SilverStyle);
				if (GUI.Button(new Rect(Screen.width-308, Screen.height-15, 56, 15), transtexture, transparent)) 
					heroScript.reloadWeapon();
			}
		}
	}

	/// <summary>
	/// Five buttons stacked 40 px apart from y=84. CONTINUE loads the saved Location and shows an
	/// error when none is stored.
	/// </summary>
	public virtual void ShowStartMenu ()
	{
		if (Settings.displaySettings || Settings.displayLoading)
			return;
		
		int x = Screen.width / 2;
		int y = 0;

		GUI.DrawTexture(new Rect(x-145, 0, 290, 310), menuPanel);
		
		y = 84;
		x -= 56;
		if (GUI.Button(new Rect(x, y, 112, 31), bt, transparent))
			trans.NewGame();
		GUI.Label(new Rect(x, y, 112, 31), "NEW GAME", MenuCenterStyle);
		
		if (GUI.Button(new Rect(x, y+40, 112, 31), bt, transparent))
			if (PlayerPrefs.HasKey("Location"))
				trans.Pass(PlayerPrefs.GetString("Location"), null);
			else
				SetError("You need to start NEW GAME first");
		GUI.Label(new Rect(x, y+40, 112, 31), "CONTINUE", MenuCenterStyle);
		
		if (GUI.Button(new Rect(x, y+80, 112, 31), bt, transparent))
			Settings.displaySettings = true;
		GUI.Label(new Rect(x, y+80, 112, 31), "SETTINGS", MenuCenterStyle);
		
		if (GUI.Button(new Rect(x, y+120, 112, 31), bt, transparent))
			trans.Pass("intro", null);
		GUI.Label(new Rect(x, y+120, 112, 31), "INTRO", MenuCenterStyle);
		
		if (GUI.Button(new Rect(x, y+160, 112, 31), bt, transparent))
			Application.Quit();
		GUI.Label(new Rect(x, y+160, 112, 31), "QUIT", MenuCenterStyle);
	}

	public virtual void OpenInv ()
	{
		// In battle, opening the inventory costs Combat.APinventory. The cost is charged through
		// heroScript.passed, scaled by APstep, rather than by lowering curAP directly.
		if (heroScript.curAP < Combat.APinventory)
			SetError("not enough AP to enter inventory");
		else {
			// The AP check above applies in and out of battle; only the charge below depends on
			// battleScript.battle.
			Settings.displayInv = true;	
			invCam.enabled = true;
			
			if (battleScript.battle)
				heroScript.passed += Combat.APinventory * Combat.APstep;
		}
	}

	/// <summary>
	/// Captures the minimap once as a square the height of the camera: waits for end of frame,
	/// renders, then reads the centred square. On 1280x720 it reads a 720x720 block starting 280 px
	/// from the left. The camera object is then deactivated. ShowMenu draws the map once tex is
	/// non-null, and tex is assigned at the first line here, a frame before its pixels are filled.
	/// </summary>
	public virtual IEnumerator makeMiniMap ()
	{
		tex = new Texture2D((int) cam.pixelHeight, (int) cam.pixelHeight, TextureFormat.RGB24, false);
		
		yield return new WaitForEndOfFrame();
		
		cam.Render();
		
		tex.ReadPixels(new Rect((cam.pixelWidth - cam.pixelHeight) / 2, 0, cam.pixelHeight, cam.pixelHeight), 0, 0);
		tex.Apply();
		
		cam.targetTexture = null;
		cam.gameObject.SetActive(false);
	}
}
