/*
 * Plays the game's scenes on the stub engine at a fixed 0.05 s per frame and checks what the
 * scripts leave behind. Load registers the scene builders and plays the frame that builds a scene;
 * Run, Press and Click then advance frames, standing in for the player by setting Input fields or
 * calling a button's handler. Some script fields, such as those of KeysToShow, are static, so each
 * test begins with Load and reads results through Find, tags and those static fields. NextKey and
 * TwoKeys play frames, or replay the scene, until the keys a test needs have shown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, since the engine's state is static and must not be shared by parallel runs.
public class GameTests
{
    //Methods
    private static void Load(int index){
        // Registering here lets a test run alone; this frame ends by clearing the old scene and
        // building the new one, whose Start calls run in the next frame.
        Program.Register();
        SceneManager.LoadScene(index);
        Engine.Frame(0.05f);
        // A key of the scene left behind may have timed out in that last frame.
        KeysToShow.youWrong = false;
    }

    private static void Run(float seconds){
        // 20 frames per game second, e.g. 2.8 s is 56 frames and 0.1 s is 2.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 20); i++){
            Engine.Frame(0.05f);
        }
    }

    // A key goes down in one frame and is still held in the next, which shows what it did.
    private static void Press(string key){
        Input.anyKey = Input.anyKeyDown = true;
        Input.inputString = key;
        Engine.Frame(0.05f);
        Input.anyKeyDown = false;
        Input.inputString = "";
        Engine.Frame(0.05f);
        Input.anyKey = false;
    }

    private static void Click(string button){
        // Find sees only active objects, so a button under a hidden panel gives a null reference;
        // the frame after lets a requested scene load.
        GameObject.Find(button).GetComponent<Button>().onClick();
        Engine.Frame(0.05f);
    }

    private static GameObject[] Keys(){
        return GameObject.FindGameObjectsWithTag("KeysTag");
    }

    private static GameObject NextKey(){
        // No frame limit: waits for as long as no live KeysTag object exists.
        while(Keys().Length == 0){
            Engine.Frame(0.05f);
        }
        return Keys()[0];
    }

    // Plays the game again until a second key shows beside the first, with another letter, while
    // the first has a few frames left.
    private static GameObject[] TwoKeys(){
        do {
            Load(2);
            NextKey();
            // 56 frames after the first key shows; each time the layout is wrong, the scene is
            // replayed from scratch.
            Run(2.8f);
        } while(Keys().Length < 2 || Letter(Keys()[0]) == Letter(Keys()[1]));
        return Keys();
    }

    private static string Letter(GameObject key){
        return key.name.Replace("(Clone)", "");
    }

    private static string Shown(string name){
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    private static Transform Indios(){
        return GameObject.Find("Indios").transform;
    }

    private static void KillAllIndios(){
        // Destroy with no delay removes them at the end of the next frame; the 100 frames after
        // give the game time to react to an empty Indios.
        Indios().children.ToList().ForEach(t => Object.Destroy(t.gameObject));
        Run(5);
    }

    [Fact]
    public void MenuShowsAndHidesCreditsAndPlays(){
        Load(0);
        Click("Credits");
        // Back is a child of the hidden credits screen, so Find returns it only while Credits has
        // shown it.
        Assert.NotNull(GameObject.Find("Back"));
        Click("Back");
        Assert.Null(GameObject.Find("Back"));
        Click("Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AnyKeyOnTheIntroStartsTheGameOnly(){
        Load(1);
        Press("x");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        GameObject score = GameObject.Find("Score");
        Press("x");
        // The stub's == counts a destroyed object as null, so this fails if the second key
        // reloaded the scene.
        Assert.False(score == null);
    }

    [Fact]
    public void HitRemovesTheKeyScoresAndRaisesTheWater(){
        Load(2);
        GameObject key = NextKey();
        Transform water = GameObject.Find("WaterPlane").transform;
        float y = water.position.y;
        Press(Letter(key));
        Assert.True(key == null);
        // One hit adds 2% to the score and raises the water 0.3, compared to three decimal places.
        Assert.Equal("Score: 2%", Shown("Score"));
        Assert.Equal(y + 0.3f, water.position.y, 3);
        Run(3.5f);
        Assert.False(Indios().GetChild(0).GetComponent<Animator>().GetBool("GO"));

        // Hitting the key that is not in slot one removes it, leaves slot one taken and slot two
        // free, and collapses no Indio.
        Press(Letter(TwoKeys().First(k => k != KeysToShow.keyInGameOne)));
        Assert.Single(Keys());
        Assert.True(KeysToShow.busyOne);
        Assert.False(KeysToShow.busyTwo);
        Assert.DoesNotContain(Indios().children, t => t.GetComponent<Animator>().GetBool("GO"));
    }

    [Fact]
    public void WrongLetterCollapsesTheFirstIndio(){
        Load(2);
        NextKey();
        Transform first = Indios().GetChild(0);
        Transform second = Indios().GetChild(1);
        // A digit matches no key, so each press is a miss: the first collapses child 0, the second
        // child 1, and the first is gone between 3.8 and 4 s later.
        Press("1");
        Assert.True(first.GetComponent<Animator>().GetBool("GO"));
        Assert.False(second.GetComponent<Animator>().GetBool("GO"));
        Press("2");
        Assert.True(second.GetComponent<Animator>().GetBool("GO"));
        Run(3.8f);
        Assert.False(first == null);
        Run(0.2f);
        Assert.True(first == null);
    }

    [Fact]
    public void KeyLeftAloneTimesOutAndCostsAnIndio(){
        Load(2);
        GameObject key = NextKey();
        Transform first = Indios().GetChild(0);
        Transform second = Indios().GetChild(1);
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Run(3.2f);
        Assert.True(key == null);
        Assert.True(first.GetComponent<Animator>().GetBool("GO"));
        Assert.Contains("W: 1", log.ToString());
        NextKey();
        Press("1");
        Assert.True(second.GetComponent<Animator>().GetBool("GO"));

        // The key in slot two times out while a newer key holds slot one.
        GameObject two;
        do {
            // Retries until the slot-two key is still there once the slot-one key is hit and a
            // newer key fills slot one.
            two = TwoKeys().First(k => k != KeysToShow.keyInGameOne);
            Press(Letter(KeysToShow.keyInGameOne));
            while(two != null && Keys().Length < 2){
                Engine.Frame(0.05f);
            }
        } while(two == null);
        while(two != null){
            Engine.Frame(0.05f);
        }
        Assert.True(KeysToShow.busyOne);
    }

    [Fact]
    public void GameEndsWhenNoIndioIsLeftOrTheCacimbaIsFull(){
        Load(2);
        Press(Letter(NextKey()));
        KillAllIndios();
        Assert.Equal("Game Over", Shown("ResultText"));
        Assert.Equal("A cacimba atingiu apenas 2% de sua capacidade total.", Shown("TextEnd"));
        Assert.Empty(Keys());
        Run(5);
        Assert.Empty(Keys());
        KeysToShow.percentageTotalWeir = 76;
        Run(0.1f);
        Assert.Equal("Parabéns!!", Shown("ResultText"));

        Load(2);
        KeysToShow.percentageTotalWeir = 98;
        Press(Letter(NextKey()));
        Assert.Equal("Parabéns!!", Shown("ResultText"));
        Assert.Equal("A cacimba atingiu 100% de sua capacidade total.", Shown("TextEnd"));
    }

    [Fact]
    public void RestartReloadsTheGameAndMenuGoesBack(){
        Load(2);
        Press(Letter(NextKey()));
        KillAllIndios();
        Click("Restart");
        // One more frame runs the rebuilt scene's Start calls before the score text is read.
        Engine.Frame(0.05f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Score: 0%", Shown("Score"));
        Assert.Equal(5, Indios().childCount);
        KillAllIndios();
        Click("Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DryTreeTurnsGreenPastTwentyPercent(){
        Load(2);
        // At 20% nothing turns green in 2.1 s; at 22% one tree does: one copy under GreenTrees,
        // and GreenManager keeps two of its three children.
        KeysToShow.percentageTotalWeir = 20;
        Run(2.1f);
        Assert.Equal(0, GameObject.Find("GreenTrees").transform.childCount);
        KeysToShow.percentageTotalWeir = 22;
        Run(2.1f);
        Assert.Equal(1, GameObject.Find("GreenTrees").transform.childCount);
        Assert.Equal(2, GameObject.Find("GreenManager").transform.childCount);
    }

    [Fact]
    public void IndiosWalkFromWaypointToWaypointAndLoop(){
        Load(2);
        NavMeshAgent agent = Indios().GetChild(4).GetComponent<NavMeshAgent>();
        Transform[] points = agent.GetComponent<NavMeshManager>().points;
        List<Vector3> seen = new List<Vector3>();
        // 300 frames is 15 s; each change of destination is recorded once, and the first ten must
        // be Point1 to Point8, then Point and Point1 again.
        for (int i = 0; i < 300; i++){
            Engine.Frame(0.05f);
            if(seen.Count == 0 || !seen.Last().Equals(agent.destination)){
                seen.Add(agent.destination);
            }
        }
        Assert.Equal(points.Skip(1).Append(points[0]).Append(points[1]).Select(p => p.position), seen.Take(10));
    }

    [Fact]
    public void IntroRainsAndItsWaterRises(){
        Load(1);
        Transform water = GameObject.Find("Water").transform;
        float y = water.position.y;
        Run(1);
        Assert.Equal(100, GameObject.Find("Rain").GetComponent<ParticleSystem>().emissionRate);
        Assert.Equal(y + 0.1f, water.position.y, 3);
    }

    [Fact]
    public void DieCollapsesAndRemovesTheFirstIndio(){
        Load(2);
        Transform first = Indios().GetChild(0);
        // Die is called directly, with no key; the first child collapses at once and is removed
        // within 2.6 s, leaving four.
        GameObject.Find("IndiosManager").GetComponent<IndiosManager>().Die();
        Assert.True(first.GetComponent<Animator>().GetBool("GO"));
        Run(2.6f);
        Assert.True(first == null);
        Assert.Equal(4, Indios().childCount);
    }

    [Fact]
    public void PracticeScoresAHitAndEndsOnTheThirdMiss(){
        Load(3);
        while(Keys().Length < 2 || Letter(Keys()[0]) == Letter(Keys()[1])){
            Engine.Frame(0.05f);
        }
        Press(Letter(Keys()[0]));
        Assert.Equal("Score: 1%", Shown("Score"));
        // Digits never match, so these are three misses; only the third sets gameOverShow, after
        // which no key is left or spawns in the next 6 s.
        Press("1");
        Press("1");
        Assert.False(ChangeTheKey.gameOverShow);
        Press("1");
        Run(3.1f);
        Assert.Empty(Keys());
        Run(3);
        Assert.Empty(Keys());
        Load(3);
        Engine.Frame(0.05f);
        Assert.Equal("Score: 0%", Shown("Score"));
    }

    [Fact]
    public void PracticeSpawnPointMovesForTheNextKey(){
        Load(3);
        GameObject first = NextKey();
        Engine.Frame(0.05f);
        // Once the first key has spawned, the spawn point moves to a new spot inside x -7 to 7 and
        // y -4 to 4, where the next key then appears.
        Vector3 spot = GameObject.Find("SpawnPoint").transform.position;
        Assert.False(spot.Equals(first.transform.position));
        Assert.InRange(spot.x, -7, 7);
        Assert.InRange(spot.y, -4, 4);
        while(Keys().All(k => k == first)){
            Engine.Frame(0.05f);
        }
        Assert.Equal(spot, Keys().First(k => k != first).transform.position);
    }
}
