// Plays the game through the example.
using UnityEngine;
using Xunit;
using static Example;

public class GameTests {
  // each test starts in a new game
  public GameTests() {
    // Rebuilding replaces the scene, so no object carries over from an earlier test.
    BuildScene();
    Play("new");
  }

  // the only asteroid, at rest
  private static void OnlyAsteroidAt(float x, float y, int size = 3) {
    foreach(var asteroid in GameObject.FindGameObjectsWithTag("Asteroid")) {
      Object.Destroy(asteroid);
    }
    Object.Instantiate(Find<GameLogic>("GameLogic").asteroidPrefab, new(x, y), new()).GetComponent<Asteroid>().size = size;
  }

  [Fact]
  public void OpenStopsTimeUnderTheMenu() {
    BuildScene();
    Assert.True(Time.timeScale == 0 && GameObject.Find("Menu"));
    // With no game running, Pause leaves the status at NoGame.
    Assert.StartsWith("NoGame", Play("Pause"));
  }

  [Fact]
  public void NewGameRestoresTheFightersOnTheirStarts() {
    Play("VerticalB=1 FireB 10");
    Find<Fighter>("FighterB").Hurt(10);
    Play("new");
    Assert.Matches(@"^Running """" \| A \(-8.0, 0.0\) 180 1.00 \| B \(8.0, 0.0\) 0 1.00 \| asteroids 3 3( 3)? \| bullets 0$", Play("1"));
  }

  [Fact]
  public void PauseAndResume() {
    Assert.StartsWith("Paused", Play("Pause"));
    Assert.True(Time.timeScale == 0 && GameObject.Find("Menu"));
    Assert.StartsWith("Running", Play("resume"));
    Assert.True(Time.timeScale == 1 && !GameObject.Find("Menu"));
  }

  [Fact]
  public void ThrustAndTurnOnlyWhileRunning() {
    // B's 324 is an angle of −36 wrapped into 0–360 by eulerAngles.
    Assert.Matches(@"A \(-8.0, -0.1\) 180 .* B \(8.0, 0.0\) 324 ", Play("VerticalA=1 HorizontalB=1 10"));
    // While paused, the same input changes nothing, so the status matches the one before it.
    Assert.Equal(Play("Pause"), Play("VerticalA=1 HorizontalB=1 10"));
  }

  [Fact]
  public void FireFromTheNoseForTheBulletsLifetime() {
    Play("Pause");
    Assert.EndsWith("bullets 0", Play("FireB"));
    Play("resume");
    Play("FireB");
    var bullet = GameObject.FindGameObjectWithTag("Bullet").transform;
    // FighterB starts at (8, 0) with angle 0, so its nose points straight up.
    Assert.Equal(new Vector3(8, 1), bullet.position);
    Play("10");
    Assert.True(bullet.position.x == 8 && bullet.position.y > 2.9);
    // After 1 + 10 + 45 = 56 frames, or 1.12 s at 0.02 s a frame, the bullet has outlived the
    // lifeTime of 1 set in BuildScene.
    Assert.EndsWith("bullets 0", Play("45"));
  }

  [Fact]
  public void AShotAsteroidSplitsUntilSizeOne() {
    OnlyAsteroidAt(8, 6);
    Assert.EndsWith("asteroids 2 2 | bullets 0", Play("FireB 30"));
    // A size-2 piece has scale 4, half of the prefab's 8.
    Assert.Equal(4, GameObject.FindGameObjectWithTag("Asteroid").transform.localScale.x);
    OnlyAsteroidAt(8, 6, 1);
    // Size 1 leaves no asteroid, so the join is empty and two spaces remain.
    Assert.EndsWith("asteroids  | bullets 0", Play("FireB 30"));
  }

  [Fact]
  public void BulletAndAsteroidDamage() {
    Find<Transform>("FighterA").position = new(8, 5);
    // FighterA is moved into the line of fire above B.
    Assert.Contains("A (8.0, 5.0) 180 0.90", Play("FireB 30"));
    OnlyAsteroidAt(8, 9);
    Assert.Contains("A (8.0, 5.0) 180 0.81", Play("30"));
  }

  [Fact]
  public void GameOverWithAWinnerOrADraw() {
    Play("Pause");
    // The damage is dealt while paused, so the result shows only on resume.
    Find<Fighter>("FighterA").Hurt(100);
    Assert.StartsWith(@"NoGame ""B has won! \o/""", Play("resume"));
    Assert.True(Time.timeScale == 0 && GameObject.Find("Menu"));
    Find<Fighter>("FighterB").Hurt(100);
    Play("Pause");
    Assert.StartsWith(@"NoGame ""It is a draw!""", Play("resume"));
  }
}
