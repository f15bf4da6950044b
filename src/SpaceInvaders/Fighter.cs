/*
 * Player-controlled ship with its own input axis names, bullet firing, and health shown as the
 * fill of a UI Image. Update handles fire presses and FixedUpdate applies thrust and turning, both
 * only while the ship is alive and GameLogic reports Running. Damage goes through Hurt, which
 * tells GameLogic when health reaches zero, and Restore resets motion and health for a new round.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fighter : MonoBehaviour {
  // axisname according to editor
  public string thrusterAxisName = "Vertical";
  public string turnAxisName = "Horizontal";
  public string fireAxisName = "Fire";
  public string healthBarName = "HealthBar";
  // forces
  public float thrusterPower = 1;
  public float turnPower = 1;
  public float bulletFireSpeed = 1;
  private Rigidbody2D body;
  public Bullet bulletPrefab;
  private GameLogic gameLogic;
  private Image healthBar;
  private float maxHealth = 100;
  private float health = 100;

  public bool IsAlive {
      get { return (health > 0);  }
  }

  public float HealthPercent {
      get { return health / maxHealth; }
  }

  public void Restore() {
    body.velocity = new Vector2();
    body.angularVelocity = 0;
    health = maxHealth;
    healthBar.fillAmount = HealthPercent;
  }

  public void Hurt(float damage) {
    // Health is clamped at 0, so the bar never goes negative; any hit at 0, including a repeated
    // one, reports destruction again.
    health = Mathf.Max(health - damage, 0);
    healthBar.fillAmount = HealthPercent;
    if(health <= 0) {
      gameLogic.OnShipDestruction(this);
    }
  }

  private void Shoot() {
    // The bullet spawns one unit ahead along the ship's up axis and is given a fixed damage of 10.
    var bullet = Instantiate(bulletPrefab, transform.position + transform.up, new Quaternion());
    bullet.Shoot(transform.up * bulletFireSpeed, 10);
  }

  void Start() {
    gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
    body = GetComponent<Rigidbody2D>();
    healthBar = GameObject.Find(healthBarName).GetComponent<Image>();
  }

  void Update() {
    if(IsAlive && gameLogic.status == GameLogic.Status.Running) {
      if(Input.GetButtonDown(fireAxisName)) {
        Shoot();
      }
    }
  }

  void FixedUpdate() {
    if(IsAlive && gameLogic.status == GameLogic.Status.Running) {
      // thruster
      float thrust = Input.GetAxis(thrusterAxisName);
      float thrustForce = thrust * thrusterPower;
      // Multiplying by mass makes thrusterPower act as an acceleration, whatever the body's mass.
      body.AddForce(body.transform.up * thrustForce * body.mass);

      // turning / rotation torque
      float turn = Input.GetAxis(turnAxisName);
      float turnForce = turn * turnPower;
      // Positive turn input lowers the angle and so turns clockwise; clearing angular velocity
      // stops collisions from leaving a lasting spin.
      body.rotation -= turnForce * Time.fixedDeltaTime;
      body.angularVelocity = 0;
    }
  }
}
