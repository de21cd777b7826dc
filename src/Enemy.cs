/*
 * Moves a 2D body back and forth at a set speed between its starting local position and targetX,
 * and flips the sprite to face the way it moves.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public float speed = 5;
	public float targetX;

	Rigidbody2D body2D;
	SpriteRenderer spriteRenderer;
	Vector2 originPos, targetPos;

	void Awake() {
		body2D = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Use this for initialization
	void Start () {
		originPos = transform.localPosition;
		targetPos = originPos.NewX(targetX);
		body2D.velocity = (targetPos - originPos).normalized * speed;
	}

	void FixedUpdate() {
		// The product is zero or positive once the body reaches or passes the target, so the two
		// endpoints swap.
		if (body2D.velocity.x * (transform.localPosition.x - targetPos.x) >= 0) {
			Vector2 tmp = originPos;
			originPos = targetPos;
			targetPos = tmp;
		}
		body2D.velocity = (targetPos - originPos).normalized * speed;
		spriteRenderer.flipX = body2D.velocity.x > 0;
	}
}
