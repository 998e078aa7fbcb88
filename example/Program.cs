// Does the Unity engine's part: builds the game's four scenes in code from the real scripts, with
// placeholder objects and no art, and plays frames in real time, about 20 a second. A typed line is a
// click on the shown button of that name, else each of its characters is a key press.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
    //Methods
    public static void Main(string[] args){
        // Register must run first: LoadScene only marks the scene, and the first Engine.Frame
        // clears the old objects and runs the builder for that index.
        Register();
        // An optional first argument is the start scene's build index, e.g. 2 starts straight in
        // the game.
        SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // ReadLine blocks, so a separate thread feeds lines while frames keep playing;
        // CompleteAdding at end of input lets the loop end once the queued keys are sent.
        new Thread(() => {
            for (string line; (line = Console.ReadLine()) != null;){
                lines.Add(line);
            }
            lines.CompleteAdding();
        }).Start();
        Queue<char> keys = new Queue<char>();
        string shown = "";
        // The 50 ms sleep matches the 0.05 s each frame advances, which gives about real-time
        // play.
        while(!lines.IsCompleted || keys.Count > 0){
            Thread.Sleep(50);
            // A new line is taken only after the previous line's characters are all pressed, so
            // keys and clicks keep their typed order.
            if(keys.Count == 0 && lines.TryTake(out string line)){
                // Only buttons active in the hierarchy are found, so typing Back before Credits
                // has shown it presses its letters as keys instead.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == line);
                if(button != null){
                    // A click also counts as any key and the left mouse button for that one frame.
                    Input.anyKey = Input.anyKeyDown = Input.mouseButtons[0] = true;
                    button.onClick();
                } else {
                    line.ToList().ForEach(keys.Enqueue);
                }
            }
            // At most one queued character per frame, down only in that frame since the flags are
            // cleared after it: typing "ab" presses a, then b in the next frame.
            if(!Input.anyKey && keys.Count > 0){
                Input.anyKey = Input.anyKeyDown = true;
                Input.inputString = keys.Dequeue().ToString();
            }
            Engine.Frame(0.05f);
            Input.anyKey = Input.anyKeyDown = Input.mouseButtons[0] = false;
            Input.inputString = "";
            // Status line: scene index, each live Text, each live button name in brackets, _ or i
            // per Animator by its GO flag, and each live key's letter; the menu gives "[0] [Play]
            // [Credits]".
            string scene = "[" + SceneManager.GetActiveScene().buildIndex + "]"
                + string.Concat(UnityEngine.Object.FindObjectsOfType<Text>().Select(t => " " + t.text))
                + string.Concat(UnityEngine.Object.FindObjectsOfType<Button>().Select(b => " [" + b.name + "]"))
                + string.Concat(UnityEngine.Object.FindObjectsOfType<Animator>().Select(a => a.GetBool("GO") ? " _" : " i"))
                + string.Concat(GameObject.FindGameObjectsWithTag("KeysTag").Select(k => " <" + k.name.Replace("(Clone)", "") + ">"));
            // Printed only on change, so idle frames add no output.
            if(scene != shown){
                Console.WriteLine(shown = scene);
            }
        }
    }

    public static void Register(){
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Intro;
        Engine.scenes[2] = Game;
        Engine.scenes[3] = Practice;
    }

    private static void Menu(){
        // The credits screen exists before Back so Back can be its child; hiding the screen last
        // hides Back with it.
        MenuScript menu = new GameObject("MenuScript").AddComponent<MenuScript>();
        menu.creditsScreen = new GameObject("CreditsScreen");
        AddButton("Play", null, menu.PlayGame);
        AddButton("Credits", null, menu.Credits);
        AddButton("Back", menu.creditsScreen.transform, menu.BackMenu);
        menu.creditsScreen.SetActive(false);
    }

    private static void Intro(){
        new GameObject("ButtonsManager").AddComponent<ButtonsManager>();
        GameObject rain = new GameObject("Rain");
        rain.AddComponent<ParticleSystem>();
        rain.AddComponent<RainManager>();
        new GameObject("Water").AddComponent<WeirWater>();
    }

    private static void Game(){
        // Nine waypoints 4 units apart around a loop: (0,0), (4,0), (8,0), (8,4), (8,8), (4,8),
        // (0,8), (-4,8), (-4,4).
        float[] x = { 0, 4, 8, 8, 8, 4, 0, -4, -4 };
        float[] y = { 0, 0, 0, 4, 8, 8, 8, 8, 4 };
        Transform[] points = new Transform[9];
        for (int i = 0; i < 9; i++){
            // Each tag equals its name (Point, Point1 to Point8); the Collider makes the stub
            // agent call OnTriggerEnter once it is within 0.5 of the point.
            points[i] = Make(i == 0 ? "Point" : "Point" + i, x[i], y[i], null).transform;
            points[i].gameObject.tag = points[i].name;
            points[i].gameObject.AddComponent<Collider>();
        }
        Transform indios = new GameObject("Indios").transform;
        // Five Indios start together at the origin under Indios, and all share the one points
        // array.
        for (int i = 0; i < 5; i++){
            GameObject indio = Make("Indio" + i, 0, 0, indios);
            indio.tag = "Indios";
            indio.AddComponent<Animator>();
            indio.AddComponent<NavMeshAgent>();
            indio.AddComponent<NavMeshManager>().points = points;
        }
        KeysToShow keys = new GameObject("KeysToShow").AddComponent<KeysToShow>();
        keys.keys = KeyPrefabs();
        keys.instanPositionOne = Make("SpawnOne", -2, -3, null).transform;
        keys.instanPositionTwo = Make("SpawnTwo", 2, -3, null).transform;
        keys.scoreText = new GameObject("Score").AddComponent<Text>();
        keys.father = indios;
        keys.waterPlane = Make("WaterPlane", 2, 2, null);
        // ButtonsManager exists before Restart and Menu, whose handlers are its methods; the panel
        // is hidden only after both are under it.
        ButtonsManager buttons = new GameObject("ButtonsManager").AddComponent<ButtonsManager>();
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.panelOfGameOver = new GameObject("PanelOfGameOver");
        game.resultText = Make("ResultText", 0, 0, game.panelOfGameOver.transform).AddComponent<Text>();
        game.textEnd = Make("TextEnd", 0, 0, game.panelOfGameOver.transform).AddComponent<Text>();
        AddButton("Restart", game.panelOfGameOver.transform, buttons.RestartTheScene);
        AddButton("Menu", game.panelOfGameOver.transform, buttons.MenuBack);
        game.panelOfGameOver.SetActive(false);
        GreenManager green = new GameObject("GreenManager").AddComponent<GreenManager>();
        for (int i = 0; i < 3; i++){
            Make("DryTree" + i, 12, 3 * i, green.transform).tag = "DryTree";
        }
        green.newTree = Prefab("GreenTree", "Untagged");
        green.fatherOfTree = new GameObject("GreenTrees").transform;
        new GameObject("IndiosManager").AddComponent<IndiosManager>().father = indios;
        new GameObject("ADDALL").AddComponent<ADDALL>();
        new GameObject("KeyManager").AddComponent<KeyManager>();
    }

    private static void Practice(){
        ChangeTheKey practice = new GameObject("ChangeTheKey").AddComponent<ChangeTheKey>();
        practice.keys = KeyPrefabs();
        practice.scoreText = new GameObject("Score").AddComponent<Text>();
        practice.instanPosition = new GameObject("SpawnPoint").transform;
        practice.instanPosition.gameObject.AddComponent<NewPlaceIns>();
    }

    private static GameObject Make(string name, float x, float y, Transform parent){
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, 0);
        obj.transform.parent = parent;
        return obj;
    }

    private static void AddButton(string name, Transform parent, Action click){
        // onClick is assigned, not added to, so each button runs just this handler.
        Make(name, 0, 0, parent).AddComponent<Button>().onClick = click;
    }

    // A prefab is kept out of the scene, so only its copies are updated and found.
    private static GameObject Prefab(string name, string tag){
        GameObject prefab = new GameObject(name);
        prefab.tag = tag;
        Engine.objects.Remove(prefab);
        return prefab;
    }

    private static List<GameObject> KeyPrefabs(){
        List<GameObject> keys = new List<GameObject>();
        for (char c = 'a'; c <= 'z'; c++){
            GameObject key = Prefab(c.ToString(), "KeysTag");
            // Attach calls Awake even out of the scene, so KeyScript's Awake, if it has one, runs
            // on each prefab too.
            key.AddComponent<KeyScript>();
            keys.Add(key);
        }
        return keys;
    }
}
