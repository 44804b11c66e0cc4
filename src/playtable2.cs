using SimpleSQL;

/// <summary>
/// Stage record row of the second database, for stages from GameManager.playtable2Offset on; laid out
/// as playtable.
/// </summary>
public struct playtable2
{
    [PrimaryKey, AutoIncrement]
    public int id { get; set; }

    public int mapid { get; set; }

    public int record { get; set; }

    public int canplay { get; set; }

    public int clearmap { get; set; }

    public int starcount { get; set; }

    public float laptime { get; set; }
}
