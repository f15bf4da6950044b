/*
 * Central controller for round state, the pause menu and asteroid spawning. Start finds the
 * fighters, UI and tagged spawn points and freezes time. NewGame resets the fighters, clears
 * bullets and asteroids, spawns new asteroids and resumes. Bullets, asteroids and fighters report
 * hits and deaths here, and GameOver ends the round by freezing time and showing the menu with
 * Resume disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour {
  public enum Status {
      NoGame,
      Paused,
      Running
  };

  public Status status = Status.NoGame;
  public GameObject asteroidPrefab;

  private Fighter fighterA;
  private Fighter fighterB;
  private GameObject startA;
  private GameObject startB;
  private GameObject[] asteroidStarts;
  private GameObject menu;  
  private Button resumeButton;
  private Text statusText;

  private void Start() {
    fighterA = GameObject.Find("FighterA").GetComponent<Fighter>();
    fighterB = GameObject.Find("FighterB").GetComponent<Fighter>();
    menu = GameObject.Find("Menu");
    resumeButton = GameObject.Find("ResumeButton").GetComponent<Button>();
    statusText = GameObject.Find("StatusText").GetComponent<Text>();
    startA = GameObject.FindGameObjectWithTag("StartA");
    startB = GameObject.FindGameObjectWithTag("StartB");
    asteroidStarts = GameObject.FindGameObjectsWithTag("StartAsteroid");
    // Nothing moves until NewGame or ResumeGame sets timeScale back to 1.
    Time.timeScale = 0;
  }

  private void Update() {
    // Pause is ignored between rounds; pressing it while already paused keeps the game paused.
    if(status != Status.NoGame && Input.GetButtonDown("Pause")) {
      PauseGame();
    }
  }

  public void NewGame() {
    fighterA.Restore();
    fighterB.Restore();
    fighterA.transform.position = startA.transform.position;
    fighterB.transform.position = startB.transform.position;
    // A is turned 180 degrees to face down, while B keeps the identity rotation and faces up.
    fighterA.transform.rotation = Quaternion.Euler(0, 0, 180);
    fighterB.transform.rotation = new Quaternion();
    statusText.text = string.Empty;

    // remove bullets and asteroids
    GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
    foreach(var bullet in bullets) {
      Destroy(bullet);
    }
    GameObject[] asteroids = GameObject.FindGameObjectsWithTag("Asteroid");
    foreach(var asteroid in asteroids) {
      Destroy(asteroid);
    }

    // add asteroids
    int numAsteroids = Random.Range(asteroidStarts.Length / 2, asteroidStarts.Length);
    for(int i = 0; i < numAsteroids; ++i) {
        var start = asteroidStarts[i].transform;
        var asteroidGO = Instantiate(asteroidPrefab, start.position, new Quaternion());
        var body = asteroidGO.GetComponent<Rigidbody2D>();
        float speed = Random.Range(0.1f, 1.0f);
        float angle = Random.Range(0f, 360f);
        // Rotating the unit x vector by a random angle gives a random direction at a speed from
        // 0.1 to 1.
        body.velocity = Quaternion.Euler(0, 0, angle) * new Vector3(1, 0) * speed;
    }

    ResumeGame();
  }

  public void PauseGame() {
    Time.timeScale = 0;
    status = Status.Paused;
    resumeButton.interactable = true;
    menu.SetActive(true);
  }

  public void ResumeGame() {
    Time.timeScale = 1;
    status = Status.Running;
    menu.SetActive(false);
  }

  public void OnShot(GameObject target, float strength) {
    var fighter = target.GetComponent<Fighter>();
    // A target may carry both components; each one present is hurt.
    if(fighter) {
      fighter.Hurt(strength);
    }

    var asteroid = target.GetComponent<Asteroid>();
    if(asteroid) {
      asteroid.Hurt(strength);
    }
  }

  public void OnAsteroidCollision(GameObject target, int size) {
    var fighter = target.GetComponent<Fighter>();
    if(fighter) {
      // Damage grows with asteroid size: a size-3 asteroid deals 9 and a size-1 asteroid deals 3.
      fighter.Hurt(3 * size);
    }
  }

  public void OnShipDestruction(Fighter fighter) {
    GameOver();
  }

  private void GameOver() {
    // Runs once a fighter's health reaches 0; if both are at 0, the result is a draw.
    if(fighterA.IsAlive) {
      Debug.Log("A is the winner!");
      statusText.text = "A has won! \\o/";
    } else if(fighterB.IsAlive) {
      Debug.Log("B is the winner!");
      statusText.text = "B has won! \\o/";
    } else {
      Debug.Log("It's a draw!");
      statusText.text = "It is a draw!";
    }
    status = Status.NoGame;
    Time.timeScale = 0;
    menu.SetActive(true);
    // Resume is disabled, so only a new game can follow a finished round.
    resumeButton.interactable = false;
  }
}
