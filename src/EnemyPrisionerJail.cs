using UnityEngine;

public class EnemyPrisionerJail : Enemy
{
    [Header("Prisioner jail")]
    public Transform jailContainer;
    public bool overrideJailSortingLayer = false;
    [ConditionalHide("overrideJailSortingLayer")]
    public string overrideJailSortingLayerName = string.Empty;

    private PrisionerJail _jail;

    protected override void Start()
    {
        // The jail is built before base.Start so it exists before the base setup runs.
        var prisionerJailPrefab = EntityManager.instance.prisionerJails[Random.Range(0, EntityManager.instance.prisionerJails.Count)];
        _jail = Instantiate(prisionerJailPrefab);

        // The override applies only when the flag is on and a layer name is set. Otherwise the
        // jail keeps its own layers.
        if (overrideJailSortingLayer && overrideJailSortingLayerName.Length > 0)
        {
            var renderers = _jail.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingLayerName = overrideJailSortingLayerName;
            }
        }
        _jail.transform.SetParent(jailContainer);
        _jail.transform.localPosition = Vector3.zero;

        base.Start();
    }

    protected override void OnDestroyByHits()
    {
        // Once broken, the jail can no longer be targeted or touched, and its prisoner jail
        // explodes.
        canBeTargeted = false;

        //make it not touchable
        var colliders = GetComponents<Collider2D>();
        if(colliders != null)
        {
            for(int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }
        }

        _jail.Explode();
        _jail = null;
    }
}
