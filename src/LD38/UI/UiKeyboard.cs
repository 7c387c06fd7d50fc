/*
 * Drives an on-screen keyboard that edits a short text field. Every edit goes through refresh,
 * which uppercases the text, strips leading spaces and cuts it to maxCharacterCount. refresh then
 * raises onContentChanged only when the result differs from the last one, and shows it. createKeys
 * builds one button per character of keys.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Lormerex;

namespace LD38.UI {
    [System.Serializable]
    public class MyStringEvent : UnityEvent<string> { }
    public class UiKeyboard : MonoBehaviour {
        [SerializeField]
        private Text tex_content;

        public string Content { get { return content; } set { content = value; refresh(); } }
        private string content = string.Empty;
        public int maxCharacterCount = 10;
        public string keys = "qwertyuiopasdfghjklmzxcvbn";

        private string lastContent;
        public MyStringEvent onContentChanged;

        public Button butPrefab;
        public Transform rootKeys;

        /// <summary>
        /// Clearing lastContent makes non-empty content raise the event again on every enable;
        /// empty content does not.
        /// </summary>
        private void OnEnable() {
            lastContent = string.Empty;
            refresh();
        }

        /// <summary>
        /// For example "  hello world" with limit 10 becomes "HELLO WORL"; listeners get it with
        /// trailing spaces trimmed, while the display keeps them.
        /// </summary>
        private void refresh() {
            content = content.ToUpper().TrimStart(' ');
            if (content.Length > maxCharacterCount) {
                content = content.Substring(0, maxCharacterCount);
            }
            if (content != lastContent) {
                onContentChanged.Invoke(content.TrimEnd(' '));
            }
            lastContent = content;
            tex_content.text = content;
        }

        [EditorButton]
        private void createKeys() {
            this.rootKeys.transform.DeleteAllChilds();
            for (int i = 0; i < keys.Length; i++) {
                Button b = Instantiate<Button>(butPrefab, rootKeys);
                b.gameObject.SetActive(true);
                b.GetComponentInChildren<Text>().text = keys[i].ToString();
                // Copied into a per-iteration local so each button's click adds its own letter,
                // not the last one.
                string k = keys[i].ToString();
                b.onClick.AddListener(() => {
                    addLetter(k);
                });
            }
        }

        public void addLetter(char s) {
            content += s;
            refresh();
        }
        public void addLetter(string s) {
            content += s;
            refresh();
        }

        /// <summary>
        /// Refreshes even when the text is already empty.
        /// </summary>
        public void eraseLastLetter() {
            if (content.Length > 0) {
                content = content.Substring(0, content.Length - 1);
            }
            refresh();
        }

        public void eraseAll() {
            content = string.Empty;
            refresh();
        }
    }
}
