/*
 * Defines UI panels that register with the UI manager and are shown or hidden by switching their
 * own GameObject on and off, plus serializable style data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lormerex.UI
{
    public class UIPanel : MonoBehaviour
    {
        public enum PANEL_TYPE
        {
            UNDEFINED = 0,
            MENU,
            SCENE_SELECTION,
            OPTIONS,
            TUTORIAL,
            CREDITS,
            GAME_MENU,
            GAME_INTRO,
            GAME_OUTRO,
            SCORE,
            IN_GAME,
            IN_GAME_MENU,
            LOADING,
            /// <summary>
            /// OTHERS is pinned to 13, the value it would get anyway after LOADING at 12.
            /// </summary>
            OTHERS = 13,
        }

        /// <summary>
        /// Set in the inspector. UIManager matches events against it through Type, so an UNDEFINED
        /// panel is reached only by events that name UNDEFINED.
        /// </summary>
        [SerializeField]
        protected PANEL_TYPE type = PANEL_TYPE.UNDEFINED;
        [SerializeField]
        public bool visibleAtStart = false;

        private UIStyle currentStyle = null;

        public GameObject objectSelectedAtOpen;

        public PANEL_TYPE Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Registered from its first enable until it is destroyed, so a hidden panel can be shown
        /// again. Overrides must call base.
        /// </summary>
        public virtual void OnEnable()
        {
            LormerexAPI.UIManager.registerPanel(this);
        }

        public virtual void OnDestroy()
        {
            LormerexAPI.UIManager.unregisterPanel(this);
        }

        public virtual void setVisibility(bool isVisible)
        {
            gameObject.SetActive(isVisible);

            // Only on show: if the chosen object has a Selectable, it takes the selection;
            // otherwise nothing is selected.
            if (isVisible && objectSelectedAtOpen != null)
            {
                Selectable sle = objectSelectedAtOpen.GetComponent<Selectable>();
                if (sle != null)
                {
                    sle.Select();
                }
            }
        }

        public virtual bool isVisible()
        {
            // activeSelf reads only the panel's own flag, so a panel under an inactive parent
            // still reports itself as visible.
            return gameObject.activeSelf;
        }

        public void applyStyle(UIStyle newStyle)
        {
            currentStyle = newStyle;
            // A null style is still stored and replaces the previous one; the only sign of it is
            // the warning.
            if (currentStyle == null)
            {
                Debug.LogWarning("applying a null style to ui panel", gameObject);
            }
        }
    }

    /// <summary>
    /// Text and background settings for one style slot; the defaults are size 22 with white text on
    /// black.
    /// </summary>
    [System.Serializable]
    public class UIStyleElement
    {
        public Font textFont = null;
        public int textSize = 22;
        public Color textColor = Color.white;
        public Color backColor = Color.black;
    }

    /// <summary>
    /// Three style slots, all left unset until assigned.
    /// </summary>
    [System.Serializable]
    public class UIStyleModel
    {
        public UIStyleElement primary = null;
        public UIStyleElement secondary = null;
        public UIStyleElement background = null;
    }
}
