using UnityEngine;

/// <summary>
/// Poses the model at a fixed frame of the Jump clip, without playing it.
/// </summary>
public class HorseIdol : MonoBehaviour {

    Animation anim;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animation>();
        // Enable, sample, then disable applies the 0.55 s pose once and leaves the animation
        // stopped.
        anim["Jump"].time = 0.55f;
        anim["Jump"].enabled = true;
        anim.Sample();
        anim["Jump"].enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
