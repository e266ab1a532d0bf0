/*
 * Passes each rendered frame through the inherited material, with methods that switch the
 * component and its Active flag on or off together.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[ExecuteInEditMode, AddComponentMenu("Image Effects/Color Adjustments/Sepia Tone")]
	public class SepiaTone : ImageEffectBase 
	{
		public bool Active;
		public int ind = 10;
		
		

	public void GetStateActiveFilter(){
		
		// When Active is false, nothing is written, so the controller flag keeps its earlier
		// value.
		if (Active == true) {
			effectController.hasAcriveFilter = Active;	
			}
	}

	public void GetParms_10(){
		effectController.hasSettings = false;
	}

	public void setActive_10()
	{	
		base.enabled=true;
		Active=true;
	}

	public void setDis_10()
	{	
		// Unity skips OnRenderImage on a disabled component, so frames are no longer passed
		// through the material.
		base.enabled=false;
		Active=false;
	}








		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			Graphics.Blit (source, destination, material);
		}
	}




}
