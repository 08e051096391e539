/*
 * Single-list variant of WeaponManager. Awake takes weapons[0] as current without hiding the
 * others, and ChangeWeapon hides it, shows weapons[value] and swaps sounds, with nothing saved.
 */
using UnityEngine;
public class WeaponManager_TD : MonoBehaviour {

	public static WeaponManager_TD instance;
	public  int index;
	public GameObject effect;
	[HideInInspector]
	public  WeaponBase current;
	public WeaponBase[] weapons;
	void Awake ()
	{
		instance = this;
		
		current = weapons[0];
	}
	public void Shot(bool isShot)
	{
		current.Shot(isShot);
	}


	public  void ChangeWeapon (int value)
	{
		current.gameObject.SetActive(false);
		current = weapons[value];
		current.gameObject.SetActive(true);
		AudioManager.instance.audio_Gun4.Stop();
		AudioManager.instance.audio_Gun2.Stop();
		AudioManager.instance.audio_ChangeWeapon.Play();
	}
	
	public void ShowEffect(bool isShow)
	{
		if(effect != null)
		{
			effect.SetActive(isShow);
			
		}
		
	}
}
