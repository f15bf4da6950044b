// Plays Unity's part: the scene, the frame loop, typed input, a status line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from console input. BuildScene lays out the prefabs, the game logic, two
/// fighters with health bars, the menu, the resume button, the status text and empty start markers,
/// then runs one frame. Main passes each input line to Play and prints what it returns. Play turns
/// a line into a New Game or Resume click, or into pressed buttons and held axes run over some
/// frames, then reads the state back from the scene. Every lookup goes by the name and tag that
/// Make gives.
/// </summary>
public static class Example {
  public static void Main() {
    BuildScene();
    // The first line is "0", a count of zero frames, so the status of the freshly built scene is
    // printed before any input; the loop ends when ReadLine returns null.
    for(string line = "0"; line != null; line = Console.ReadLine()) {
      Console.WriteLine(Play(line));
    }
  }

  public static void BuildScene() {
    var asteroid = Make("Asteroid", 0, 0, 8);
    asteroid.AddComponent<Asteroid>();
    var bullet = Make("Bullet", 0, 0, 0.2f).AddComponent<Bullet>();
    bullet.lifeTime = 1;
    bullet.GetComponent<Collider2D>().isTrigger = true;
    // This also drops every object left from an earlier BuildScene, which the tests rely on when
    // they rebuild.
    PlayerLoop.scene.Clear(); // prefabs are not in the scene
    Make("GameLogic").AddComponent<GameLogic>().asteroidPrefab = asteroid;
    foreach(var id in new[] { "A", "B" }) {
      var fighter = Make("Fighter" + id, 0, 0, 1).AddComponent<Fighter>();
      (fighter.thrusterAxisName, fighter.turnAxisName, fighter.fireAxisName) = ("Vertical" + id, "Horizontal" + id, "Fire" + id);
      (fighter.healthBarName, fighter.bulletPrefab) = ("HealthBar" + id, bullet);
      (fighter.thrusterPower, fighter.turnPower, fighter.bulletFireSpeed) = (5, 180, 10);
      Make("HealthBar" + id).AddComponent<Image>();
    }
    Make("Menu");
    Make("ResumeButton").AddComponent<Button>().interactable = false;
    Make("StatusText").AddComponent<Text>();
    Make("StartA", -8, 0);
    Make("StartB", 8, 0);
    for(int i = 0; i < 4; ++i) {
      Make("StartAsteroid", 0, i * 8 - 12);
    }
    // Runs Start on every script before any input arrives.
    PlayerLoop.Frame();
  }

  // a click, or buttons pressed on the first frame and axes held; then the status
  public static string Play(string line) {
    var words = line.Split(' ');
    var gameLogic = Find<GameLogic>("GameLogic");
    // "FireB 30" gives 30 frames; a line whose last word is not a number, such as "FireB", runs
    // one frame.
    bool counted = int.TryParse(words.LastOrDefault(), out int frames);
    if(line == "new") {
      gameLogic.NewGame();
    } else if(line == "resume" && Find<Button>("ResumeButton").interactable) {
      gameLogic.ResumeGame();
    } else if(line != "resume") {
      foreach(var word in words.SkipLast(counted ? 1 : 0)) {
        var axis = word.Split('=');
        if(axis.Length == 2) {
          Input.axes[axis[0]] = float.Parse(axis[1]);
        } else {
          Input.buttonsDown.Add(word);
        }
      }
      for(int i = 0; i < (counted ? frames : 1); ++i) {
        PlayerLoop.Frame();
        // Buttons count as pressed on the first frame only, while axes stay held until the last
        // frame.
        Input.buttonsDown.Clear();
      }
      Input.axes.Clear();
    }
    var status = $"{gameLogic.status} \"{Find<Text>("StatusText").text}\"";
    foreach(var id in new[] { "A", "B" }) {
      var transform = Find<Transform>("Fighter" + id);
      status += $" | {id} ({transform.position.x:0.0}, {transform.position.y:0.0}) {transform.rotation.eulerAngles.z:0} {Find<Image>("HealthBar" + id).fillAmount:0.00}";
    }
    var asteroids = GameObject.FindGameObjectsWithTag("Asteroid").Select(a => a.GetComponent<Asteroid>().size);
    return status + $" | asteroids {string.Join(" ", asteroids)} | bullets {GameObject.FindGameObjectsWithTag("Bullet").Length}";
  }

  public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

  // tagged with its name; with a body where it has a scale
  private static GameObject Make(string name, float x = 0, float y = 0, float scale = 0) {
    var gameObject = new GameObject(name) { tag = name };
    gameObject.transform.position = new(x, y);
    // With the default scale of 0 the object has no body, as for the start markers. The collision
    // radius is half the scale: 4 for an asteroid, 0.5 for a fighter, 0.1 for a bullet.
    if(scale > 0) {
      gameObject.transform.localScale = new(scale, scale, 1);
      gameObject.AddComponent<Rigidbody2D>();
      gameObject.AddComponent<Collider2D>();
    }
    return gameObject;
  }
}
