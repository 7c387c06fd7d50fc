/*
 * Lists the stages of GameView's stage library and lets the player step through them, showing the
 * current one in a separate StageUi. Start builds one StageUi per stage, restores the saved index
 * from PlayerPrefs and shows that stage. incrementIndex wraps around the list, and
 * startSelectedStage saves the index before loading the stage scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LD38.UI
{
    public class StageSelectorUi : MonoBehaviour
    {
        private StageLibrary library;
        List<StageUi> stagesUi = new List<StageUi>();

        public StageUi stageTemplate;
        public Transform stagesRoot;

        public StageUi currentSelectedStage;
        public int currentSelectedIndex;
        public AudioSource audioChangeLevel;

        void Start()
        {
            library = GameView.Instance.stageLib;
            init();

            // GetInt returns 0 when the key is absent. The modulo brings an index saved for a
            // larger library into range: 9 with 4 stages gives 1. A negative saved value stays
            // negative, is logged, and leaves the index unchanged.
            int index = PlayerPrefs.GetInt("stageIndex") % library.stages.Count;
            if (index < 0 || index >= library.stages.Count)
            {
                Debug.LogError("cannot find index " + index + " in stage library", this);
            }
            else
            {
                currentSelectedIndex = index;
            }
            refreshSelected();
        }

        private void init()
        {
            // Without a template no list is built, but selection and display still work.
            if (stageTemplate == null)
                return;

            foreach (var level in library.stages)
            {
                var ui = Instantiate(stageTemplate, stagesRoot);
                ui.gameObject.SetActive(true);
                ui.setStage(level);
                stagesUi.Add(ui);
            }
        }

        private void refreshSelected()
        {
            if (currentSelectedStage == null)
                return;

            currentSelectedStage.setStage(library.stages[currentSelectedIndex]);
        }

        /// <summary>
        /// Wraps instead of clamping. With 4 stages, +1 from 3 gives 0 and -1 from 0 gives 3. A
        /// step past the end always lands on 0 rather than carrying the remainder.
        /// </summary>
        public void incrementIndex(int i)
        {
            currentSelectedIndex += i;

            if (currentSelectedIndex >= library.stages.Count)
                currentSelectedIndex = 0;

            if (currentSelectedIndex < 0)
                currentSelectedIndex = library.stages.Count - 1;

            refreshSelected();

            if(audioChangeLevel != null)
            {
                audioChangeLevel.Play();
            }
        }

        public void startSelectedStage()
        {
            // Saved so the next Start resumes on this stage.
            PlayerPrefs.SetInt("stageIndex", currentSelectedIndex);
            GameView.Instance.OnLoadGenericStageScene();
        }

    }
}
