/*
 * Moves an orthographic camera in 2D. It can glide toward a target, snap to a position, and keep
 * the starring sprite inside the visible area. Start works out the view size in world units. Each
 * frame, any pan runs first and the keep-in-view correction follows, so the correction wins over a
 * pan target that would push the sprite off screen.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    /// <summary>
    /// Only its size and extents are used to limit the view. Its center is kept at the camera
    /// position so that other code reading it sees the current view.
    /// </summary>
    public Bounds cameraBounds;

    public SpriteRenderer starring;
    public float zPosition = -10;
    public float speed = 0.5f;
    public float panTime = 0.5f;

    private Vector2 velocity;
    private bool pan;
    private Vector2 targetPosition;

    private void Start()
    {
        // Example: a 16:9 screen with orthographic size 5 gives a view of 17.78 × 10 world units.
        float screenRatio = (float)Screen.width / Screen.height;

        float orthographicSize = Camera.main.orthographicSize;
        float orthographicSizeH = screenRatio * orthographicSize;

        cameraBounds = new Bounds();
        cameraBounds.size = new Vector2(orthographicSizeH * 2, orthographicSize * 2);
    }

    // Update is called once per frame
    void Update()
    {
        if (pan)
        {
            Vector2 diff = targetPosition - (Vector2)transform.position;

            // Panning ends within five pixels of the target.
            if (diff.magnitude <= Constants.UNITS_PER_PIXEL * 5)
            {
                velocity = Vector2.zero;
                pan = false;
            }
            else
            {
                // Velocity is rebuilt from the remaining distance every frame, so the camera slows
                // as it nears the target, covering a share of the gap set by panTime each second.
                velocity = diff / panTime;
                pan = true;
            }

            // Move the camera to the new position
            if (velocity.magnitude > 0.01f)
            {
                // The z component of the added vector is 0, so the camera keeps its depth.
                transform.position += (Vector3)velocity * Time.deltaTime;
                velocity = velocity * 0.95f;
            }
            else
            {
                pan = false;
            }
        }

        cameraBounds.center = transform.position;

        if (starring)
        {
            transform.position = LimitTargetOnScreen(transform.position, starring.bounds, cameraBounds);
        }
    }

    public void PanToPosition(Vector2 destination)
    {
        targetPosition = destination;
        pan = true;
    }

    public void PanToStarring()
    {
        PanToPosition(starring.transform.position);
    }

    public void StopPanning()
    {
        pan = false;
    }

    public void MoveToPosition(Vector3 newPosition)
    {
        // The z is forced to zPosition so that a snap cannot move the camera onto the sprites'
        // plane.
        transform.position = new Vector3(newPosition.x, newPosition.y, zPosition);

        if (starring)
        {
            cameraBounds.center = transform.position;
            transform.position = LimitTargetOnScreen(transform.position, starring.bounds, cameraBounds);
        }
    }


    /// <summary>
    /// Correct the camera position on each axis so that the target stays visible on screen
    /// </summary>
    /// <param name="pos">current camera position</param>
    /// <param name="targetBounds">position and dimensions of the game object we want to center on camera</param> 
    /// <param name="cameraBounds">position and dimensions of the camera in the game world</param> 
    private Vector3 LimitTargetOnScreen(Vector3 pos, Bounds targetBounds, Bounds cameraBounds)
    {
        // Per axis: if the target sticks out past the right or top edge, the camera moves so that
        // edge meets the target; otherwise the left or bottom edge is checked. Example: extents.x
        // 8.89, camera x 0 and target max.x 10 move the camera to x 1.11. A target wider than the
        // view keeps its right side visible.
        if (pos.x + cameraBounds.extents.x < targetBounds.max.x)
        {
            pos = new Vector3(targetBounds.max.x - cameraBounds.extents.x, pos.y, pos.z);
        }
        else if (pos.x - cameraBounds.extents.x > targetBounds.min.x)
        {
            pos = new Vector3(targetBounds.min.x + cameraBounds.extents.x, pos.y, pos.z);
        }
        if (pos.y + cameraBounds.extents.y < targetBounds.max.y)
        {
            pos = new Vector3(pos.x, targetBounds.max.y - cameraBounds.extents.y, pos.z);
        }
        else if (pos.y - cameraBounds.extents.y > targetBounds.min.y)
        {
            pos = new Vector3(pos.x, targetBounds.min.y + cameraBounds.extents.y, pos.z);
        }
        return pos;
    }

}
