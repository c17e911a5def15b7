using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIClick : MonoBehaviour
{
    public Button _start;
    AsyncOperation asyncLoad;

    // Start is called before the first frame update
    void Start()
    {
        _start.onClick.AddListener(StartClick);
        // Scene1 loads in the background, but its activation waits for the Start button.
        asyncLoad = SceneManager.LoadSceneAsync("Scene1");
        asyncLoad.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void StartClick()
    {
        asyncLoad.allowSceneActivation = true;
    }

}
