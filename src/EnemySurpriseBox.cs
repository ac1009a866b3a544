using UnityEngine;

public class EnemySurpriseBox : Enemy
{
    protected override void OnDestroyByHits()
    {
        // With no extraData the box drops nothing, and so do types not listed here.
        if (extraData != null)
        {
            switch (extraData.type)
            {
                case Enemy.ExtraData.Type.None: break;
                case Enemy.ExtraData.Type.ItemVehicle:
                    int vehicleType = -1;
                    // TryParse writes 0 on failure, so an unparsable value gives vehicle type 0,
                    // not -1. Only a negative number skips the drop.
                    int.TryParse(extraData.value, out vehicleType);
                    if (vehicleType >= 0)
                    {
                        var vType = (VehicleData.Type)vehicleType;
                        // An on-foot vehicle type never drops an item.
                        if (vType != VehicleData.Type.OnFoot)
                        {
                            var vData = InventoryData.instance.GetVehicleByType(vType);
                            if (vData != null)
                            {
                                var v = Instantiate(EntityManager.instance.itemVehicle).GetComponent<ItemVehicle>();
                                v.transform.position = transform.position;
                                v.vehicle = vData;
                            }
                        }
                    }
                    break;

                case Enemy.ExtraData.Type.ItemHealth:
                    int quantityHealth = 1;
                    var health = Instantiate(EntityManager.instance.itemHealth).GetComponent<ItemHealth>();
                    health.transform.position = transform.position;
                    health.quantity = quantityHealth;
                    break;

                case Enemy.ExtraData.Type.ItemEnergy:
                    // Energy uses the ItemHealth component on its own prefab and always gives 4.
                    int quantityEnergy = 4;
                    var energy = Instantiate(EntityManager.instance.itemEnergy).GetComponent<ItemHealth>();
                    energy.transform.position = transform.position;
                    energy.quantity = quantityEnergy;
                    break;

                case Enemy.ExtraData.Type.ItemGrenade:
                    int quantityGrenade = 1;
                    // A failed parse gives 0, which is raised to the minimum of 1.
                    int.TryParse(extraData.value, out quantityGrenade);
                    quantityGrenade = Mathf.Max(1, quantityGrenade);
                    var grenade = Instantiate(EntityManager.instance.itemGrenade).GetComponent<ItemGrenade>();
                    grenade.transform.position = transform.position;
                    grenade.quantity = quantityGrenade;
                    break;

                // The remaining types spawn their pickup prefab at the box's position with no
                // settings.
                case Enemy.ExtraData.Type.ItemFireRate:
                    var fireRate = Instantiate(EntityManager.instance.itemFastShots);
                    fireRate.transform.position = transform.position;
                    break;

                case Enemy.ExtraData.Type.ItemAmmo:
                    var ammo = Instantiate(EntityManager.instance.itemInfiniteAmmo);
                    ammo.transform.position = transform.position;
                    break;

                case Enemy.ExtraData.Type.ItemRocketLauncher:
                    var rocketLauncher = Instantiate(EntityManager.instance.itemRocketLauncher);
                    rocketLauncher.transform.position = transform.position;
                    break;

                case Enemy.ExtraData.Type.ItemFlameThrower:
                    var flameThrower = Instantiate(EntityManager.instance.itemFlameThrower);
                    flameThrower.transform.position = transform.position;
                    break;

                case Enemy.ExtraData.Type.ItemDefuser:
                    var defuser = Instantiate(EntityManager.instance.itemDefuser);
                    defuser.transform.position = transform.position;
                    break;

                case Enemy.ExtraData.Type.ItemTime:
                    var time = Instantiate(EntityManager.instance.itemTime);
                    time.transform.position = transform.position;
                    break;
            }
        }
    }
}
