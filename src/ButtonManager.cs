/*
 * Handles the setup phase and the end screens of a level. A unit button selects a prefab; a left
 * click on an object tagged Terrain pays its cost through GateManager and spawns it, and the A key
 * removes the last spawned unit and refunds it. Once isFightStart is set from outside, each frame
 * compares MonsterManager's team counts to show the victory or defeat panel, and VandD then blocks
 * placing until a reset or the next level. The menu, reset, next-level and level-select buttons
 * pause or restore time and reload the level through GateManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ButtonManager : MonoBehaviour
{
    //Cost文字提醒
    public Text costTip;
   
    //开始按钮
    public Button fightStart;
    //菜单按钮
    public Button menuButton;
    //返回游戏按钮
    public Button returnGameButton;
    //重置游戏按钮
    public Button[] resetGameButton;
    //菜单面板
    public GameObject panel;
    //下一关按钮
    public Button nextGateButton;
    //胜利窗口
    public GameObject vectorPanel;
    //返回开始界面按钮
    public Button[] returnStartUI;
    //失败窗口
    public GameObject defeatPanel;
    //选择关卡按钮
    public Button selectGateButton;
    //关卡菜单的返回按钮
    public Button returnMenuButton;
    //关卡菜单面板
    public GameObject selectPanel;

    //存储生成兵种
    List<GameObject> monster = new List<GameObject>();

    /// <summary>
    /// Parallel arrays: button[i] selects prefab[i] and shows starImage[i], and Start wires nine
    /// entries, so each array needs at least nine.
    /// </summary>
    public Button[] button;
    public GameObject[] prefab;

    //GateManager
    public GameObject gateManager;

    //战斗开始标记位
    public bool isFightStart;

    /// <summary>
    /// Null until a unit button is clicked, so earlier Terrain clicks spawn nothing.
    /// </summary>
    GameObject nowPrefab;
    GateManager gate;
    
    //兵种放置/撤销 开关
    public bool open;

    /// <summary>
    /// True only after the ninth unit button; those units spawn with yaw -90 instead of 90.
    /// </summary>
    bool special;
    /// <summary>
    /// Set when the victory or defeat panel appears; placing and undo stay blocked until reset or
    /// next level clears it.
    /// </summary>
    bool VandD;

    public Image[] starImage;


    // Start is called before the first frame update
    void Start()
    {
        panel.SetActive(false);
        
        gate = gateManager.GetComponent<GateManager>();


        button[0].onClick.AddListener(OnClick0);
        button[1].onClick.AddListener(OnClick1);
        button[2].onClick.AddListener(OnClick2);
        button[3].onClick.AddListener(OnClick3);
        button[4].onClick.AddListener(OnClick4);
        button[5].onClick.AddListener(OnClick5);
        button[6].onClick.AddListener(OnClick6);
        button[7].onClick.AddListener(OnClick7);
        button[8].onClick.AddListener(OnClick8);
        
        menuButton.onClick.AddListener(MenuButton_Click);
        returnGameButton.onClick.AddListener(ReturnGameButton_Click);
        foreach(Button i in resetGameButton)
        {
            i.onClick.AddListener(ResetGameButton_Click);
        }
        foreach(Button i in returnStartUI)
        {
            i.onClick.AddListener(ReturnStartUIButton_Click);
        }

        nextGateButton.onClick.AddListener(NextGateButton_Click);
        selectGateButton.onClick.AddListener(SelectGateButton_Click);
        returnMenuButton.onClick.AddListener(ReturnMenu_Click);
    }
    /// <summary>
    /// Each frame places or undoes units during setup, then checks team counts for the end of a
    /// fight. IsPointerOverGameObject keeps a click on a UI button from also placing a unit under
    /// it.
    /// </summary>
    private void Update()
    {
        //放兵
        if (Input.GetMouseButtonDown(0)&&open && !isFightStart&&!VandD && !EventSystem.current.IsPointerOverGameObject())
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag == "Terrain")
                {
                    GameObject placedUnit = null;
                    if (nowPrefab != null)
                    {
                        int cost;
                        // Prefabs tagged Shoot hold their Monster on child index 1, so the cost is
                        // read there; the undo path reads it the same way so the refund matches.
                        if (nowPrefab.tag == "Shoot")
                            cost = nowPrefab.transform.GetChild(1).gameObject.GetComponent<Monster>().monsterInfo.cost;
                        else
                            cost = nowPrefab.GetComponent<Monster>().monsterInfo.cost;
                        // ReduceCurrentCost deducts only when the budget covers the cost;
                        // otherwise nothing spawns and the tip shows for two seconds.
                        if (gate.ReduceCurrentCost(cost))
                        {
                            if (special == false)
                            {
                                placedUnit = Instantiate(nowPrefab, hit.point, Quaternion.Euler(new Vector3(0, 90, 0)));
                            }
                            else
                            {
                                placedUnit = Instantiate(nowPrefab, hit.point, Quaternion.Euler(new Vector3(0, -90, 0)));
                            }
                            // List order doubles as the undo stack for the A key, which takes the
                            // last element.
                            monster.Add(placedUnit);
                        }
                        else
                        {
                            costTip.gameObject.SetActive(true);
                            StartCoroutine("costTipClose");
                        }
                    }
                }
            }
        }


        if (Input.GetKeyDown(KeyCode.A) && monster.Count > 0 && !isFightStart && !VandD)
        {
            GameObject g = monster[monster.Count - 1];

            int cost;
            if (g.tag == "Shoot")
                cost = g.transform.GetChild(1).gameObject.GetComponent<Monster>().monsterInfo.cost;
            else
                cost = g.GetComponent<Monster>().monsterInfo.cost;
            gate.AddCurrentCost(cost);
            monster.Remove(g);
            GameObject.Destroy(g);

        }
        //Win
        if (MonsterManager.Instance.GetBlueCount() == 0&&MonsterManager.Instance.GetRedCount()!=0&&isFightStart)
        {
            // Clearing isFightStart makes this fire once per fight. A win needs Blue at zero with
            // Red still present; when both reach zero only the defeat check below matches.
            vectorPanel.SetActive(true);
            Save();
            isFightStart = false;
            VandD = true;
        }
        //Defeat
        if(MonsterManager.Instance.GetBlueCount() >=0 &&MonsterManager.Instance.GetRedCount() == 0 && isFightStart)
        {
            // GetBlueCount() >= 0 always holds, so defeat depends only on Red reaching zero while
            // the fight runs.
            defeatPanel.SetActive(true);
            isFightStart = false;
            VandD = true;
        }
        
    }

    IEnumerator costTipClose()
    {
        yield return new WaitForSeconds(2.0f);
        costTip.gameObject.SetActive(false);
    }

    //保存进度
    void Save()
    {
        
        // The file holds the highest completed level index, starting at -1, and it is only ever
        // raised. Example: stored 2 and level index 4 won writes 4, while winning index 1 leaves
        // 2.
        if( Convert.ToInt32(FileSave.Read()) < gate.currentGateNum)
        {
            FileSave.Save(gate.currentGateNum);
        }
    }
    //关卡选择按钮
    void SelectGateButton_Click()
    {
        panel.SetActive(false);
        selectPanel.SetActive(true);
        selectPanel.SendMessage("UICheck");
    }
    //返回菜单按钮
    void ReturnMenu_Click()
    {
        panel.SetActive(true);
        selectPanel.SetActive(false);
    }
    //返回开始界面按钮
    void ReturnStartUIButton_Click()
    {
        // timeScale is global and survives the scene load, so a paused menu would otherwise leave
        // the start scene frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    //下一关按钮
    void NextGateButton_Click()
    {
        Clear();
        // Wraps after twenty levels: index 19 goes back to 0.
        gate.currentGateNum = (gate.currentGateNum+1) % 20;
        gate.LoadGate();
        //可开始战斗
        fightStart.gameObject.SetActive(true);
        vectorPanel.SetActive(false);
        VandD = false;
    }
    //菜单按钮
    void MenuButton_Click()
    {
        panel.SetActive(true);
        // Pausing also closes placement so clicks behind the menu do nothing.
        Time.timeScale = 0;
        open = false;
    }
    //继续游戏按钮
    void ReturnGameButton_Click()
    {
        panel.SetActive(false);
        Time.timeScale = 1;
        open = true;

    }
    //重新开始游戏
    void ResetGameButton_Click()
    {
        // Restores the pre-fight state: start button back, placed units destroyed, level prefab
        // rebuilt with a fresh cost budget, panels hidden and time running.
        isFightStart = false;
        fightStart.gameObject.SetActive(true);
        Clear();
        gate.LoadGate();
        panel.SetActive(false);
        defeatPanel.SetActive(false);
        Time.timeScale = 1;
        open = true;
        VandD = false;
    }
    //清空场景
    void Clear()
    {
        // Destroys only units placed through this script and empties the list so undo has nothing
        // left.
        foreach (GameObject g in monster)
        {
            GameObject.Destroy(g);
        }
        monster.Clear();
    }

    void StarClose()
    {
        // Hides every marker so only the one for the newly selected unit is shown afterwards.
        foreach(Image i in starImage)
        {
            i.gameObject.SetActive(false);
        }
    }
    //兵种预制体按钮
    void OnClick0()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[0];
        open = true;
        starImage[0].gameObject.SetActive(true);
    }

    void OnClick1()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[1];
        open = true;

        starImage[1].gameObject.SetActive(true);
    }
    void OnClick2()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[2];
        open = true;

        starImage[2].gameObject.SetActive(true);
    }
    void OnClick3()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[3];
        open = true;

        starImage[3].gameObject.SetActive(true);
    }
    void OnClick4()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[4];
        open = true;

        starImage[4].gameObject.SetActive(true);
    }
    void OnClick5()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[5];
        open = true;

        starImage[5].gameObject.SetActive(true);
    }
    void OnClick6()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[6];
        open = true;

        starImage[6].gameObject.SetActive(true);
    }
    void OnClick7()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[7];
        open = true;

        starImage[7].gameObject.SetActive(true);
    }
    void OnClick8()
    {
        StarClose();
        special = false;
        nowPrefab = prefab[8];
        open = true;
        // Overrides the false set above, so this unit is the one placed with the mirrored
        // rotation.
        special = true;

        starImage[8].gameObject.SetActive(true);
    }
    //end 兵种预制体按钮
}
