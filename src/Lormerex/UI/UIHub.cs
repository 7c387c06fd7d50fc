/*
 * Turns calls into events on LormerexAPI.Events. Quit, scene reload and scene load go out as app
 * requests, while the options and loading screen calls become visibility events for the OPTIONS
 * and LOADING panel types.
 */
using Lormerex.Evt;
using UnityEngine;
using UnityEngine.UI;

namespace Lormerex.UI
{
    public class UIHub : MonoBehaviour
    {
        // quit
        public void askQuitApplication()
        {
            LormerexAPI.Events.Trigger(new Lormerex.Evt.AskQuit());
        }

        // reload scene
        public void askReloadScene(bool active)
        {
            LormerexAPI.Events.Trigger(new Lormerex.Evt.AskReloadScene());
        }

        public void askLoadSceneWithLoadingScreen(string sceneName)
        {
            LormerexAPI.Events.Trigger(new Lormerex.Evt.AskLoadSceneWithLoadingScreen(sceneName));
        }

        // options
        public void askSetOptions(bool active)
        {
            LormerexAPI.Events.Trigger(new Evt.SetOptionsMenuVisible(active));
        }

        // loading screen
        public void askSetLoadingScreen(bool active, int percent = 0)
        {
            LormerexAPI.Events.Trigger(new Evt.SetPanelVisible(UIPanel.PANEL_TYPE.LOADING, active));
        }

    }
}
