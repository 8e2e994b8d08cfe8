/*
 * Sets up scene lighting and saved player options when the scene starts, then lets the = and -
 * keys step the quality level up or down. A scene with an object named _SUN is lit as day, with
 * lamps and flash switched off and grey ambient light; without one, ambient light is black. Saved
 * PlayerPrefs values for quality, grass, water and blood are copied into the shared Settings
 * fields, and the water setting then decides whether the Daylight Water object refracts.
 */
using UnityEngine;

[System.Serializable]
public class LightSettings : MonoBehaviour 
{
	private GameObject sun;
	private GameObject moon;
	private GameObject[] lamps;
	private GameObject flash;
	private Color ambientDayColor = new Color(0.42f, 0.42f, 0.42f);
	private Color ambientNightColor = new Color(0.0f, 0.0f, 0.0f);
	
	public GameObject waterObj;
	public Water waterScript;
	
	public virtual void Start ()
	{
		sun = GameObject.Find("_SUN");
		moon = GameObject.Find("_MOON");
		lamps = GameObject.FindGameObjectsWithTag("Lamp");
		flash = GameObject.Find("_FLASH");
		
		// Day Mode
		if (sun)
		{
			for (int i = 0, j = lamps.Length; i < j; i++)
				lamps[i].SetActive(false);
				
				if (flash)
					flash.SetActive(false);
				
				RenderSettings.ambientLight = ambientDayColor;
		}
		// Night Mode
		else
		{
			RenderSettings.ambientLight = ambientNightColor;
		}
		
		if (PlayerPrefs.HasKey("Quality"))
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality"));
		
		if (PlayerPrefs.HasKey("Grass"))
		{
			Settings.grass = PlayerPrefs.GetInt("Grass") > 0;
			// The grass level scales detail draw distance: 0 hides grass, 1 draws it out to 75
			// units, 2 to 150.
			Terrain.activeTerrain.detailObjectDistance = 75.0f*PlayerPrefs.GetInt("Grass");
		}
		
		if (PlayerPrefs.HasKey("Water"))
			Settings.realisticWater = PlayerPrefs.GetInt("Water") > 0;
		
		if (PlayerPrefs.HasKey("Blood"))
			Settings.bloodLevel = PlayerPrefs.GetFloat("Blood");
		
		waterObj = GameObject.Find("Daylight Water");
	
		if (!waterObj)
			return;
		
		waterScript = waterObj.GetComponent("Water") as Water;
		if (Settings.realisticWater)
			waterScript.m_RefractLayers = -1;
		else
			waterScript.m_RefractLayers = 0;
	}
	
	public virtual void Update ()
	{
		if (Input.GetKeyUp("="))
		{
			int quality = QualitySettings.GetQualityLevel();
			// Steps up by one level, stopping at 5.
			if (quality == 0)
        		QualitySettings.SetQualityLevel(1);
			else if (quality == 1)
        		QualitySettings.SetQualityLevel(2);
			else if (quality == 2)
				QualitySettings.SetQualityLevel(3);
			else if (quality == 3)
				QualitySettings.SetQualityLevel(4);
			else if (quality == 4)
				QualitySettings.SetQualityLevel(5);
		}
		
		if (Input.GetKeyUp("-"))
		{
			int quality = QualitySettings.GetQualityLevel();
			if (quality == 1)
        		QualitySettings.SetQualityLevel(0);
			else if (quality == 2)
        		QualitySettings.SetQualityLevel(1);
			else if (quality == 3)
				QualitySettings.SetQualityLevel(2);
			else if (quality == 4)
				QualitySettings.SetQualityLevel(3);
			else if (quality == 5)
				QualitySettings.SetQualityLevel(4);
		}
	}
}
