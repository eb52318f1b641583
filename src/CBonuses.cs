/// <summary>
/// Holds one record of nine values: an integer ID, a NAME and DESCRIPTION, integer BOUGHT and TYPE,
/// a double COST, an integer REQID and doubles REQAM and VALOR. Each value sits in a private field
/// behind a read-write property with no logic of its own.
/// </summary>
public class CBonuses
{
    private int id;
    private string name;
    private string description;
    private int bought;
    private int type;
    private double cost;
    private int reqid;
    private double reqam;
    private double valor;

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
    public string DESCRIPTION
    {
        get { return description; }
        set { description = value; }
    }
    public int BOUGHT
    {
        get { return bought; }
        set { bought = value; }
    }
    public int TYPE
    {
        get { return type; }
        set { type = value; }
    }
    public double COST
    {
        get { return cost; }
        set { cost = value; }
    }
    public int REQID
    {
        get { return reqid; }
        set { reqid = value; }
    }
    public double REQAM
    {
        get { return reqam; }
        set { reqam = value; }
    }
    public double VALOR
    {
        get { return valor; }
        set { valor = value; }
    }


    /// <summary>
    /// Copies all nine arguments in parameter order through the property setters, not straight into
    /// the fields. Nothing is checked, so a null name or description, or a negative COST, is stored
    /// exactly as passed.
    /// </summary>
    public CBonuses(int id, string name, string description, int bought, int type, double cost, int reqid, double reqam, double valor)
    {
        this.ID = id;
        this.NAME = name;
        this.DESCRIPTION = description;
        this.BOUGHT = bought;
        this.TYPE = type;
        this.COST = cost;
        this.REQID = reqid;
        this.REQAM = reqam;
        this.VALOR = valor;
    }
}
