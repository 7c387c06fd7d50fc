/*
 * Places this transform each frame at the player's guessed feet, or at a head transform, plus an
 * offset, and faces it along the player's guessed body direction.
 */
using UnityEngine;
using Valve.VR.InteractionSystem;

public class VRFeetGuess : MonoBehaviour {
    public Player player;
    public Vector3 offset;
    public TYPE type;
    public enum TYPE {
        FEET,
        HEAD
    }
    public Transform head;
    void Start() {

    }

    /// <summary>
    /// Does nothing without a player; HEAD mode reads the head field as well.
    /// </summary>
    void Update() {
        if (player == null) return;
        switch (type) {
            case TYPE.FEET:
                transform.position = player.feetPositionGuess + offset;
                transform.forward = player.bodyDirectionGuess;
                break;
            case TYPE.HEAD:
                transform.position = head.transform.position + offset;
                transform.forward = player.bodyDirectionGuess;
                break;
        }
    }
}
