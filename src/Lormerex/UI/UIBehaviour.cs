using UnityEngine;
using UnityEngine.UI;

namespace Lormerex.UI
{
    /// <summary>
    /// Every helper skips a null target, so unassigned inspector fields need no check by the
    /// caller.
    /// </summary>
    public class UIBehaviour : MonoBehaviour
    {
        // -------------------------------------------------------------------- Helper to fill up a Text with the given content
        public void setContent(Text comp, string content)
        {
            if (comp != null)
            {
                comp.text = content;
            }
        }

        // -------------------------------------------------------------------- Helper to fill up a Text with the given content
        public void setContent(Text comp, int content)
        {
            if (comp != null)
            {
                comp.text = content.ToString();
            }
        }

        // -------------------------------------------------------------------- Helper to fill up a Text with the given content
        public void setContent(Text comp, float content)
        {
            if (comp != null)
            {
                // '#' digits are optional: 12.34f shows "12.3" and 0.5f shows ".5".
                comp.text = content.ToString("##.#");
            }
        }

        public void setContent(Image comp, float content)
        {
            if (comp != null)
            {
                // Fill runs from 0 (empty) to 1 (full).
                comp.fillAmount = content;
            }
        }


    }
}
