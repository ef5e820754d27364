/*
 * Holds five public int arrays and takes the dataScr singleton when constructed.
 */
using UnityEngine;

public class relicSetBuff
{
    private dataScr data = MonoSingleton<dataScr>.Instance;

    public int[] tapValue;

    public int[] humanValue;

    public int[] noachiaValue;

    public int[] amaneValue;

    public int[] allValue;
}
