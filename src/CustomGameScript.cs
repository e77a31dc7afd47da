/*
 * Base for game scripts that end a round. die runs at most once: it stops all sound, stores the
 * result in OutroScreen.GameResult and loads the "Outro" scene.
 */
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using UnityEngine;

public class CustomGameScript : MonoBehaviour
{
    protected bool gameIsDead;
    public virtual void die(int state) {
        if(gameIsDead)
        {
            Debug.LogWarning("Cannot call die more than 1 time!!!");
            return;
        }
        gameIsDead = true;
        SoundManager.getInstance().StopAll();
        // Set before loading so that OutroScreen can read it in its Start.
        OutroScreen.GameResult = state;
        Navigator.getInstance().LoadLevel("Outro");

    }
}
