/*
 * Editor input: while no revive blink is running, D holds move and Space holds jump. Both are
 * rewritten every frame, so releasing a key clears its flag.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    Player player;

    void Start()
    {
        player = GetComponent<Player>();
    }

    void Update()
    {
        if (player.reviveFadeCount == 0)
        {
            player.move = Input.GetKey(KeyCode.D);
            player.jump = Input.GetKey(KeyCode.Space);
        }
    }
}
