/*
 * Drives the weapon shop. It lists the guns with lock and ammo labels, and shows the selected
 * gun's price, damage and fire-rate stars and 3D preview. It handles equipping, bullet purchases
 * and unlocking. It reacts to messages ("ShowWeapons", "ShowWeapon", "updateStoreData",
 * "ResponseWeaponsBtn", "UnlockGun") and reads and saves gun ownership, prices and ammo through
 * Data. selectWeapon is the gun shown in the details, which can differ from the equipped
 * Data.ShiYongQiang when a locked gun is viewed.
 */
using UnityEngine;

public class UIWeaponStore : MonoBehaviour
{

    public GameObject[] WeaponObjects;

    public GameObject BulletPriceShow;
    public UILabel BulletPriceText;

    public GameObject UnlockPriceShow;
    public UILabel UnlockPriceText;

    public GameObject SelectedIcon;

    public GameObject[] DMGStars;

    public GameObject[] FRateStars;

    public UILabel[] GunBulletTexts;

    public GameObject[] WeaponLocks;

    public UISprite CoinIcon;
    public UILabel CoinsText;

    /// <summary>
    /// A 0-based gun index for the details view. Picking a locked gun changes it but not the
    /// equipped gun.
    /// </summary>
    private int selectWeapon;

    void Start()
    {
        Messenger.AddListener("ShowWeapons", ShowWeapons);
        Messenger.AddListener("ShowWeapon", ShowWeapon);
        Messenger.AddListener("updateStoreData", UpdateStore);

        Messenger<string>.AddListener("ResponseWeaponsBtn", ButtonOnClick);
        Messenger<int>.AddListener("UnlockGun", UnlockWeapon);

        selectWeapon = Data.ShiYongQiang;

        UpdateStore();
    }

    public void ShowWeapons() 
    {
        for (int i = 0; i < WeaponObjects.Length; i++)
        {
            WeaponObjects[i].SetActive(true);
        }

        // Indices up to 11 get the selection marker; larger ones hide it.
        if (Data.ShiYongQiang <= 11)
        {
            SelectedIcon.transform.position = WeaponObjects[Data.ShiYongQiang].transform.position;
            SelectedIcon.SetActive(true);
        }
        else 
        {
            SelectedIcon.SetActive(false);
        }

        for (int i = 0; i < WeaponObjects.Length; i++)
        {
            // Slots from index 11 up show neither ammo text nor a lock, whatever their ownership.
            if (i >= 11)
            {
                GunBulletTexts[i].gameObject.SetActive(false);
                WeaponLocks[i].SetActive(false);
                continue;
            }

            if (Data.YiYouQiang[i])
            {
                GunBulletTexts[i].gameObject.SetActive(true);
                GunBulletTexts[i].text = string.Empty + Data.DanHeShangXian[i] + "/X";
                WeaponLocks[i].SetActive(false);
            }
            else
            {
                GunBulletTexts[i].gameObject.SetActive(false);
                WeaponLocks[i].SetActive(true);
            }
        }
    }

