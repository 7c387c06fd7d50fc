/*
 * Binds two volume sliders to the audio manager. On enable it hooks each slider's change callback
 * and loads the current volumes; each user change is sent as a volume event, and then the sliders
 * are refreshed. The sliders are this namespace's Slider wrappers rather than Unity's, so writes
 * through Value do not loop back into these handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Lormerex.Audio;
using Lormerex.Evt;

namespace Lormerex.UI
{
	public class PanelOptions : MonoBehaviour {

        [SerializeField]
        private AudioManager audioMgr;

        public Slider sliderSoundVolume = new Slider();
        public Slider sliderMusicVolume = new Slider();

        void OnEnable()
        {
            // Taken from LormerexAPI on every enable, replacing any reference set in the
            // inspector.
            audioMgr = LormerexAPI.Audio;

            // Forwards the Unity slider's changes, once however often the panel is enabled.
            sliderSoundVolume.registerCallback();
            sliderSoundVolume.onValueChanged = new Slider.OnValueChanged(onSliderSoundChange);

            sliderMusicVolume.registerCallback();
            sliderMusicVolume.onValueChanged = new Slider.OnValueChanged(onSliderMusicChange);

            refresh();
        }

        public virtual void refresh()
        {
            // Without an audio manager the sliders keep whatever values they already show.
            if (audioMgr == null)
            {
                return;
            }

            sliderSoundVolume.Value = audioMgr.SoundVolume;
            sliderMusicVolume.Value = audioMgr.MusicVolume;
        }

        private void onSliderMusicChange(float val)
        {
            LormerexAPI.Events.Trigger(new Lormerex.Audio.Evt.SetMusicVolume(val));
            // Reads the stored volumes back into both sliders; the write goes through Value, whose
            // guard keeps it from calling this handler again.
            refresh();
        }

        private void onSliderSoundChange(float val)
        {
            LormerexAPI.Events.Trigger(new Lormerex.Audio.Evt.SetSoundVolume(val));
            refresh();
        }

        public void apply()
        {
        }

        public void onFullscreenChange(bool val)
        {
            Screen.fullScreen = val;
        }
    }
}
