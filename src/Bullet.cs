/*
 * Enemy projectile that flies straight along its local right axis and is removed after a fixed
 * lifetime. When it touches the player or a player wall, it asks the hit object or its parents to
 * take 1 damage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour, IGameObjectPooled
{
	public GameObjectPool Pool { get; set; }
	
	public Rigidbody2D rb;

	[SerializeField] private float moveSpeed = 30f;

	public float lifeTime;
	[SerializeField] private float maxLifeTime = 1.5f;

	public GameObject impactEffet;
	
	// Start is called before the first frame update
	void Start()
	{
		rb.velocity = transform.right * moveSpeed;
	}

	void FixedUpdate()
	{
		// Lifetime is counted in physics steps, so the bullet lives slightly longer than
		// maxLifeTime, until the first step past it.
		lifeTime += Time.fixedDeltaTime;
		if (lifeTime > maxLifeTime) {
			Destroy(gameObject);
		}
	}

	protected void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("PlayerWall")) { //player_wall
			// make the player take damage
			other.SendMessageUpwards("TakeDamage", 1);
			Destroy( Instantiate(impactEffet, transform.position, transform.rotation), 1f);	// self destruct the effetc after it's over
			Destroy(gameObject);
			} else if (!other.gameObject.CompareTag("Debris") && !other.gameObject.CompareTag("DashingPlayer")) { //dash
			Destroy( Instantiate(impactEffet, transform.position, transform.rotation), 1f);	// self destruct the effetc after it's over
			Destroy(gameObject);
		}
	}
}
