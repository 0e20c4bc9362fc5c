/*
 * Mirrors the fire button's pressed state into Player.isPressedFire and shows a message when the
 * current weapon has no magazines left; a click clears the flag.
 */
using UnityEngine;

public class FireBtnEvent : MonoBehaviour {

	void OnPress(bool bPressed){
        if (Data.DanHeShangXian[Data.ShiYongQiang] <= 0)
        {
            Messenger<string>.Broadcast("showMsg", "No Bullets. Please Clice Bullet Icon To Buy.");
        }
		Player.isPressedFire = bPressed;
	}

    public void OnClick()
    {
        Player.isPressedFire = false;
    }

}
