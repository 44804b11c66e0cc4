/*
 * Plain property-only row types for SimpleSQL; maptable and playtable keep an integer id that the
 * database fills in on insert.
 */
using UnityEngine;
using SimpleSQL;
using Boomlagoon.JSON;
using UnityEngine.UI;

public struct datas
{
    public int gold { get; set; }

    public int cmcount { get; set; }

    public string chrarray { get; set; }

    public int admobcount { get; set; }

    public int currentchr { get; set; }
}

public struct maptable
{
    [PrimaryKey, AutoIncrement]
    public int id { get; set; }

    public string name { get; set; }

    /// <summary>
    /// MapScrollManager sends 0, 1 and 2 to the easy, normal and hard panels and skips any other
    /// value.
    /// </summary>
    public int lod { get; set; }

    public int skyboxindex { get; set; }
}

public struct playtable
{
    [PrimaryKey, AutoIncrement]
    public int id { get; set; }

    public int mapid { get; set; }

    public int record { get; set; }

    /// <summary>
    /// MapScrollManager.SetData reads this as a flag: 0 leaves the panel unplayable, any other
    /// value makes it playable; clearmap is read the same way.
    /// </summary>
    public int canplay { get; set; }

    public int clearmap { get; set; }

    public int starcount { get; set; }

    public float laptime { get; set; }
}
