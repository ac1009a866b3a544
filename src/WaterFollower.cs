/*
 * The first collision with a Water-layer object freezes the rigidbody's Y position, after which
 * Update shifts the object left at the water's speed so it rides along. Any impact harder than
 * collisionThreshold spawns the collision effect at the first contact point and plays the clip.
 */
using UnityEngine;

public class WaterFollower : MonoBehaviour
{
    public Rigidbody2D rigidBody;

    public Transform sfxWaterCollision;
    public AudioClip audioClipWaterCollision;

    public float collisionThreshold = 5f;

    private Water2D _water;
    private bool _follow;

    private void Start()
    {
        _water = Water2D.GetWater2D();
    }

    private void Update()
    {
        if (_follow)
        {
            Vector3 pos = transform.position;
            pos.x -= _water.waterSpeed * Time.deltaTime;
            transform.position = pos;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            // Only the first landing sets the freeze and starts following; once frozen, Y stays
            // locked.
            if ((rigidBody.constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
            {
                rigidBody.constraints |= RigidbodyConstraints2D.FreezePositionY;

                _follow = true;
            }

            // Compares only the vertical part of the impact speed, so a fast sideways hit does not
            // trigger the effects.
            if (Mathf.Abs(collision.relativeVelocity.y) > collisionThreshold)
            {
                if (sfxWaterCollision)
                {
                    Transform sfx = Instantiate(sfxWaterCollision);
                    sfx.transform.position = collision.contacts[0].point;
                }

                if (audioClipWaterCollision)
                {
                    AudioManager.instance.gameSource.PlayOneShot(audioClipWaterCollision);
                }
            }
        }
    }
}
