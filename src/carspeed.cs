/*
 * Holds four float driving settings for one car, with no logic.
 */
using UnityEngine;
using EZ_Pooling;
using UnityEngine.UI;

public struct carspeed
{
  public  float speed { get; set; }

  public float rot { get; set; }

  public float slowvalo { get; set; }

  public float driftfactor { get; set; }
}
