// The host's part, which the engine plays in Unity: builds the start screen and Scene1 with their
// prefabs in code on the engine's stand-in (stubs/UnityEngine), runs the frame loop and plays the
// commands typed on standard input. It adds no game rule of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Static host state shared by the scene builders, Screen and Do. Each builder refills it for its
/// own scene. After a scene change the fields still point at the old, destroyed objects, so Screen
/// checks the scene name before it reads any of them.
/// </summary>
public static class Player
{
    //兵种: 名字, 类型, 血量, 攻击力, 攻击距离, 消耗
    static readonly (string name, Type type, float hp, float attack, float distance, int cost)[] units =
    {
        ("Soldier", Type.None, 100, 10, 2, 5),
        ("Healer", Type.Healer, 60, -15, 6, 8),
        ("Archer", Type.Ranged, 60, 12, 10, 8),
        ("Brute", Type.Melee, 150, 15, 2, 12),
        ("Cannon", Type.Artillery, 80, 20, 12, 15),
        ("Mage", Type.Special, 70, 18, 8, 14),
        ("Berserker", Type.Boss, 120, 16, 2, 16),
        ("Knight", Type.Melee, 130, 14, 2, 10),
        ("Giant", Type.Boss, 200, 20, 3, 20),
    };

    //当前场景
    static string scene;
    //可点击的按钮
    static List<Button> buttons = new List<Button>();
    //屏幕上列出的面板、提示和星星
    static List<GameObject> shown = new List<GameObject>();
    public static GateManager gate;
    public static ButtonManager buttonManager;
    public static AudioSource music;
    static Button sound;
    static SelectGateUIManager levels;
    //场景装饰
    static Transform view, sign, windmill;
    static Material water, lava;

