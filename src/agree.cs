/*
 * Handles the buttons of a consent panel: either choice hides the panel, resumes time, stores
 * noPersonalized with if set to 1, and loads the next scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class agree : MonoBehaviour
{
    public GameObject ui;
    public string url;
    

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Personalized()
    {
        ui.SetActive(false);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("if", 1);
        PlayerPrefs.SetInt("noPersonalized", 0);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }
    public void NoPersonalized()
    {
        ui.SetActive(false);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("if", 1);
        PlayerPrefs.SetInt("noPersonalized", 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }
    /// <summary>
    /// Clears both preferences and hides the panel without resuming time or changing scene.
    /// </summary>
    public void t()
    {
        PlayerPrefs.SetInt("if", 0);
        PlayerPrefs.SetInt("noPersonalized", 0);
        ui.SetActive(false);
    }
    public void OpenURL()
    {
        Application.OpenURL(url);
    }
}
