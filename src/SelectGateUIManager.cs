/*
 * Drives a stage-select screen of 20 gate images and 20 buttons. Start connects each button to a
 * handler that sends LoadGateWithNum, with that button's index, to the gateManager object. UICheck
 * reads the saved progress through FileSave.Read. It gives the reached gates the first sprite,
 * hides the gate after them and gives the remaining gates the second sprite. It calls ResetUI
 * first so that a gate hidden by an earlier check becomes visible again.
 */
using UnityEngine.UI;
using UnityEngine;

public class SelectGateUIManager : MonoBehaviour
{
    public GameObject gateManager;
    public Sprite[] activeSprite = new Sprite[2];
    public Image[] gate = new Image[20];
    public Button[] gateButton = new Button[20];

    // Start is called before the first frame update
    void Start()
    {
        // Both arrays must hold 20 filled entries, and button i is connected to gateClick i.
        gateButton[0].onClick.AddListener(gateClick0);
        gateButton[1].onClick.AddListener(gateClick1);
        gateButton[2].onClick.AddListener(gateClick2);
        gateButton[3].onClick.AddListener(gateClick3);
        gateButton[4].onClick.AddListener(gateClick4);
        gateButton[5].onClick.AddListener(gateClick5);
        gateButton[6].onClick.AddListener(gateClick6);
        gateButton[7].onClick.AddListener(gateClick7);
        gateButton[8].onClick.AddListener(gateClick8);
        gateButton[9].onClick.AddListener(gateClick9);
        gateButton[10].onClick.AddListener(gateClick10);
        gateButton[11].onClick.AddListener(gateClick11);
        gateButton[12].onClick.AddListener(gateClick12);
        gateButton[13].onClick.AddListener(gateClick13);
        gateButton[14].onClick.AddListener(gateClick14);
        gateButton[15].onClick.AddListener(gateClick15);
        gateButton[16].onClick.AddListener(gateClick16);
        gateButton[17].onClick.AddListener(gateClick17);
        gateButton[18].onClick.AddListener(gateClick18);
        gateButton[19].onClick.AddListener(gateClick19);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void UICheck(){

        ResetUI();
        // The saved value is parsed as an integer and one is added. For example, a saved 2 gives
        // currentStage 3, so gates 0 to 2 get activeSprite[0].
        int currentStage = System.Convert.ToInt32(FileSave.Read()) + 1;
        for(int i = 0;i < currentStage; i++){
            gate[i].sprite = activeSprite[0];
        }

        // At currentStage 20 every gate already has activeSprite[0]. Below 20, a saved 2 hides
        // gate 3 and gives gates 4 to 19 activeSprite[1].
        if(currentStage < 20){
            gate[currentStage].gameObject.SetActive(false);
            for(int i = currentStage + 1; i < 20; i++){
                gate[i].sprite = activeSprite[1];
            }
        }
    }

    void ResetUI(){
        // Only reactivates the gate objects; the sprites are left for UICheck to overwrite.
        foreach(Image i in gate){
            i.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// SendMessage finds LoadGateWithNum by its string name, so the compiler never checks the name,
    /// and a renamed receiver only shows up at run time.
    /// </summary>
    void gateClick0(){
        gateManager.SendMessage("LoadGateWithNum",0);
    }
    void gateClick1(){
        gateManager.SendMessage("LoadGateWithNum",1);
    }
    void gateClick2(){
        gateManager.SendMessage("LoadGateWithNum",2);
    }
    void gateClick3(){
        gateManager.SendMessage("LoadGateWithNum",3);
    }
    void gateClick4(){
        gateManager.SendMessage("LoadGateWithNum",4);
    }
    void gateClick5(){
        gateManager.SendMessage("LoadGateWithNum",5);
    }
    void gateClick6(){
        gateManager.SendMessage("LoadGateWithNum",6);
    }
    void gateClick7(){
        gateManager.SendMessage("LoadGateWithNum",7);
    }
    void gateClick8(){
        gateManager.SendMessage("LoadGateWithNum",8);
    }
    void gateClick9(){
        gateManager.SendMessage("LoadGateWithNum",9);
    }
    void gateClick10(){
        gateManager.SendMessage("LoadGateWithNum",10);
    }
    void gateClick11(){
        gateManager.SendMessage("LoadGateWithNum",11);
    }
    void gateClick12(){
        gateManager.SendMessage("LoadGateWithNum",12);
    }
    void gateClick13(){
        gateManager.SendMessage("LoadGateWithNum",13);
    }
    void gateClick14(){
        gateManager.SendMessage("LoadGateWithNum",14);
    }
    void gateClick15(){
        gateManager.SendMessage("LoadGateWithNum",15);
    }
    void gateClick16(){
        gateManager.SendMessage("LoadGateWithNum",16);
    }
    void gateClick17(){
        gateManager.SendMessage("LoadGateWithNum",17);
    }
    void gateClick18(){
        gateManager.SendMessage("LoadGateWithNum",18);
    }
    void gateClick19(){
        gateManager.SendMessage("LoadGateWithNum",19);
    }
}
