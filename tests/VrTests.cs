/*
 * Tests the VR pointers that drive Unity UI: LaserUiPointer, its injecter into the EventSystem,
 * VruiPointer, and the body-following VRFeetGuess. UI targets are unit cubes on layer 5, Unity's
 * UI layer. Click presses and then releases the InteractUI action on the right hand over two 0.1 s
 * steps, so selection, submit and beam length can be checked after each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valve.VR;
using Valve.VR.Extras;
using Valve.VR.InteractionSystem;
using Xunit;

public class VrTests : World
{
    static readonly SteamVR_Action_Boolean interact = SteamVR_Input.GetBooleanAction("InteractUI");

    static T UiItem<T>(Vector3 at) where T : Component
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.layer = 5;
        go.transform.position = at;
        return go.AddComponent<T>();
    }

    static void Click()
    {
        interact.SetState(SteamVR_Input_Sources.RightHand, true);
        Host.Step(0.1f);
        interact.SetState(SteamVR_Input_Sources.RightHand, false);
        Host.Step(0.1f);
    }

    [Fact]
    public void LaserUiPointer_RaisesInOutAndClickAndShortensTheBeam()
    {
        var laser = Add<LaserUiPointer>();
        laser.layerUI = 1 << 5;
        var heard = new List<string>();
        laser.PointerIn += (s, e) => heard.Add("in " + e.target.name);
        laser.PointerOut += (s, e) => heard.Add("out " + e.target.name);
        laser.PointerClick += (s, e) => heard.Add("click " + e.target.name);
        Frames(1);
        Assert.NotNull(laser.pointer);
        var button = UiItem<Button>(new Vector3(0, 0, 5));
        Frames(2);
        Assert.True(laser.isInUiContact());
        // The button's near face is at z = 4.5, so the beam is scaled to 4.5 long and centred
        // halfway along, at 2.25.
        Near(new Vector3(0, 0, 2.25f), laser.pointer.transform.localPosition);
        Assert.Equal(4.5f, laser.pointer.transform.localScale.z, 3);
        Click();
        laser.transform.forward = Vector3.right;
        Frames(1);
        Assert.False(laser.isInUiContact());
        // With no UI hit, the beam keeps its full length of 100.
        Assert.Equal(100f, laser.pointer.transform.localScale.z);
        // The default-layer cube at x = 10 does not stop the beam; it reaches the UI cube at 40,
        // whose near face is at 39.5.
        GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = new Vector3(10, 0, 0);
        UiItem<Button>(new Vector3(40, 0, 0)).name = "far";
        Frames(1);
        Assert.Equal(39.5f, laser.pointer.transform.localScale.z, 3);
        // Primitives are named Cube by default, hence the names in the events.
        Assert.Equal(new[] { "in Cube", "click Cube", "out Cube", "in far" }, heard);
    }

    [Fact]
    public void LaserUiPointerInjecter_SelectsAndSubmitsButtonsAndToggles()
    {
        Add<EventSystem>();
        var injecter = Add<LaserUiPointerInjecter>();
        injecter.GetComponent<LaserUiPointer>().layerUI = 1 << 5;
        var button = UiItem<Button>(new Vector3(0, 0, 5));
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        Frames(2);
        Assert.Same(button.gameObject, EventSystem.current.currentSelectedGameObject);
        // Toggling enabled off and on checks that the pointer still submits the click afterwards.
        injecter.enabled = false;
        injecter.enabled = true;
        Click();
        Assert.Equal(1, clicks);
        button.transform.position = new Vector3(0, 5, 5);
        Frames(1);
        // Moving the button off the beam clears the selection.
        Assert.Null(EventSystem.current.currentSelectedGameObject);

        var toggle = UiItem<Toggle>(new Vector3(0, 0, 3));
        Frames(1);
        Assert.Same(toggle.gameObject, EventSystem.current.currentSelectedGameObject);
        Click();
        Assert.True(toggle.isOn);
        // A deactivated toggle stays selected.
        toggle.gameObject.SetActive(false);
        Frames(1);
        Assert.Same(toggle.gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void VruiPointer_HoverSelectsClickSubmitsLeaveClears()
    {
        Add<EventSystem>();
        var vrui = Add<VruiPointer>();
        var button = UiItem<Button>(new Vector3(0, 0, 5));
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        Frames(1);
        Assert.Same(button.gameObject, EventSystem.current.currentSelectedGameObject);
        vrui.enabled = false;
        vrui.enabled = true;
        Click();
        Assert.Equal(1, clicks);
        // Pointing up leaves the button and clears the selection, so the later click submits
        // nothing.
        vrui.transform.forward = Vector3.up;
        Frames(1);
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Click();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void FeetGuess_FollowsFeetOrHeadFacingTheBody()
    {
        var player = Add<Player>();
        player.hmdTransform = new GameObject("head").transform;
        player.hmdTransform.position = new Vector3(1, 1.7f, 2);
        player.hmdTransform.forward = new Vector3(1, -1, 0);
        var feet = Add<VRFeetGuess>();
        feet.player = player;
        // The default type puts the object at the head's x and z with y taken from offset; the
        // HEAD type puts it at the head.
        feet.offset = new Vector3(0, 0.1f, 0);
        var head = Add<VRFeetGuess>();
        head.player = player;
        head.type = VRFeetGuess.TYPE.HEAD;
        head.head = player.hmdTransform;
        Frames(1);
        Near(new Vector3(1, 0.1f, 2), feet.transform.position);
        Near(new Vector3(1, 1.7f, 2), head.transform.position);
        // Both face the head's forward flattened to the ground, so (1, −1, 0) becomes +x.
        Near(Vector3.right, feet.transform.forward);
        Near(Vector3.right, head.transform.forward);
    }
}
