/*
 * Tracks UIPanel instances and shows, hides or toggles them by panel type in response to UI
 * events. Panels add themselves on enable and remove themselves on destroy. While it is enabled,
 * this component subscribes to four event types and routes each one to setVisible: the menu and
 * options events are fixed to their panel types, and the switch event toggles. The same file holds
 * GuiView, a set of static helpers that tolerate null components, and Slider, a wrapper that
 * forwards only user-driven changes of a Unity slider and mirrors its value as a percentage label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lormerex.UI
{
    /// <summary>
    /// Keeps the registered panels and shows or hides them by type on the UI events.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        List<UIPanel> panels = new List<UIPanel>();

        public void registerPanel(UIPanel panel)
        {
            // The Contains check makes repeated registration harmless, since each panel registers
            // again on every enable.
            if (!panels.Contains(panel)) panels.Add(panel);
        }

        public void unregisterPanel(UIPanel panel)
        {
            panels.Remove(panel);
        }

        /// <summary>
        /// Subscriptions live only while this component is enabled; OnDisable removes exactly the
        /// same four.
        /// </summary>
        void OnEnable()
        {
            App.get.Events.AddListener<Evt.SetPanelVisible>(onSetPanelVisible);
            App.get.Events.AddListener<Evt.SetMenuVisible>(onSetMenuVisible);
            App.get.Events.AddListener<Evt.SetOptionsMenuVisible>(onSetOptionsMenuVisible);
            App.get.Events.AddListener<Evt.SetMenuVisibleSwitch>(onSetMenuVisibleSwitch);
        }

        void OnDisable()
        {
            App.get.Events.RemoveListener<Evt.SetPanelVisible>(onSetPanelVisible);
            App.get.Events.RemoveListener<Evt.SetMenuVisible>(onSetMenuVisible);
            App.get.Events.RemoveListener<Evt.SetOptionsMenuVisible>(onSetOptionsMenuVisible);
            App.get.Events.RemoveListener<Evt.SetMenuVisibleSwitch>(onSetMenuVisibleSwitch);
        }

        void setVisible(UIPanel.PANEL_TYPE type, bool? visible)
        {
            // Iterates a copy because setVisibility switches the panel's GameObject, which runs
            // the panel's OnEnable. Any register or unregister call made during the loop would
            // otherwise change the list being enumerated.
            foreach (UIPanel panel in panels.ToArray())
            {
                // A null visibility toggles each matching panel from its own state. With two MENU
                // panels, one shown and one hidden, a switch hides the first and shows the second.
                // Panels of other types are untouched, and when no panel matches, nothing happens.
                if (panel.Type == type) panel.setVisibility(visible ?? !panel.isVisible());
            }
        }

        void onSetPanelVisible(Evt.SetPanelVisible evt) { setVisible(evt.panelType, evt.isVisible); }
        void onSetMenuVisible(Evt.SetMenuVisible evt) { setVisible(UIPanel.PANEL_TYPE.MENU, evt.isVisible); }
        void onSetOptionsMenuVisible(Evt.SetOptionsMenuVisible evt) { setVisible(UIPanel.PANEL_TYPE.OPTIONS, evt.isVisible); }
        void onSetMenuVisibleSwitch(Evt.SetMenuVisibleSwitch evt) { setVisible(UIPanel.PANEL_TYPE.MENU, null); }
    }

    /// <summary>
    /// Base for serialized view wrappers. Its instance hooks do nothing, and its static helpers
    /// skip null components, so optional references may be left unassigned.
    /// </summary>
    [Serializable]
    public class GuiView
    {
        public void applyStyle(UIStyle newStyle)
        {
        }

        public void applyLocalisation()
        {
        }

        public void setVisible(bool visible)
        {
            // nothing special
        }

        //-------------------------------------------------------------------//
        public static void setText(Text _texComponent, string text)
        {
            if (_texComponent != null)
            {
                _texComponent.text = text;
            }
        }

        //-------------------------------------------------------------------//
        public static void setText(Button _component, string text)
        {
            if (_component != null)
            {
                // Writes the first Text found on the button or its children.
                _component.GetComponentInChildren<Text>().text = text;
            }
        }

        //-------------------------------------------------------------------//
        public static void setActive(GameObject _component, bool _value)
        {
            if (_component != null)
            {
                _component.SetActive(_value);
            }
        }

        //-------------------------------------------------------------------//
        public static void setActive(Button _component, bool _value)
        {
            if (_component != null)
            {
                _component.gameObject.SetActive(_value);
            }
        }

        //-------------------------------------------------------------------//
        public static void setActive(Image _component, bool _value)
        {
            if (_component != null)
            {
                _component.gameObject.SetActive(_value);
            }
        }

        //-------------------------------------------------------------------//
        public static void setActive(Text _component, bool _value)
        {
            if (_component != null)
            {
                _component.gameObject.SetActive(_value);
            }
        }

        //-------------------------------------------------------------------//
        public static void setActive(InputField _component, bool _value)
        {
            if (_component != null)
            {
                _component.gameObject.SetActive(_value);
            }
        }
    }

    [Serializable]
    public class Slider : GuiView
    {
        /// <summary>
        /// The wrapped Unity slider. Value reads and writes it directly, so it must be assigned
        /// before Value is used.
        /// </summary>
        public UnityEngine.UI.Slider slider_value;
        public Text tex_value;
        public delegate void OnValueChanged(float value);

        /// <summary>
        /// Called only for changes coming from the Unity slider, never for writes made through
        /// Value.
        /// </summary>
        public OnValueChanged onValueChanged;

        /// <summary>
        /// True only while the Value setter runs, so a change event raised by that write is
        /// ignored.
        /// </summary>
        private bool isRefreshingUI = false;

        public void registerCallback()
        {
            if (slider_value != null)
            {
                // Removed first, so calling it again still forwards every change once.
                slider_value.onValueChanged.RemoveListener(guiValueChanged);
                slider_value.onValueChanged.AddListener(guiValueChanged);
            }
        }

        private void guiValueChanged(float val)
        {
            if (isRefreshingUI)
            {
                return; // pass it if we set the gui value
            }

            if (onValueChanged != null)
            {
                onValueChanged(val);
            }

            // Re-applying the value updates the percentage label; the flag keeps this write from
            // being treated as another user change.
            Value = val;
        }

        public float Value
        {
            get
            {
                return slider_value.value;
            }

            set
            {
                isRefreshingUI = true;

                slider_value.value = value;

                // The label shows the value scaled by 100 and truncated, so 0.756 gives 75 and 1
                // gives 100.
                setText(tex_value, ((int)(value * 100f)).ToString());

                isRefreshingUI = false;
            }
        }
    }
}
