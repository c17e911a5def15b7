using UnityEngine;
using UnityEngine.UI;

public class AudioButtonClick : MonoBehaviour
{
    //音量按钮
    public Button audioButton;
    //按钮图片
    public Sprite[] audioImage;

    //背景音乐
    AudioSource m_audio;

    // Start is called before the first frame update
    void Start()
    {
        m_audio = gameObject.GetComponent<AudioSource>();
        audioButton.onClick.AddListener(Click);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //按钮点击方法
    void Click()
    {
        // Sprite 1 shows the stopped state and sprite 0 the playing state, so audioImage needs at
        // least two entries.
        if(m_audio.isPlaying)
        {
            m_audio.Stop();
            audioButton.image.sprite = audioImage[1];
        }
        else
        {
            m_audio.Play();
            audioButton.image.sprite = audioImage[0];
        }
    }
}
