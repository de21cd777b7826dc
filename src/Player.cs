/*
 * Runs the player character. Movement and jumping come from move and jump flags set by an input
 * component, the camera follows along x, and the player rides moving blocks. The player dies by
 * falling or by touching an enemy, and is revived with a blinking grace period. A downward ray
 * finds the block below, which gates jumping and records the revive spot. While reviveFadeCount is
 * above zero, enemies are harmless and the input components leave the flags alone.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private static Player _instance;
    public float movePower = 5;
    public float jumpPower = 1;
    public float jumpHeight = 2;
    public float dieHeight = -6;
    public GameObject dieEffect;
    public bool move = false;
    public bool jump = false;
    public bool landed = false;
    Rigidbody2D body2D;
    CapsuleCollider2D coll2D;
    Animator anim;
    Vector3 initPosition;
    float jumpCheckDistance;
    /// <summary>
    /// Last block the ray hit, and the player's position at that moment; Revive places the player
    /// from these.
    /// </summary>
    Transform lastBlock;
    Vector3 lastPosition;
    /// <summary>
    /// Block x minus player x, kept so the player can ride a HorizontalMove block.
    /// </summary>
    float offsetX;
    public int reviveFadeCount;
    public int maxReviveFadeCount = 6;

    public static Player GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<Player>();
        }
        return _instance;
    }

    public int distance
    {
        get
        {
            // Whole units travelled along x since Start.
            return Mathf.RoundToInt(transform.position.x - initPosition.x);
        }
    }

    void Start()
    {
        body2D = GetComponent<Rigidbody2D>();
        coll2D = GetComponent<CapsuleCollider2D>();
        anim = GetComponent<Animator>();
        initPosition = transform.position;
        // Ray length from the centre: half the scaled collider height plus jumpHeight. Size.y 2,
        // scale 1 and jumpHeight 2 give 3, so blocks up to 2 units below the feet count as ground.
        jumpCheckDistance = coll2D.size.y / 2 * transform.localScale.y + jumpHeight;
    }

    void OnEnable()
    {
        // The editor uses keyboard input and every other platform the microphone, so only one
        // component writes the flags.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            GetComponent<TouchController>().enabled = true;
            GetComponent<SoundController>().enabled = false;
        }
        else
        {
            GetComponent<TouchController>().enabled = false;
            GetComponent<SoundController>().enabled = true;
        }
    }

    void Update()
    {
        // The camera's x follows the player but never goes below 0.
        Camera.main.transform.position = Camera.main.transform.position.NewX(Mathf.Max(0, transform.position.x));
        if (transform.position.y < dieHeight)
        {
            Die();
        }
    }

    void FixedUpdate()
    {
        if (move)
        {
            body2D.velocity = body2D.velocity.NewX(movePower);
        }
        RaycastHit2D coll = Physics2D.Raycast(transform.position, Vector2.down, jumpCheckDistance, LayerMask.GetMask("Block"));
        if (coll.collider != null)
        {
            lastBlock = coll.transform;
            lastPosition = transform.position;
        }
        bool jumped = false;
        if (jump)
        {
            // Jumping needs ground under the ray and no downward speed, so holding jump adds no
            // force in mid-air.
            if (body2D.velocity.y > -Mathf.Epsilon && coll.collider != null)
            {
                body2D.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
                jumped = true;
            }
        }
        anim.SetBool("Walk", body2D.velocity.x > 0);
        anim.SetBool("Jump", jumped || coll.collider == null);

        // While idle on a HorizontalMove block, x is pinned to block x − offsetX. Block at 5 and
        // player at 4 give offsetX 1; when the block moves to 6, the player is set to 5.
        if (!move && !jump && landed && coll.collider != null)
        {
            HorizontalMove horizontalMove = coll.collider.GetComponent<HorizontalMove>();
            if (horizontalMove != null)
            {
                Debug.Log("fix");
                transform.position = transform.position.NewX(coll.collider.transform.position.x - offsetX);
            }
        }
        else if (coll.collider != null)
        {
            offsetX = coll.collider.transform.position.x - transform.position.x;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // During the grace period, touching an enemy removes the enemy instead of killing the
            // player.
            if (reviveFadeCount > 0)
            {
                collision.gameObject.SetActive(false);
                GameObject effect = Instantiate(dieEffect);
                effect.transform.position = collision.transform.position;
            }
            else
            {
                Die();
            }
        }
        else if (collision.gameObject.layer == LayerMask.NameToLayer("Block"))
        {
            landed = true;
            offsetX = collision.transform.position.x - transform.position.x;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Block"))
        {
            landed = false;
        }
    }

    void Die()
    {
        // Cleared flags stay false through a later revive, because the input components do not
        // write them until reviveFadeCount is back to 0.
        move = false;
        jump = false;
        gameObject.SetActive(false);
        GameObject effect = Instantiate(dieEffect);
        effect.transform.position = transform.position;

        GameController.GetInstance().GameOver(1);
    }

    public void Revive()
    {
        // Revive x is the last block's x. Revive y is the last grounded y, raised by
        // jumpCheckDistance when the block's centre is above it.
        float reviveX = lastBlock.position.x;
        float reviveY = lastPosition.y;
        if (lastBlock.position.y > reviveY)
        {
            reviveY += jumpCheckDistance;
        }
        transform.position = new Vector3(reviveX, reviveY, 0);
        gameObject.SetActive(true);
        reviveFadeCount = maxReviveFadeCount;
        transform.GetChild(0).gameObject.SetActive(false);
        // OnFaded is the tween's completion callback. Each call lowers reviveFadeCount, so the
        // default of 6 ends the blink after six calls and shows child 0 again.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "includechildren", false, "oncomplete", "OnFaded"));
        GameController.GetInstance().reviveCount++;
    }

    void OnFaded()
    {
        reviveFadeCount--;
        if (reviveFadeCount <= 0)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            iTween.Stop(gameObject);
        }
    }
}
