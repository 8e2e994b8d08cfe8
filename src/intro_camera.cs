/*
 * Plays the intro: moves the camera along a curving path while an angle grows each frame, shows
 * story captions chosen by that angle, then loads a level. Update advances the angle and sets the
 * caption, and OnGUI draws the caption over a backing texture only while the angle is between 0.1
 * and 2.9.
 */
using UnityEngine;

[System.Serializable]
public class intro_camera : MonoBehaviour 
{
	private float speed = 2.5f;
	private float radius = 0.3f;
	private float angle = 0;
	private float changeAngle =1;
	private float x = 0;
	private float y = 0;
	
	public GUIStyle MenuCenterStyle; //Center Menu Style
	public Color cMenuCenter = Color.gray; //Center Menu text color (!)inspector interpretable
	public Texture2D bg;
	
	public string story = "";
	
	public virtual void Start ()
	{
		MenuCenterStyle.normal.textColor = cMenuCenter; 
	}
	
	public virtual void Update ()
	{
		x = 1 *(radius * Mathf.Cos(angle));
		y =(1.1f) *(radius * Mathf.Sin(angle));	
		transform.Translate(0, y * speed * Time.deltaTime, x * speed * Time.deltaTime);
		
		// Speed 2.5 adds 2.5 degrees per second, converted to radians, so reaching 3.1 takes about
		// 71 seconds.
		angle += changeAngle * (Mathf.PI / 180) * speed * Time.deltaTime;
		
		// Later tests overwrite earlier ones, so the caption is that of the highest threshold
		// passed.
		if (angle > 0.1f)
			story = "Crimea";
		if (angle > 0.3f)
			story = "Stolen and forgotten land is soaked in toxic waste and blood";
		if (angle > 0.7f)
			story =  "Everything was plundered and sold";
		if (angle > 0.9f)
			story =  "The government is hiding in the mountains, and trying to rule the region with multiple gangs who pay it a part of booty";
		if (angle > 1.6f)
			story =  "Epidemics, destitution, looting and depravity devastated the island";
		if (angle > 2)
			story =  "Radiation led to irreversible mutations of humans and other animals";
		if (angle > 2.4f)
			story =  "Those who remain are fighting to survive the endless struggle";
		if (angle > 2.9f)
			story =  "";
		if (angle > 3.1f)
		{
			Settings.displayLoading = true;
			if (PlayerPrefs.HasKey("Location"))
				Application.LoadLevel(PlayerPrefs.GetInt("start_location"));
			else
				Application.LoadLevel("water_tower");
		}
	}
	
	public virtual void OnGUI ()
	{
		int center_x = Screen.width/2;
		int center_y = Screen.height/2;
		if (angle > 0.1f && angle < 2.9f)
		{
			GUI.DrawTexture(new Rect(center_x-320, center_y+100, 640, 90), bg);
    		GUI.Label(new Rect(center_x-300, center_y+100, 600, 90), story, MenuCenterStyle);
		}
	}
}
