/*
 * Shows the result screen and plays the clip picked by the static GameResult. A left or right
 * click then returns to "Interface_Capitol", unless the navigator is already loading.
 */
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class OutroScreen : MonoBehaviour
{
    public static int GameResult;
    public  ObjectSequence resultScreen;
    public AudioClip[] clips;

    // Start is called before the first frame update
    private void Start()
    {
        // The callers here pass 0 for a loss and 1 for a win, and the same value indexes both the
        // screen children and clips.
        resultScreen.setCurrentChildIndex(GameResult);
        SoundManager.getInstance().addSound(clips[GameResult]).Play();
    }


    // Update is called once per frame
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (!Navigator.getInstance().isLoading)
            {
                Navigator.getInstance().LoadLevel("Interface_Capitol");
            }
        }
    }
}
