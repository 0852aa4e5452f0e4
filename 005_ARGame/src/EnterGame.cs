/*
 * Switches to the FruitGame scene when the player start event fires.
 */
using UnityEngine;
using HRKit.Player;

public class EnterGame :MonoBehaviour{

    void Awake()
    {
        PlayerUtils.playerStart += Enter;
    }

    public void Enter()
    {
        PlayerUtils.LoadScene("FruitGame");
    }
}
