using UnityEngine;

/// <summary>
/// After SetIn the screen darkens to black, the loading screen shows and Settings.toLoad loads; when a
/// level starts it fades in from black.
/// </summary>
[System.Serializable]
public class Fade : MonoBehaviour
{
	public Texture2D fadeTexture;
	public float fadeTime = 0.5f;
	
	private FadeState state = FadeState.Out;
	private float alpha = 1.0f;
	
	public virtual void SetIn ()
	{
		state = FadeState.In;
	}
	
	public virtual void Update ()
	{
		if (state == FadeState.In)
		{
			alpha = Mathf.Clamp01(alpha + Time.deltaTime / fadeTime);
			if (alpha >= 1)
			{
				state = FadeState.InEnd;
				Settings.displayLoading = true;
			}
		}
		// One frame after the screen is black, so the loading screen is drawn before the load.
		else if (state == FadeState.InEnd)
		{
			state = FadeState.Stop;
			Application.LoadLevel(Settings.toLoad);
		}
		else if (state == FadeState.Out)
		{
			alpha = Mathf.Clamp01(alpha - Time.deltaTime / fadeTime);
			if (alpha <= 0)
				state = FadeState.OutEnd;
		}
	}
	
	public virtual void OnGUI ()
	{
		if (alpha <= 0)
			return;
		// Lowest depth, so the black covers every other GUI.
		GUI.depth = -1000;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		GUI.color = Color.white;
	}
}
