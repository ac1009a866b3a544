/*
 * Moves an object left at the terrain's scroll speed once it has landed on the terrain, and
 * destroys it after it passes a negative x limit. The first terrain contact freezes rotation and
 * turns on following. Hard enough contacts also spawn an effect at the first contact point and
 * play a sound.
 */
using UnityEngine;

public class TerrainFollower : MonoBehaviour
{
    private Terrain2D _terrain;

    public Rigidbody2D rigidBody;

    public bool destroyOnExitMargin = true;

    public float exitMargin = 2f;

    public Transform sfxTerrainCollision;
    public float collisionThreshold = 5f;

    public AudioClip audioClipTerrainCollision;

    private bool _follow;

    private void Start()
    {
        _terrain = Terrain2D.GetTerrain2D();
    }

    void Update()
    {
        if (_follow)
        {
            Vector3 translation = transform.position;
            translation.x -= _terrain.terrainSpeed * Time.deltaTime;
            transform.position = translation;
        }

        if (destroyOnExitMargin)
        {
            // With exitMargin 2, the object is destroyed once x reaches -2 or less, and this check
            // runs whether or not the object is following yet.
            if (transform.position.x <= -exitMargin)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Terrain"))
        {
            // If not already started the gravity, start it and fix rotation
            if ((rigidBody.constraints & RigidbodyConstraints2D.FreezeRotation) == 0)
            {
                rigidBody.constraints |= RigidbodyConstraints2D.FreezeRotation;
                _follow = true;
            }

            // The absolute vertical relative velocity is used, so with threshold 5 an impact at 6
            // triggers the effects and one at 4 does not; the contact count check guards
            // contacts[0].
            if (Mathf.Abs(collision.relativeVelocity.y) > collisionThreshold && collision.contacts.Length > 0)
            {
                if (sfxTerrainCollision)
                {
                    Transform t = Instantiate(sfxTerrainCollision);
                    t.transform.position = collision.contacts[0].point;
                }

                if (audioClipTerrainCollision)
                {
                    AudioManager.instance.gameSource.PlayOneShot(audioClipTerrainCollision);
                }
            }
        }
    }
}
