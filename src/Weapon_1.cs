/*
 * Fires one bullet per allowed shot and picks a sound from the boom and lasting flags. It stores
 * the held state so WeaponBase.Update can repeat the shot.
 */
using UnityEngine;

public class Weapon_1 : WeaponBase {

	public override void Shot (bool _isShot)
	{
        //射击 准备完成  活  连续射击
        isShot = _isShot;
        //若允许射击
        if (_isShot && isAllowShot) {
            //禁止开枪
            isAllowShot = false;
            //弹出bullet  物体
          GameObject temp=  Instantiate(bullet, shotPos.position, shotPos.rotation);
            //通过枪械射击委托 调用 子弹等级
            shootDelegate(bulletLevel);
            //射击声音
            if (boom)
            {
                // boom is checked first, so a boom gun plays audio_Gun1 even when lastingShot is
                // set.
                AudioManager.instance.audio_Gun1.Play();
                // Only bullets carrying a Bullet component receive the blast range.
                if (temp.GetComponent<Bullet>())
                {
                    temp.GetComponent<Bullet>().SetValue(boom, boomRange);
                }
            }
            else if (lastingShot && !lastingDamage)
            {
                AudioManager.instance.audio_Gun4.Play();
            }
            else if (lastingShot && lastingDamage)
            {
                AudioManager.instance.audio_Gun2.Play();
            }
            else
            {
                AudioManager.instance.audio_Gun0.Play();
            }
        
            //触发射击动画
            ani.SetTrigger("Shot");
        }
        //停止开枪声音
        if(!isShot)
         AudioManager.instance.audio_Gun2.Stop();
        
	}
}
