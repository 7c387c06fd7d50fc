/*
 * Binds three toggles to the game options held by GameView. Start copies the options into the
 * toggles before adding listeners, so that first assignment runs no handler. Each handler changes
 * the options and raises MainHandChanged, then saves and copies the options back into the toggles,
 * so they show what the options hold after the change.
 */
using System.Collections.Generic;
using UnityEngine;
using LD38.Events;
using UnityEngine.UI;

namespace LD38.UI
{
    public class GameOptionsUI : MonoBehaviour
    {
        public Toggle togLeftWeapon;
        public Toggle togRightWeapon;
        public Toggle togDoubleWeapon;

        void Start()
        {
            // Copying the values before adding the listeners keeps the initial isOn assignments
            // from calling the handlers.
            refresh();
            togLeftWeapon.onValueChanged.AddListener(leftHandChanged);
            togRightWeapon.onValueChanged.AddListener(rightHandChanged);
            togDoubleWeapon.onValueChanged.AddListener(doubleWeaponChange);
        }

        private void refresh()
        {
            var options = GameView.Instance.gameOptions;

            setContent(togLeftWeapon, options.weaponOnLeftHand);
            setContent(togRightWeapon, options.weaponOnRightHand);
            setContent(togDoubleWeapon, options.doubleWeapon);
        }

        /// <summary>
        /// Named update rather than Unity's Update, so it runs only when a handler calls it.
        /// </summary>
        void update()
        {
            var options = GameView.Instance.gameOptions;
            options.Save();
            refresh();
        }

        private void leftHandChanged(bool content)
        {
            // Only switching a hand toggle on changes the options. Switching it off still saves
            // and refreshes the toggles.
            if(content)
            {
                GameView.Instance.gameOptions.setLeftHanded();
                LormerexAPI.Events.Trigger(new MainHandChanged());
            }

            update();
        }

        private void rightHandChanged(bool content)
        {
            if (content)
            {
                GameView.Instance.gameOptions.setRightHanded();
                LormerexAPI.Events.Trigger(new MainHandChanged());
            }

            update();
        }

        private void doubleWeaponChange(bool content)
        {
            // Unlike the hand toggles, this sets the option and raises the event for both on and
            // off.
            GameView.Instance.gameOptions.doubleWeapon = content;
            LormerexAPI.Events.Trigger(new MainHandChanged());
            update();
        }

        private void setContent(Toggle comp, bool content)
        {
            if (comp != null)
                comp.isOn = content;
        }

        private void setContent(Image comp, Sprite content)
        {
            if (comp != null)
                comp.sprite = content;
        }

        /// <summary>
        /// Activates the first content objects. With 5 objects and content 2, indices 0 and 1 show
        /// and indices 2 to 4 hide.
        /// </summary>
        private void setContent(List<GameObject> comp, int content)
        {
            for (int i = 0; i < comp.Count; i++)
            {
                comp[i].SetActive(i < content);
            }
        }

        private void setContent(Text comp, string content)
        {
            if (comp != null)
                comp.text = content;
        }

        private void setContent(Text comp, int content)
        {
            if (comp != null)
                comp.text = content.ToString();
        }

        private void setContent(Text comp, float content)
        {
            // The custom format keeps at most one decimal with no forced leading digit, so 3.14
            // becomes "3.1" and 0.5 becomes ".5".
            if (comp != null)
                comp.text = content.ToString("##.#");
        }
    }

}
