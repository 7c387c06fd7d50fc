/*
 * Holds weapon preferences: which hand carries the main weapon, whether both hands use it, and
 * whether the kill indicator is shown. Save and Load keep only the three hand flags in
 * PlayerPrefs, and the weapon objects and useKillIndicator are not stored.
 */
using System;
using UnityEngine;

namespace LD38
{

    [Serializable]
    public class GameOptions
    {
        public bool doubleWeapon;
        public bool canChangeWeapon;
        public GameObject mainHandWeapon;
        public GameObject offHandWeapon;

        public bool weaponOnRightHand = true;
        public bool weaponOnLeftHand = true;
        public bool useKillIndicator = true;

        public GameOptions()
        {
        }

        public GameObject OffHandWeapon
        {
            // With doubleWeapon set, the off hand also gets the main weapon, and the setter still
            // writes offHandWeapon even though the getter ignores it.
            get { return (doubleWeapon) ? mainHandWeapon : offHandWeapon; }
            set { offHandWeapon = value; }
        }

        public GameObject getWeaponLeftHand()
        {
            // After setRightHanded, the left hand gets OffHandWeapon and the right hand gets
            // mainHandWeapon. With both flags at their default of true, both hands get
            // mainHandWeapon.
            return (weaponOnLeftHand) ? mainHandWeapon : OffHandWeapon;
        }

        public GameObject getWeaponRightHand()
        {
            return (weaponOnRightHand) ? mainHandWeapon : OffHandWeapon;
        }

        public void setLeftHanded()
        {
            weaponOnRightHand = false;
            weaponOnLeftHand = true;
        }

        public void setRightHanded()
        {
            weaponOnRightHand = true;
            weaponOnLeftHand = false;
        }

        public void Save()
        {
            PlayerPrefs.SetInt("leftWeapon", (weaponOnLeftHand) ? 1 : 0);
            PlayerPrefs.SetInt("rightWeapon", (weaponOnRightHand) ? 1 : 0);
            PlayerPrefs.SetInt("doubleWeapon", (doubleWeapon) ? 1 : 0);
        }



        public void Load()
        {
            // Only leftWeapon is checked. If it exists, the other two keys are read, and a missing
            // key reads as 0, which means false.
            if (!PlayerPrefs.HasKey("leftWeapon"))
                return;

            weaponOnLeftHand = PlayerPrefs.GetInt("leftWeapon") > 0;
            weaponOnRightHand = PlayerPrefs.GetInt("rightWeapon") > 0;
            doubleWeapon = PlayerPrefs.GetInt("doubleWeapon") > 0;
        }

    }//GameOptions
}//LD38
