/*
 * Plain Unity component holding one flag and three integers, with no behaviour.
 */
using UnityEngine;


public class EmptyPinFormation : MonoBehaviour
{
    public bool USADO;
    //Type of Formation
    public int TYPE = 0;
    public int INDEX;
    public int MIX_ID;
}