    public void ShowWeapon()
    {
        // Values above 11 fall back to gun 1 before any array is indexed.
        selectWeapon = (selectWeapon > 11 ? 1 : selectWeapon);

        if (selectWeapon >= 0 && selectWeapon <= 11)
        {
            SelectedIcon.transform.position = WeaponObjects[selectWeapon].transform.position;
            
            SelectedIcon.SetActive(true);
        }
        else
        {
            SelectedIcon.SetActive(false);
        }
        
        if (Data.YiYouQiang[selectWeapon])
        {
            UnlockPriceShow.SetActive(false);
			UnlockPriceText.gameObject.SetActive(false);

            BulletPriceShow.SetActive(true);
            BulletPriceText.gameObject.SetActive(true);

            // Shown as ten times the per-bullet price; BuyBullet adds 10 to the ammo limit.
            BulletPriceText.text = string.Empty + Data.ZidanJiage[selectWeapon] * 10;
        }
        else
        {
            BulletPriceShow.SetActive(false);
            BulletPriceText.gameObject.SetActive(false);

            UnlockPriceShow.SetActive(true); 
			UnlockPriceText.gameObject.SetActive(true);

            // Gun 0 is unlocked through a rewarded ad rather than coins, so it shows FREE with a
            // different icon.
            if (selectWeapon == 0)
            {
                UnlockPriceText.text = "FREE";
                CoinIcon.spriteName = "60005";
            }
            else
            {
                CoinIcon.spriteName = "COIN";
                UnlockPriceText.text = string.Empty + Data.QiangJiage[selectWeapon];
            }
        }

        // Five stars per row. Example: a rating of 3 lights stars 0 to 2.
        for (int i = 0; i < 5; i++)
        {
            if (i < Data.ShangHaiPinJi[selectWeapon])
            {
                DMGStars[i].SetActive(true);   
            }
            else
            {
                DMGStars[i].SetActive(false);   
            }

            if (i < Data.SheSuPinJi[selectWeapon])
            {
                FRateStars[i].SetActive(true);
            }
            else
            {
                FRateStars[i].SetActive(false);  
            }
        }

        // As in UIMenuBase, guns above 10 are previewed as gun 0.
        Show3dGunsCtrl.instance.ShowGunById(selectWeapon > 10 ? 0 : selectWeapon);
    }

    public void UpdateStore()
    {
        CoinsText.text = string.Empty + Data.JinBiShu;
    }

    public void ButtonOnClick(string btnname)
    {
        if (btnname.StartsWith("WeaponW"))
        {
            #region 更换武器
            // The name is "WeaponW" plus a 1-based number, so "WeaponW3" selects index 2.
            int i = int.Parse(btnname.Replace("WeaponW",string.Empty));
            selectWeapon = i-1;
            // Only an owned gun is equipped and saved; a locked one is just shown with its unlock
            // price.
            if (Data.YiYouQiang[selectWeapon])
            {
                Data.ShiYongQiang = selectWeapon;
                // Indices 9 and 10 are saved with BaoCunDangQianJujiQiang, and every other index
                // with BaoCunDangQianJiQiang.
                if (Data.ShiYongQiang <= 10 && Data.ShiYongQiang >= 9)
                {
                    Data.BaoCunDangQianJujiQiang(Data.ShiYongQiang);
                }
                else
                {
                    Data.BaoCunDangQianJiQiang(Data.ShiYongQiang);
                }
            }
            ShowWeapon();
            #endregion
        }
        else if ("BuyBullet".Equals(btnname))
        {
            // A nonzero result from Data.GouMai gates the change. Only then is the limit raised by
            // 10 and the labels refreshed.
            if(Data.GouMai("10", Data.ZidanJiage[selectWeapon]) != 0)
            {
                    Data.BaoCunZiDanJia(selectWeapon, Data.DanHeShangXian[selectWeapon] + 10);
                    GunBulletTexts[selectWeapon].text = string.Empty + Data.DanHeShangXian[selectWeapon] + "/X";

                    CoinsText.text = string.Empty + Data.JinBiShu;
            }
        }
        else if ("UnlockBtn".Equals(btnname))
        {
            // Gun 0 goes through a rewarded ad. UnlockWeapon is also registered for the
            // "UnlockGun" message, which passes the gun id.
            if (selectWeapon == 0)
            {
                RiseSdk.Instance.ShowRewardAd(RiseSDKCtrl.FReward_UnlockGun);
            }
            else if (Data.GouMai("1", Data.QiangJiage[selectWeapon])!=0)
            {
                UnlockWeapon(selectWeapon); 
            }
        }
    }

    /// <summary>
    /// Marks the gun owned and equips it, then refreshes the coin label, the list and the details;
    /// the details are drawn for selectWeapon.
    /// </summary>
    public void UnlockWeapon(int id)
    {
        Data.BaoCunYiyouQiang(id, true);
        CoinsText.text = string.Empty + Data.JinBiShu;
        Data.ShiYongQiang = id;
        ShowWeapons();
        ShowWeapon();
    }
}
