/*
 * Reports the pointer entering and leaving its object as PointerEnterUi events that carry the
 * catcher, and remembers whether the pointer is inside.
 */
using Lormerex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lormerex.UI
{
    namespace Evt
    {
        public class PointerEnterUi : IEvent
        {
            public bool isOnUi;
            public UIMouseCatcher panel;

            public PointerEnterUi(bool enter, UIMouseCatcher _catcher)
            {
                isOnUi = enter;
                panel = _catcher;
            }
        }
    }

    public class UIMouseCatcher : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Lets OnDisable send an exit only when an enter has not yet been matched by one.
        /// </summary>
        private bool mousePresent = false;

        public void OnPointerEnter(PointerEventData eventData)
        {
            mousePresent = true;
            App.get.Events.Trigger(new Evt.PointerEnterUi(true, this));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            mousePresent = false;
            App.get.Events.Trigger(new Evt.PointerEnterUi(false, this));
        }

        private void OnDisable()
        {
            // When disabled with the pointer over it, the catcher sends a closing exit, so
            // listeners that saw the enter also see an exit.
            if (mousePresent)
            {
                mousePresent = false;
                App.get.Events.Trigger(new Evt.PointerEnterUi(false, this));
            }
        }

    }
}
