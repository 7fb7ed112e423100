/*
 * Abstract base for shop panels that build and reset a list.
 */
using UnityEngine;

public abstract class Shop_Base : MonoBehaviour
{
    protected bool initialize;

    public abstract void Create_List();

    public abstract void Reset_Data();
}
