/*
 * Starts loading the Menu scene in the background while the intro plays. The switch to the new
 * scene is held back until 5 seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class IntroLoader : MonoBehaviour
{
    public AsyncOperation asyncOperation;

    void Start()
    {
        asyncOperation = SceneManager.LoadSceneAsync("Menu");
        // While activation is held, the load stops short of switching scenes until changeScene
        // releases it.
        asyncOperation.allowSceneActivation = false;

        Invoke("changeScene", 5);
    }

    void changeScene(){
        asyncOperation.allowSceneActivation = true;
    }
}
