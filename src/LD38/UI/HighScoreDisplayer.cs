/*
 * Rebuilds a high-score list when a HighScoreDownloaded event arrives while enabled. Old rows
 * under root are removed, then one row is cloned from the prefab for each score, up to
 * limitEntryCount.
 */
using UnityEngine;
using UnityEngine.UI;
using Evt;
using Lormerex;

namespace LD38.UI
{
    public class HighScoreDisplayer : MonoBehaviour
    {
        public GameObject prefab;
        public GameObject root;
        public int limitEntryCount = 8;

        private void OnEnable()
        {
            LormerexAPI.Events.AddListener<HighScoreDownloaded>(onHighScoreDownloaded);
        }

        private void OnDisable()
        {
            LormerexAPI.Events.RemoveListener<HighScoreDownloaded>(onHighScoreDownloaded);
        }

        private void onHighScoreDownloaded(HighScoreDownloaded evt)
        {
            root.transform.DeleteAllChilds();

            // With 20 scores and the default limit of 8, rows 1 to 8 are built; with 3 scores,
            // only 3.
            for (int i = 0; i < Mathf.Min(limitEntryCount, evt.scores.Count); i++)
            {
                GameObject go = Instantiate(prefab, root.transform);
                go.SetActive(true);
                // The first three Text children in hierarchy order get the rank, the name (with
                // '+' turned into spaces) and the score.
                Text[] texs = go.GetComponentsInChildren<Text>();
                texs[0].text = (i + 1) + ".";
                texs[1].text = evt.scores[i].username.Replace('+',' ');
                texs[2].text = evt.scores[i].score.ToString();
            }
        }
    }
}
