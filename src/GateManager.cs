/*
 * Owns the current level. Its index, derived at Awake from saved progress, picks both the cost
 * budget in gateCost and the level prefab in gateMonster, and every change to the budget redraws
 * it as two digit sprites. ButtonManager spends and refunds through ReduceCurrentCost and
 * AddCurrentCost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//关卡管理器
public class GateManager : MonoBehaviour
{

    //关卡数显示文字
    public Text gateTip;
    /// <summary>
    /// The tens digit goes in entry 0 and the units digit in entry 1.
    /// </summary>
    public Image[] numberImage = new Image[2];

    //关卡选择UI管理器
    public GameObject selectGateUIManager;
    public GameObject buttonManager;

    //当前关卡number
    public int currentGateNum;
    //存储关卡cost
    public int[] gateCost;
    //当前关卡cost
    int currentCost;
    //存储关卡兵种
    public GameObject[] gateMonster;
    public Sprite[] number;
    //当前生成的关卡
    GameObject currentGate;

    /// <summary>
    /// Next level after the last completed one: stored -1 gives 0, and stored 19 wraps to 0.
    /// </summary>
    private void Awake()
    {
        //当前关卡数 = 上一关卡+1
        currentGateNum = (Convert.ToInt32(FileSave.Read()) + 1) % 20;
    }
    void Start()
    {
        //加载当前关卡兵种
        LoadGate();

    }

    void SetCurrentCost()
    {
        currentCost = gateCost[currentGateNum];
        ImageCheck();
    }
    //减少cost
    public bool ReduceCurrentCost(int cost)
    {
        // Refuses without deducting when the budget is short, returning false so the caller can
        // warn.
        if(currentCost>=cost)
        {
            currentCost -= cost;
            ImageCheck();
            return true;
        }
        else
        {
            return false;
        }
    }
    //添加cost
    public void AddCurrentCost(int cost)
    {
        currentCost += cost;
        ImageCheck();
    }

    public void LoadGate()
    {
        //初始化monsterManger
        MonsterManager.Instance.Clear();
        //判断是否有存储的关卡，有的话销毁当前关卡
        if (currentGate!=null)
        {
            Destroy(currentGate);
        }
        //设置当前关卡Cost
        SetCurrentCost();
        //生成当前关卡
        currentGate = Instantiate(gateMonster[currentGateNum]);
        //显示当前关卡数
        gateTip.text = (currentGateNum+1).ToString();
    }


    void ImageCheck()
    {
        // Splits the budget into digits that index number: 37 shows sprites 3 and 7.
        int num1 = currentCost / 10;
        int num2 = currentCost % 10;
        numberImage[0].sprite = number[num1];
        numberImage[1].sprite = number[num2];
    }


    /// <summary>
    /// Accepts only levels up to one past the saved progress: stored 3 permits indexes 0 to 4. It
    /// repeats LoadGate's steps and also resets ButtonManager's placement state, unpauses time and
    /// closes the selection panel.
    /// </summary>
    void LoadGateWithNum(int num)
    {
        //最大关卡数 = 上一关卡+1
        if(num <= Convert.ToInt32(FileSave.Read()) + 1)
        {
            buttonManager.SendMessage("Clear");
            //初始化monsterManger
            MonsterManager.Instance.Clear();
            //判断是否有存储的关卡，有的话销毁当前关卡
            if (currentGate != null)
            {
                Destroy(currentGate);
            }
            currentGateNum = num;
            //设置当前关卡Cost
            SetCurrentCost();
            //生成当前关卡
            currentGate = Instantiate(gateMonster[currentGateNum]);
            //显示当前关卡数
            gateTip.text = (currentGateNum + 1).ToString();
            //开启游戏
            Time.timeScale = 1;
            //关闭选择关卡页面
            selectGateUIManager.SetActive(false);
            //开启放置兵种功能
            buttonManager.GetComponent<ButtonManager>().open = true;
            buttonManager.GetComponent<ButtonManager>().isFightStart = false;
            //显示开始按钮
            buttonManager.GetComponent<ButtonManager>().fightStart.gameObject.SetActive(true);
        }
    }
}
