/// <summary>
/// Stores four double counters (HITS, DAMAGE, HITST and DAMAGET) and an integer CLAIMED, each as a
/// plain get/set property with no checks.
/// </summary>
public class CData
{
    private double hits;
    private double damage;
    private double hitst;
    private double damaget;
    private int claimed;
    public double HITS
    {
        get { return hits; }
        set { hits = value; }
    }
    public double DAMAGE
    {
        get { return damage; }
        set { damage = value; }
    }
    public double HITST
    {
        get { return hitst; }
        set { hitst = value; }
    }
    public double DAMAGET 
    {
        get { return damaget; }
        set { damaget = value; }
    }
    public int CLAIMED
    {
        get { return claimed; }
        set { claimed = value; }
    }

    /// <summary>
    /// Sets each value through its property, so zero, negative or fractional amounts are kept
    /// exactly as passed.
    /// </summary>
    public CData(double hits, double damage, double hitst, double damaget, int claimed)
    {
        this.HITS = hits;
        this.DAMAGE = damage;
        this.HITST = hitst;
        this.DAMAGET = damaget;
        this.CLAIMED = claimed;
    }
}
