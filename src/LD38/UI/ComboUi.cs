/*
 * Shows the score, multiplier, combo and max combo from a Scores object, and fires an animator
 * trigger when the combo changes. While enabled it listens for BloodScoreChanged and refreshes
 * from the event's human view. Enabling also zeroes the combo texts and the remembered combo.
 */
using LD38.Events;
using LD38.Gameplays.HumanGame;
using UnityEngine;
using UnityEngine.UI;

namespace LD38.UI
{
    public class ComboUi : MonoBehaviour
    {
        [SerializeField]
        private Text tex_score;
        [SerializeField]
        private Text tex_multiplicator;
        [SerializeField]
        private Text tex_combo;
        [SerializeField]
        private Text tex_MaxCombo;

        public Animator animator;
        /// <summary>
        /// Last combo shown, kept so refresh can tell whether the combo changed.
        /// </summary>
        private int lastCombo;
        public string triggerComboReset = "reset";
        public string triggerComboRaise = "raise";

        private void OnEnable()
        {
            LormerexAPI.Events.AddListener<BloodScoreChanged>(onBloodScoreChanged);
            setContent(tex_combo, 0);
            setContent(tex_MaxCombo, 0);
            lastCombo = 0;
        }

        private void OnDisable()
        {
            LormerexAPI.Events.RemoveListener<BloodScoreChanged>(onBloodScoreChanged);
        }

        private void onBloodScoreChanged(BloodScoreChanged evt)
        {
            refresh(evt.humanView.scores);
        }

        public void refresh(Scores scores)
        {
            setContent(tex_score, scores.getGlobalScoreString());
            setContent(tex_multiplicator, scores.multiplicator);
            setContent(tex_combo, scores.combo);
            setContent(tex_MaxCombo, scores.maxCombo);

            // Only a change fires a trigger: a drop to 0 fires the reset trigger and any other new
            // value fires the raise trigger. For example, 3 to 0 resets and 3 to 4 raises.
            if(scores.combo != lastCombo)
            {
                lastCombo = scores.combo;
                if (animator != null)
                    animator.SetTrigger(lastCombo == 0 ? triggerComboReset : triggerComboRaise);
            }
        }

        /// <summary>
        /// Text fields left unassigned are skipped, so any of the four can be omitted.
        /// </summary>
        private void setContent(Text comp, int content)
        {
            if (comp != null)
                comp.text = content.ToString();
        }

        private void setContent(Text comp, string content)
        {
            if (comp != null)
                comp.text = content;
        }
    }

}
