/*
 * Asteroid that breaks into two smaller asteroids when hurt. It reports each collision, with its
 * size, to the GameLogic object it finds at start, so that a struck fighter takes damage.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour {
  private GameLogic gameLogic;

  public int size = 3;

  public void Hurt(float strength) {
    if(size > 1) {
      var body = GetComponent<Rigidbody2D>();
      for(int i = 0; i < 2; ++i) {
          // For size 3, each clone is placed 0.125 left or right, gets size 2 and scale 4, and
          // gains 1 unit of sideways speed; size-1 asteroids are only destroyed.
          Asteroid clone = Instantiate(this, transform.position + new Vector3(i != 0 ? Mathf.Pow(0.5f, size) : -Mathf.Pow(0.5f, size), 0), new Quaternion());
          clone.size = size - 1;
          clone.transform.localScale = new Vector3(Mathf.Pow(2, clone.size), Mathf.Pow(2, clone.size), 1);
          var cloneBody = clone.GetComponent<Rigidbody2D>();
          cloneBody.velocity = body.velocity + new Vector2(i != 0 ? 1 : -1, 0);
      }
    }
    Destroy(this.gameObject);
  }

  // Use this for initialization
  void Start () {
    gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
  }
  
  private void OnCollisionEnter2D(Collision2D collision) {
    gameLogic.OnAsteroidCollision(collision.gameObject, size);
  }
}
