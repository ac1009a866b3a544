/*
 * Bundles amounts of money, gold, scraps and energy together with a list of blueprints, and
 * answers whether the bundle is empty or holds only energy or blueprints.
 */
using System.Collections.Generic;

public class VirtualCurrency
{
    public int money = 0;
    public int gold = 0;
    public int scraps = 0;
    public int energy = 0;

    public List<Blueprint> blueprints = new List<Blueprint>();

    public VirtualCurrency(int money = 0, int gold = 0, int scraps = 0, int energy = 0, List<Blueprint> blueprints = null)
    {
        this.money = money;
        this.gold = gold;
        this.scraps = scraps;
        this.energy = energy;

        // Copies the given blueprints into this object's own list, so adding to the caller's list
        // later does not change it.
        if(blueprints != null)
        {
            this.blueprints.AddRange(blueprints);
        }
    }

    public bool IsEmpty()
    {
        return money == 0 && gold == 0 && scraps == 0 && energy == 0 && blueprints.Count == 0;
    }

    /// <summary>
    /// True when money, gold and scraps are all zero and there is positive energy or at least one
    /// blueprint.
    /// </summary>
    public bool JustContainsItems()
    {
        return money == 0 && gold == 0 && scraps == 0 && (energy > 0 || blueprints.Count > 0);
    }

}
