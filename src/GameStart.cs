/*
 * Starts a fight. The button rebuilds MonsterManager's team lists from the scene's Red and Blue
 * tagged objects; if any Red unit exists, it hides itself and sets ButtonManager.isFightStart so
 * the win and defeat checks begin. With Auto set, the lists are also filled at Start without a
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStart : MonoBehaviour
{
    //开始按钮
    public Button fightStart;
    //按钮管理器
    public GameObject buttonManager;
    //自动布置变量
    public bool Auto;

    ButtonManager m_buttonManager;
    // Start is called before the first frame update
    void Start()
    {
        //监听开始按钮
        if(fightStart!=null)
        {
            fightStart.onClick.AddListener(FightStartClick);
        }
        //得到ButtonManager脚本
        if(buttonManager!=null)
        {
            m_buttonManager = buttonManager.GetComponent<ButtonManager>();
        }
        //初始化MonsterManager
        MonsterManager.Instance.Clear();
        //判断自动布置
        if(Auto==true)
        {
            MonsterManager.Instance.GetBlueTeam();
            MonsterManager.Instance.GetRedTeam();
        }
        
        
    }
    //点击开始按钮后的反应
    void FightStartClick()
    {

        //初始化
        MonsterManager.Instance.Clear();
        // The lists were cleared just before, so units found here are not added twice.
        MonsterManager.Instance.GetBlueTeam();
        MonsterManager.Instance.GetRedTeam();

        //判断是否为空关卡
        if (MonsterManager.Instance.GetRedCount() > 0)
        {
            fightStart.gameObject.SetActive(false);

            m_buttonManager.isFightStart = true;
        }
        //空关卡清空MonsterManager
        else
        {
            // No Red units means an empty level: the lists are emptied again and the start button
            // stays visible.
            MonsterManager.Instance.Clear();
        }
    }

    //debug
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log(MonsterManager.Instance.GetBlueCount());
            Debug.Log(MonsterManager.Instance.GetRedCount());
        }
    }
}
