/*
 * Fires a spread of bullets through random points on a disc in front of ShotPos, then starts the
 * base cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_2 : WeaponBase {

	[Range(0, 5)]//高度
	public float h = 1;
	[Range(0, 5)]//半径
	public float r = 1;
	[Range(1, 5)]//子弹一共出现的次数
	public int partCount = 2;//四周份
	float offsetX;
	float offsetY;

	List<Vector3> offsets  =new List<Vector3>();

	void Start () {

	}
	
	public override void Shot (bool isShot)
	{
		if(isShot && isAllowShot)
		{
			isAllowShot = false;

            WeaponBase.shootDelegate(bulletLevel);

            RandomCircle();

            for(int i=0;i<offsets.Count;i++)
            {
                GameObject bul =   Instantiate(bullet, shotPos.position, shotPos.rotation);

                // Each offset, minus ShotPos's local position and nudged slightly upward, is
                // turned from local to world space to aim one bullet.
                bul.transform.forward = transform.TransformDirection(offsets[i] - shotPos.localPosition + Vector3.up * 0.05f);

            }
            
			AudioManager.instance.audio_Gun3.Play();
			
			ani.SetTrigger("Shot");

		}
	}

	void RandomCircle()
	{
		 offsets.Clear();
		for(int i=0;i<partCount * 4;i++)
		{
			// Directions step 90/partCount degrees, so partCount*4 of them make a full turn. With
			// partCount 2 that gives 8 directions 45 degrees apart, with 2 radius bands each, for
			// 16 bullets.
			Vector3 temp = Quaternion.Euler(0,0,90f / partCount * i) * shotPos.up;
			
			for(int j=0;j<partCount;j++)
			{	
				offsetX = Random.value;
				offsetY = Random.value;
				// Band j spans j to j+1 times r/partCount, with x and y drawn separately.
				offsets.Add(new Vector3(temp.x * r / partCount * (j + offsetX),temp.y * r / partCount * (j + offsetY),shotPos.localPosition.z+h));
			}
		}
	}
}
