using UnityEngine;

public class EnemyWeaponContact : MonoBehaviour
{
    public EnemyWeaponData weapon; 
    public AudioClip audioClipOnHit;

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        SolveCollision(collision.gameObject);
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        SolveCollision(other.gameObject);
    }

    protected virtual void SolveCollision(GameObject other)
    {
        Mambo mambo = null;
        PlayerExtension extension = null;

        // On the player layer the hit goes to the player object itself, whichever of its colliders
        // was touched. The player takes priority over an extension.
        if (other.layer == LayerMask.NameToLayer("Player"))
        {
            mambo = Mambo.GetPlayer();
        }
        else if (other.layer == LayerMask.NameToLayer("PlayerExtension"))
        {
            extension = other.GetComponent<PlayerExtension>();
        }

        if (mambo != null || extension != null)
        {
            // A temporary Gun carries this weapon's fire power into GunHit and is destroyed right
            // after.
            var gunDummy = Instantiate(GunManager.instance.gunDummy).GetComponent<Gun>();
            gunDummy.firePower = weapon.firePower;
            if (mambo != null)
            {
                mambo.GunHit(gunDummy);
            }
            else if (extension != null)
            {
                extension.GunHit(gunDummy);
            }
            Destroy(gunDummy.gameObject);

            // The sound plays only when something was hit.
            if (audioClipOnHit)
            {
                AudioManager.instance.gameSource.PlayOneShot(audioClipOnHit);
            }
        }
    }
}
