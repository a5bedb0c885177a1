/*
 * Returns the title screen to its first menu state, with the close sound, when this object is
 * clicked or when Escape (Android) or Backspace (other platforms) is held.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {

	void Update () {
        if(Application.platform == RuntimePlatform.Android)
        {
            // GetKey is true on every frame the key stays down, so the sound and state change
            // repeat for each such frame.
            if (Input.GetKey(KeyCode.Escape))
            {
                Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.closeButtonClip);
                Singleton<TitleManager>.GetInstance.ChangeMenuState(TitleManager.MenuState.firstTitle);
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.Backspace))
            {
                Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.closeButtonClip);
                Singleton<TitleManager>.GetInstance.ChangeMenuState(TitleManager.MenuState.firstTitle);
            }
        }
    }

    void OnMouseDown()
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.closeButtonClip);
        Singleton<TitleManager>.GetInstance.ChangeMenuState(TitleManager.MenuState.firstTitle);
    }
}