    /// <summary>
    /// Prints the screen once, then for each input line runs Do, prints its answer if there is one
    /// and prints the screen again; the loop ends when ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        // This has to come first: scene, buttons and shown are only filled in when the first frame
        // loads the Start scene.
        Start();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = Do(line);
            if (answer != null)
                Console.WriteLine(answer);
            Console.Write(Screen());
        }
    }

    //注册场景并加载开始界面
    public static void Start()
    {
        // LoadScene only marks index 0 as pending. The Frame below builds the scene through
        // BuildStart and then calls Awake, so without that frame the first screen would have no
        // scene and no button could be clicked.
        Engine.AddScene(0, "Start", BuildStart);
        Engine.AddScene(1, "Scene1", BuildScene1);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frame();
    }

    //执行一条命令, 返回要打印的一行或null
    public static string Do(string line)
    {
        // Runs of spaces are dropped, so "click   Fight" works, but the words are matched
        // case-sensitively.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 2 && word[0] == "click")
        {
            // Only a button that is active in the hierarchy counts, so one on a hidden panel is
            // refused. Where several buttons share a name, the first active one in creation order
            // is clicked.
            Button b = buttons.FirstOrDefault(x => x.gameObject.name == word[1] && x.gameObject.activeInHierarchy);
            if (b == null)
                return "No button " + word[1] + " is showing.";
            // The listeners run at once with click and overUI set, and the single frame at the end
            // of Do lets Update see that click before Frame clears it.
            Engine.Click(b);
        }
        else if (word.Length == 3 && word[0] == "tap" && float.TryParse(word[1], out float x) && float.TryParse(word[2], out float y))
            Engine.Click(x, y);
        else if (word.Length == 2 && word[0] == "key" && Enum.TryParse(word[1], out KeyCode key) && key != KeyCode.None)
            Engine.Press(key);
        else if (word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], out float seconds))
        {
            // Runs round(seconds / 0.02) frames, e.g. wait 1 runs 50 and wait 0 runs none; it
            // returns before the extra frame below.
            Engine.Run(seconds);
            return null;
        }
        else
            return "Unknown command: " + line + " (click NAME, tap X Y, key A|L|P, wait S)";
        // Exactly one frame follows a click, tap or key, because Frame clears the input at its end
        // and a later frame would no longer see it.
        Engine.Frame();
        return null;
    }

    public static string Screen()
    {
        var s = new StringBuilder("== " + scene + "\n");
        s.Append("Showing: " + string.Join(", ", shown.Where(g => g.activeInHierarchy).Select(g => g.name)) + "\n");
        if (scene != "Scene1")
            return s.ToString();
        // The budget is read back from the names of the two digit sprites, which BuildScene1 names
        // "0" to "9", so sprites 2 and 4 print 24; a digit with no sprite prints nothing.
        s.Append("Level " + gate.gateTip.text + "  budget " + gate.numberImage[0].sprite?.name + gate.numberImage[1].sprite?.name + "  music " + sound.image.sprite.name + "\n");
        // The windmill angle assumes a rotation about y alone, where y = sin(a/2) and w =
        // cos(a/2), so 2·atan2(y, w) gives a. For a = 90, y = w = 0.707, atan2 gives 45, doubled
        // 90; adding 360 before % 360 turns -90 into 270.
        s.Append("Scenery: sign " + (sign.rotation == view.rotation ? "faces the camera" : "turned away") + ", water " + water.mainTextureOffset + ", lava " + lava.mainTextureOffset
            + ", windmill " + ((2 * MathF.Atan2(windmill.rotation.y, windmill.rotation.w) * 180 / MathF.PI + 360) % 360).ToString("0") + " degrees\n");
        // Each level's mark prints its sprite name, or Current when the mark object itself is
        // inactive.
        if (levels.gameObject.activeInHierarchy)
            s.Append("Levels: " + string.Join(" ", levels.gate.Select(g => g.gameObject.activeSelf ? g.sprite?.name : "Current")) + "\n");
        // Prefabs and level templates are out of the scene, so only instantiated units are listed.
        // The state is the class name of the Animator's current behaviour, which is empty before
        // its first tick. An artillery unit is found by its own tag, not by its Shoot holder.
        foreach (GameObject u in GameObject.FindGameObjectsWithTag("Red").Concat(GameObject.FindGameObjectsWithTag("Blue")))
            s.Append("  " + u.name + " " + u.tag + " " + u.GetComponent<Animator>().state?.GetType().Name + " HP " + u.GetComponent<Monster>().monsterInfo.HP + " at " + u.transform.position + "\n");
        return s.ToString();
    }

    /// <summary>
    /// Every builder calls this first. By then the old scene's objects are already destroyed, so
    /// both lists are emptied; the other statics are simply overwritten by BuildScene1.
    /// </summary>
    static void Begin(string name)
    {
        scene = name;
        buttons.Clear();
        shown.Clear();
    }

    /// <summary>
    /// The new object registers itself in the current scene; a parent only links the transforms and
    /// leaves the position as it is.
    /// </summary>
    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// The Image goes on before the Button so that Button.image finds it, and every button is
    /// recorded so Do can click it by name.
    /// </summary>
    static Button MakeButton(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        buttons.Add(go.AddComponent<Button>());
        return buttons[buttons.Count - 1];
    }

    //隐藏并在屏幕上列出
    static GameObject Hidden(string name)
    {
        // An inactive root object, recorded in shown so Screen lists it as soon as something
        // activates it.
        GameObject go = Make(name, null);
        go.SetActive(false);
        shown.Add(go);
        return go;
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    static void BuildStart()
    {
        Begin("Start");
        // The Start button is buttons[0], because Begin has just emptied the list.
        Make("UI", null).AddComponent<UIClick>()._start = MakeButton("Start", null);
        shown.Add(buttons[0].gameObject);
    }

    /// <summary>
    /// All wiring is done before any Awake runs, because the scene loader calls Awake on every
    /// object only after this method returns.
    /// </summary>
    static void BuildScene1()
    {
        Begin("Scene1");
        Make("FileSave", null).AddComponent<FileSave>();
        GameObject camera = Make("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 30, 0);
        // 30 units above the origin, turned 90 degrees about x so it looks straight down.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        view = camera.transform;
        GameObject terrain = Make("Terrain", null);
        terrain.tag = "Terrain";
        // A 40 by 1 by 40 box centred at (20, -0.5, 20), so its top is y = 0 over x and z from 0
        // to 40.
        terrain.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        terrain.transform.position = new Vector3(20, -0.5f, 20);

        gate = Make("GateManager", null).AddComponent<GateManager>();
        buttonManager = Make("ButtonManager", null).AddComponent<ButtonManager>();
        GameStart start = Make("GameStart", null).AddComponent<GameStart>();
        GameObject musicObject = Make("Music", null);
        music = musicObject.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "Theme" };
        music.Play();
        AudioButtonClick audioButton = musicObject.AddComponent<AudioButtonClick>();
        audioButton.audioImage = new[] { Blank("On"), Blank("Off") };
        audioButton.audioButton = sound = MakeButton("Sound", null);
        sound.image.sprite = audioButton.audioImage[0];

        ButtonManager b = buttonManager;
        b.gateManager = gate.gameObject;
        b.costTip = Hidden("Cost tip").AddComponent<Text>();
        b.costTip.text = "Not enough cost";
        // One Fight button is shared by ButtonManager and GameStart, and it is listed so Screen
        // shows whether it is visible.
        b.fightStart = start.fightStart = MakeButton("Fight", null);
        shown.Add(b.fightStart.gameObject);
        start.buttonManager = b.gameObject;
        b.menuButton = MakeButton("Menu", null);
        b.panel = Hidden("Menu panel");
        b.returnGameButton = MakeButton("Resume", b.panel);
        b.selectGateButton = MakeButton("Levels", b.panel);
        b.vectorPanel = Hidden("Victory panel");
        b.nextGateButton = MakeButton("Next", b.vectorPanel);
        b.defeatPanel = Hidden("Defeat panel");
        // Reset and Home repeat across panels under one name, so the panel that is open decides
        // which one Do presses.
        b.resetGameButton = new[] { MakeButton("Reset", b.panel), MakeButton("Reset", b.defeatPanel) };
        b.returnStartUI = new[] { MakeButton("Home", b.panel), MakeButton("Home", b.vectorPanel), MakeButton("Home", b.defeatPanel) };
        b.selectPanel = Hidden("Level select");
        b.returnMenuButton = MakeButton("Back", b.selectPanel);
        levels = b.selectPanel.AddComponent<SelectGateUIManager>();
        levels.gateManager = gate.gameObject;
        levels.activeSprite = new[] { Blank("Cleared"), Blank("Locked") };
        for (int i = 0; i < 20; i++)
        {
            levels.gateButton[i] = MakeButton("Level" + (i + 1), b.selectPanel);
            levels.gate[i] = Make("Mark", levels.gateButton[i].gameObject).AddComponent<Image>();
        }
        b.button = new Button[9];
        b.prefab = new GameObject[9];
        b.starImage = new Image[9];
        // Engine.Prefab takes each red prefab out of the scene (for artillery, its whole holder),
        // so it is never updated or found by tag.
        for (int i = 0; i < 9; i++)
        {
            b.button[i] = MakeButton("Unit" + (i + 1), null);
            b.starImage[i] = Hidden("Star" + (i + 1)).AddComponent<Image>();
            b.prefab[i] = Engine.Prefab(Unit(i, "Red", new Vector3(0, 0, 0)));
        }

        gate.gateTip = Make("Level", null).AddComponent<Text>();
        gate.numberImage = new[] { Make("Digit1", null).AddComponent<Image>(), Make("Digit2", null).AddComponent<Image>() };
        gate.number = Enumerable.Range(0, 10).Select(n => Blank(n.ToString())).ToArray();
        gate.selectGateUIManager = b.selectPanel;
        gate.buttonManager = b.gameObject;
        gate.gateCost = new int[20];
        gate.gateMonster = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            //关卡: 预算递增, 蓝方兵种逐渐增多
            gate.gateCost[i] = 20 + 4 * i;
            // Level i + 1 holds i / 2 + 1 blue units at x = 34, spaced 3 apart in z, of kinds (i +
            // j) mod 9. Level 1 gets one Soldier at z 8 with budget 20; level 20 gets ten units
            // (Healer to Giant, then Soldier and Healer) from z 8 to 35 with budget 96.
            GameObject level = Make("Level " + (i + 1), null);
            for (int j = 0; j <= i / 2; j++)
                Unit((i + j) % 9, "Blue", new Vector3(34, 0, 8 + 3 * j)).transform.parent = level.transform;
            gate.gateMonster[i] = Engine.Prefab(level);
        }

        //场景装饰
        sign = Make("Sign", null).AddComponent<BillBoard>().transform;
        GameObject river = Make("Water", null);
        water = river.AddComponent<Renderer>().material;
        river.AddComponent<New_UVScroller>().speedx = 0.1f;
        GameObject pool = Make("Lava", null);
        lava = pool.AddComponent<Renderer>().material;
        pool.AddComponent<sylaro_UVScroller>().speedX = 0.2f;
        GameObject mill = Make("Windmill", null);
        mill.AddComponent<sylaro_rotate>().rotate_y = 45;
        windmill = mill.transform;
    }

    //兵种预制体; 炮兵放在标记为Shoot的父物体的第二个子物体上
    static GameObject Unit(int kind, string tag, Vector3 position)
    {
        // HP and maxHP both start at the row's hp, the enum is stored as a float, and every kind
        // gets the same attack time and special attack.
        var u = units[kind];
        GameObject go = Make(u.name, null);
        go.tag = tag;
        Monster m = go.AddComponent<Monster>();
        m.monsterInfo = new MonsterInfo { HP = u.hp, maxHP = u.hp, Attack = u.attack, Type = (float)u.type, attackDistance = u.distance, attackTime = 0.5f, cost = u.cost };
        m.specialAttack = new SpecialAttack { enemyAttack = 8, enemyAttackDistance = 4, ownAttack = 6, ownAttackDistance = 4 };
        m.attackClip = new AudioClip { name = u.name + " attack" };
        Animator animator = go.AddComponent<Animator>();
        // Each of the four states has length 1, with Idle added first, so the first Animator tick
        // enters Idle; the others are reached by the triggers ToRun, ToAttack and ToDeath.
        animator.AddState(new Idle(), 1);
        animator.AddState(new Run(), 1);
        animator.AddState(new Attack(), 1);
        animator.AddState(new Death(), 1);
        // With 0.02 s frames this moves 0.08 units a frame at time scale 1.
        go.AddComponent<NavMeshAgent>().speed = 4;
        go.AddComponent<AudioSource>();
        // The particles are children of the unit, so Instantiate copies them and points the copied
        // ParticleManager at the copies.
        go.AddComponent<ParticleManager>().particleArray = new[] { Make("Hit", go).AddComponent<ParticleSystem>(), Make("Flash", go).AddComponent<ParticleSystem>() };
        // Artillery is wrapped in a holder tagged Shoot whose children are Base and then the unit.
        // The holder is what gets positioned, and moving it moves the unit by the same amount,
        // e.g. both end up at (34, 0, 8).
        if (u.type == Type.Artillery)
        {
            GameObject holder = Make(u.name + " shoot", null);
            holder.tag = "Shoot";
            Make("Base", holder);
            go.transform.parent = holder.transform;
            go = holder;
        }
        go.transform.position = position;
        return go;
    }
}
