/*
 * Casts a ray of length distance along this object's forward axis against layer 8 every frame
 * while the parent WeaponBase is not shooting. The laser effect and its sound are on while
 * something is hit and off otherwise.
 */
using UnityEngine;

public class LaserE : MonoBehaviour
{
    public float distance = 2;
    public int damage = 30;
    public float cd = 1;

    private GameObject effect;
    Ray ray;
    RaycastHit hitInfo;
    float c = 0;
    WeaponBase wb;
    void Start()
    {
        effect = transform.Find("Laser/Point/laserEffect").gameObject;
        // Requires a parent with WeaponBase, whose isShot flag Update reads every frame.
        wb = transform.parent.GetComponent<WeaponBase>();
    }

    void Update()
    {
        // While isShot is true, the effect and sound stay in whatever state the last frame set.
        if (wb.isShot) return;
        Vector3 forward=transform.TransformDirection(Vector3.forward)*distance;
        Debug.DrawRay(transform.position,forward, Color.green);
        if (Physics.Raycast(transform.position, transform.forward, out hitInfo, distance, 1 << 8))
        {
            effect.SetActive(true);
            // c accumulates hit time and wraps to 0 once it reaches cd. It is cleared when the ray
            // misses.
            c = c + Time.deltaTime;
            if (c >= cd)
            {
                c = 0;
            }
            // Play starts the sound on the first frame with a hit. Stop is called on every frame without one.
            if (!AudioManager.instance.audio_LaserEffect.isPlaying)
                AudioManager.instance.audio_LaserEffect.Play();
        }
        else
        {
            c = 0;
            effect.SetActive(false);
            AudioManager.instance.audio_LaserEffect.Stop();
        }

    }

}
