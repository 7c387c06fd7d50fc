/*
 * Fills a panel of optional UI fields from a Gameplay stage whenever one is assigned through
 * setStage or the Stage property. refresh pushes each stage value through an overloaded setContent
 * that skips unset fields. The one exception is the difficulty list, which shows one object per
 * difficulty level.
 */
using LD38;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LD38.UI {
    public class StageUi : MonoBehaviour {
        private Gameplay stage;
        public Text texName;
        public Text texDescription;
        public Text texBPM;
        public Text texMusicName;
        public Text texMusicAuthor;
        public Image imgImage;
        public Image imgHumanPoint;

        public List<GameObject> difficulty = new List<GameObject>();

        public Gameplay Stage { get { return stage; } set { setStage(value); } }

        /// <summary>
        /// Stores the stage and redraws; a null stage leaves the current display as it is.
        /// </summary>
        public void setStage(Gameplay _stage) {
            this.stage = _stage;
            refresh();
        }

        private void refresh() {
            if (stage == null) return;

            setContent(texName, stage.title);
            setContent(texDescription, stage.description);
            // The number is concatenated with " bpm", so 128 shows as "128 bpm".
            setContent(texBPM, stage.bpm + " bpm");
            setContent(difficulty, stage.difficulty);
            setContent(imgImage, stage.image);
            // An empty music title falls back to the name of the stage's music asset.
            setContent(texMusicName, stage.musicTitle != string.Empty ? stage.musicTitle : stage.music.name);
            setContent(texMusicAuthor, stage.musicAuthor);

            if(imgHumanPoint != null) {
                imgHumanPoint.rectTransform.localPosition = stage.humanPoint;
            }
        }

        private void setContent(Image comp, Sprite content) {
            if (comp != null) {
                comp.sprite = content;
            }
        }

        /// <summary>
        /// Shows the first content entries and hides the rest: difficulty 3 with five objects turns
        /// on 0–2 and turns off 3 and 4. Entries are not null-checked.
        /// </summary>
        private void setContent(List<GameObject> comp, int content) {
            for (int i = 0; i < comp.Count; i++) {
                comp[i].SetActive(i<content);
            }
        }
        private void setContent(Text comp, string content) {
            if (comp != null) {
                comp.text = content;
            }
        }
        private void setContent(Text comp, int content) {
            if (comp != null) {
                comp.text = content.ToString();
            }
        }
        /// <summary>
        /// "##.#" keeps one decimal and drops a leading zero: 3.14 shows "3.1", 0.5 shows ".5".
        /// </summary>
        private void setContent(Text comp, float content) {
            if (comp != null) {
                comp.text = content.ToString("##.#");
            }
        }
    }
}
