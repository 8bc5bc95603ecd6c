/*
 * Runs the start menu. The continue button is shown only when a save marker exists. Starting a new
 * game over a save asks for confirmation first. A new game erases all PlayerPrefs before loading
 * the World scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour
{
    public GameObject kontynuj;
    public GameObject surely;
    public bool hasSave;

    // Start is called before the first frame update
    void Start()
    {
        hasSave = PlayerPrefs.HasKey("HasSave");

        kontynuj.SetActive(hasSave);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void newGameWindow()
    {
        if (hasSave)
        { surely.gameObject.SetActive(true); }
        else
        {
            newGame();
        }
    }

    public void newGame()
    {
        
        // This clears every stored preference, including the save marker.
        PlayerPrefs.DeleteAll();
        loadGame();
    }

    public void loadGame()
    {
        SceneManager.LoadScene("World");
    }

    public void continueGame()
    {
        loadGame();
    }

    public void exit()
    {
        Application.Quit();
    }

}
