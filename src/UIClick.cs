using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIClick : MonoBehaviour
{
    public Button _start;
    AsyncOperation a;

    // Start is called before the first frame update
    void Start()
    {
        _start.onClick.AddListener(StartClick);
        // Scene1 loads in the background, but its activation waits for the Start button.
        a = SceneManager.LoadSceneAsync("Scene1");
        a.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void StartClick()
    {
        a.allowSceneActivation = true;
    }

}
