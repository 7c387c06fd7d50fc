/*
 * Defines the UI event payloads sent through the event system: visibility requests for the menu,
 * the options and panels of a given type, a label text update and a button click. The visibility
 * payloads are fixed at construction through private setters, while the label and button payloads
 * expose public fields.
 */
using UnityEngine;

namespace Lormerex.UI
{
    namespace Evt
    {
        public class SetMenuVisible : IEvent
        {
            public SetMenuVisible(bool _isVisible)
            {
                isVisible = _isVisible;
            }

            public bool isVisible
            {
                get; private set;
            }
        }

        /// <summary>
        /// Carries no data; UIManager handles it by toggling every registered MENU panel from its
        /// own current state.
        /// </summary>
        public class SetMenuVisibleSwitch : IEvent
        {
            public SetMenuVisibleSwitch()
            {
            }
        }

        public class SetOptionsMenuVisible : IEvent
        {
            public SetOptionsMenuVisible(bool _isVisible)
            {
                isVisible = _isVisible;
            }

            public bool isVisible
            {
                get; private set;
            }
        }

        /// <summary>
        /// Applies to every registered panel whose Type equals panelType, so several panels of one
        /// type change together.
        /// </summary>
        public class SetPanelVisible : IEvent
        {
            public SetPanelVisible(UIPanel.PANEL_TYPE _panelType, bool _isVisible)
            {
                panelType = _panelType;
                isVisible = _isVisible;
            }

            public bool isVisible
            {
                get; private set;
            }

            public UIPanel.PANEL_TYPE panelType
            {
                get; private set;
            }
        }

        public class SetLabelContent : IEvent
        {
            public string labelId;
            public string content;
            public SetLabelContent(string id, string _content)
            {
                labelId = id;
                content = _content;
            }
        }

        //-------------------------------------------------------------------//
        public class ButtonClicked : IEvent
        {
            public string id;
            public GameObject obj;

            /// <summary>
            /// obj is optional and stays null when only the id is given.
            /// </summary>
            public ButtonClicked(string _id, GameObject _obj = null)
            {
                id = _id;
                obj = _obj;
            }
        }
    }
}
