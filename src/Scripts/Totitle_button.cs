using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.SocialPlatforms.Impl;

public class Totitle_button : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Button handler; the scene named "title" must be in the build settings to load.
    /// </summary>
    public void OnClick()
    {
        SceneManager.LoadScene("title");
    }

}
