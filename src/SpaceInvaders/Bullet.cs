/*
 * Projectile whose velocity and damage come from Shoot, which must run before Start copies the
 * direction into the Rigidbody2D velocity. It destroys itself after lifeTime seconds, or on its
 * first trigger contact, after passing the hit object and its strength to GameLogic.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet : MonoBehaviour {
  private Rigidbody2D body;
  private Vector2 direction;
  public float lifeTime = 2;
  private float age = 0;
  private float strength = 1;
  private GameLogic gameLogic;

  public void Shoot(Vector2 direction, float strength) {
    this.direction = direction;
    this.strength = strength;
  }

  // Use this for initialization
  void Start () {
    body = GetComponent<Rigidbody2D>();
    body.velocity = direction;
    gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
  }
  
  // Update is called once per frame
  void Update () {
    age += Time.deltaTime;
    if(age >= lifeTime) {
      Destroy(this.gameObject);
    }
  }

  private void OnTriggerEnter2D(Collider2D collision) {
    Debug.Log("Bumm");
    gameLogic.OnShot(collision.gameObject, strength);
    Destroy(this.gameObject);
  }
}
