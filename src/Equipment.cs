/*
 * Plain serializable data for one shop item: display order, type key, localized name and
 * description, the neighborhood and reputation needed to unlock it, a sprite path and a price.
 * Only the Price getter holds logic, scaling the bribe's price by how many bribes were bought.
 */
using UnityEngine;

[System.Serializable]
public class Equipment
{
    public int order;
    public string type;
    public string name;
    public string description;
    public Persistence.Neighborhood minNeighborhood;
    public int minimumReputation;
    public string spritePath;
    private int price;

    //-------------------------------------------------------------------------
    public Equipment (int order, string type, string name, string description, Persistence.Neighborhood minNeighborhood,
        int price, int minimumReputation, string spritePath)
    {
        this.order = order;
        this.type = type;
        this.name = name;
        this.description = description;
        // Goes through the setter, which just stores the base value; any scaling happens on read.
        Price = price;
        this.minimumReputation = minimumReputation;
        this.spritePath = spritePath;
        this.minNeighborhood = minNeighborhood;
    }

    //-------------------------------------------------------------------------
    public int Price
    {
        get
        {
            // Equals is not overridden, so only the GameRules.Bribe instance itself matches; e.g.
            // base 100 after 3 bribes gives 100 * round(2^3) = 800.
            if (this.Equals (GameRules.Bribe))
                return price * (int)System.Math.Round (System.Math.Pow (GameRules.BRIBE_PRICE_MULTIPLIER,
                    Persistence.GameData.bribesBuyed));
            return price;
        }
        set { price = value; }
    }

    //-------------------------------------------------------------------------
    public override string ToString ()
    {
        return (type);
    }
}
