using UnityEngine;

/// <summary>
/// The jail a prisoner enemy carries (EnemyPrisionerJail picks one of EntityManager's
/// prisionerJails). Breaking the carrier explodes the jail: its prisoners count as released, which
/// is what the prisoner missions count, and the jail is gone.
/// </summary>
public class PrisionerJail : MonoBehaviour
{
    private bool _exploded;

    public void Explode()
    {
        // A jail frees its prisoners once.
        if (_exploded)
        {
            return;
        }
        _exploded = true;

        GameManager.instance.prisonersReleased++;

        Instantiate(SfxManager.instance.compositeAirWoodExplosionSmall, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
}
