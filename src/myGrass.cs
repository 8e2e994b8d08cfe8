/*
 * Applies fixed waving-grass settings and the inspector's grass speed to the active terrain at
 * start, showing detail objects out to 75 units only when Settings.grass is on.
 */
using UnityEngine;

[System.Serializable]
public class myGrass : MonoBehaviour
{
	public float grassSpeed;
	
	public virtual void Start ()
	{
		
		Terrain.activeTerrain.terrainData.wavingGrassSpeed = grassSpeed;
		Terrain.activeTerrain.terrainData.wavingGrassAmount = 0.1f;
		Terrain.activeTerrain.terrainData.wavingGrassStrength = 0.5f;
		Terrain.activeTerrain.terrainData.wavingGrassTint = Color.white;
		Terrain.activeTerrain.detailObjectDistance = 75.0f*((Settings.grass) ? 1 : 0);
	}
	
	public virtual void Update ()
	{
	
	}
}
