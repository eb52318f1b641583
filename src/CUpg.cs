/// <summary>
/// Holds ten values for one record: an integer ID, a NAME, and eight doubles. The doubles are
/// AMOUNT, STR, SPD, COST, FACTOR and the three multipliers. Each value is a private field behind a
/// read-write property with no logic of its own.
/// </summary>
public class CUpg
{
    private int id;
    private string name;
    private double amount;
    private double str;
    private double spd;
    private double cost;
    /// <summary>
    /// Nothing in this class combines FACTOR or the multiplier fields with COST or with each other.
    /// Each of these values is only stored and returned.
    /// </summary>
    private double factor;
    private double dmgmulti;
    private double speedmulti;
    private double hitsmulti;

    public int ID
    {
        get { return id; }
        set { id = value; }
    }
    public string NAME
    {
        get { return name; }
        set { name = value; }
    }
    public double AMOUNT
    {
        get { return amount; }
        set { amount = value; }
    }
    public double STR
    {
        get { return str; }
        set { str = value; }
    }
    public double SPD
    {
        get { return spd; }
        set { spd = value; }
    }
    public double COST
    {
        get { return cost; }
        set { cost = value; }
    }
    public double FACTOR
    {
        get { return factor; }
        set { factor = value; }
    }
    public double DMGMULTI
    {
        get { return dmgmulti; }
        set { dmgmulti = value; }
    }
    public double SPEEDMULTI
    {
        get { return speedmulti; }
        set { speedmulti = value; }
    }
    public double HITSMULTI
    {
        get { return hitsmulti; }
        set { hitsmulti = value; }
    }

    /// <summary>
    /// Assigns the ten arguments in parameter order through the setters. A multiplier passed as 0
    /// is stored as 0, and no default of 1 is filled in for it.
    /// </summary>
    public CUpg(int id, string name, double amount, double str, double spd, double cost, double factor, double dmgmulti, double speedmulti, double hitsmulti)
    {
        this.ID = id;
        this.NAME = name;
        this.AMOUNT = amount;
        this.STR = str;
        this.SPD = spd;
        this.COST = cost;
        this.FACTOR = factor;
        this.DMGMULTI = dmgmulti;
        this.SPEEDMULTI = speedmulti;
        this.HITSMULTI = hitsmulti;
    }
}
