/*
 * Moves a sprite one grid unit at a time in response to the arrow keys, then reacts to the tile it
 * lands on. Update starts the MovePlayer coroutine only while isMoving is false. MovePlayer turns
 * the sprite, raycasts for a tagged blocker, slides one unit over moveTime and then calls
 * CheckTile. CheckTile can start MovePlayer again, so conveyor and ice tiles chain moves without
 * input.
 */
using UnityEngine;
using UnityEngine.Tilemaps;


public class PlayerMovement : MonoBehaviour
{
    private Vector3 fromPos;
    private Vector3 toPos;
    public float moveTime = 0.1f;
    private bool isMoving;
    public string collisionTag = "Impassable";
    public Tilemap tileset;
    public Sprite spriteUp;
    public Sprite spriteDown;
    public Sprite spriteLeft;
    public Sprite spriteRight;
    public float conveyorBeltSpeed = 2f;

    /// <summary>
    /// Keys are checked in the order up, down, left, right, so when several are held only the first
    /// one moves the player.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow) && !isMoving)
        {
            StartCoroutine(MovePlayer(Vector3.up));
        }
        else if (Input.GetKey(KeyCode.DownArrow) && !isMoving)
        {
            StartCoroutine(MovePlayer(Vector3.down));
        }
        else if (Input.GetKey(KeyCode.LeftArrow) && !isMoving)
        {
            StartCoroutine(MovePlayer(Vector3.left));
        }
        else if (Input.GetKey(KeyCode.RightArrow) && !isMoving)
        {
            StartCoroutine(MovePlayer(Vector3.right));
        }
    }

    private System.Collections.IEnumerator MovePlayer(Vector3 direction)
    {
        // The sprite turns to face the direction even when the step is then blocked.
        UpdatePlayerSprite(direction);

        if (CheckColliders(direction)) 
        {
            isMoving = false;
            yield break; 
        }

        // This is set only after the blocker check, so a blocked step never locks input.
        isMoving = true;
        float duration = 0;

        fromPos = transform.position;
        toPos = fromPos + direction;

        while (duration < moveTime)
        {
            // The third argument caps the distance moved, so on a one-unit step it is the fraction
            // travelled: with moveTime 0.1 and duration 0.05 the player sits 0.5 units along.
            transform.position = Vector3.MoveTowards(fromPos, toPos, (duration / moveTime));
            duration += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact target, because the loop exits before the last interpolated position
        // is applied.
        transform.position = toPos;
        isMoving = false;
        CheckTile(direction);
    }

    void UpdatePlayerSprite(Vector3 direction)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (direction == Vector3.up)
        {
            spriteRenderer.sprite = spriteUp;
        }
        else if (direction == Vector3.down)
        {
            spriteRenderer.sprite = spriteDown;
        }
        else if (direction == Vector3.left)
        {
            spriteRenderer.sprite = spriteLeft;
        }
        else if (direction == Vector3.right)
        {
            spriteRenderer.sprite = spriteRight;
        }
    }

    private bool CheckColliders(Vector3 direction)
    {
        // The ray is as long as the step, so only a tagged collider within that distance stops the
        // move.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, direction.magnitude);
        if (hit.collider != null && hit.collider.CompareTag(collisionTag))
        {
            return true;
        }
        return false;
    }

    private void CheckTile(Vector3 direction)
    {
        Vector3Int cellPosition = tileset.WorldToCell(transform.position);
        TileBase tile = tileset.GetTile(cellPosition);

        if (tile != null)
        {
            if (tile.name.StartsWith("ConveyorBelt"))
            {
                // For a tile named "ConveyorBeltLeft" this gives "Left"; any other suffix leaves
                // beltDirection at zero.
                string directionStr = tile.name.Substring("ConveyorBelt".Length);
                Vector3 beltDirection = Vector3.zero;

                switch (directionStr)
                {
                    case "Up":
                        beltDirection = Vector3.up;
                        break;
                    case "Down":
                        beltDirection = Vector3.down;
                        break;
                    case "Left":
                        beltDirection = Vector3.left;
                        break;
                    case "Right":
                        beltDirection = Vector3.right;
                        break;
                }

                StartCoroutine(MovePlayer(beltDirection));
            }

            // Ice repeats the same step, so the player keeps sliding until it reaches a non-ice
            // tile or a blocker.
            if (tile.name == "Ice")
            {
                StartCoroutine(MovePlayer(direction));
            }
        }
    }
}
