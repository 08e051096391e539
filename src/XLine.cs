/*
 * Casts a ray of length distance along this object's forward axis against layer 8 every frame and
 * stretches Line's y scale to the hit distance, or to the full distance on a miss. FXef moves to
 * the hit point or to the far end of Line along its up axis. The effect child is shown only on a
 * hit.
 */
using UnityEngine;
//激光
public class XLine : MonoBehaviour
{
	public int distance=6;
	public int damage=30;
	public float cd=1;

	public GameObject Line;
    public GameObject FXef;
    private GameObject effect;
    float c = 0; 

    void Awake() {
        effect = transform.Find("Point/laserEffect").gameObject;
    }
	void Update ()
	{
        RaycastHit hit;
		Vector3 localScale;
        localScale.x = 0.5f;
        localScale.z = 0.5f;
		if (Physics.Raycast(transform.position, transform.forward, out hit, distance, 1 << 8)) {
            localScale.y = hit.distance;
            FXef.transform.position = hit.point;
            effect.SetActive(true);
            // c counts the time spent hitting and is only reset on a miss.
            c = c + Time.deltaTime;
       }else {
            localScale.y = distance;
            FXef.transform.position=Line.transform.position+Line.transform.up*distance;
			effect.SetActive(false);
            c = 0;
       }

		Line.transform.localScale = localScale;
	}

}
