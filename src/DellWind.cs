/*
 * Shows a confirmation panel that, on accept, calls DestroyAll on the LeanDropDestroy of the
 * DestroyAll object and then hides itself.
 */
using UnityEngine;
using Lean.Touch;

public class DellWind : MonoBehaviour
{

	public GameObject DestroyAll;

	public void ShowDellWind()
	{
		gameObject.SetActive(true);
	}
	public void OnAcept()
	{
		DestroyAll.GetComponent<LeanDropDestroy>().DestroyAll();
		gameObject.SetActive(false);
	}
	public void OnExit()
	{
		FindObjectOfType<SoundBar>().Click.Play();
		gameObject.SetActive(false);
	}
}
