/*
 * Holds a wind strength, a front flag and a step count as plain public fields.
 */
using UnityEngine;


public class Wind{

    public float windPower = 0f;
    public bool bFront = false;
    public int  step = 0;
    
    public Wind() { }
}
