/*
 * Rotates a UI panel and a second object by the same relative step, so both keep matching
 * orientations until SetDef resets both to zero rotation.
 */
using UnityEngine;

public class rotateScript : MonoBehaviour {

    public RectTransform panel;
    public GameObject rotateObject; 
	public void send (int state)
    {
        FindObjectOfType<SoundBar>().Click.Play();
        // States 1 and 2 turn 90 degrees either way about z, and 3 and 4 flip about x or y; any
        // other value only plays the click.
        switch (state)
        {
            case 1:
                RotateIMG(0,0,90);   
                break;

            case 2:
                RotateIMG(0, 0, -90);
                break;

            case 3:
                RotateIMG(180, 0, 0);
              
                break;

            case 4:
                RotateIMG(0, 180, 0);
                break;
        }	
	}

    public void SetDef()
    {
        panel.localRotation = Quaternion.Euler(0, 0, 0);
        rotateObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void RotateIMG(float x, float y, float z)
    {
    
        panel.Rotate(new Vector3(x,y,z));    
        rotateObject.transform.Rotate(new Vector3(x, y, z) );
    }
}
